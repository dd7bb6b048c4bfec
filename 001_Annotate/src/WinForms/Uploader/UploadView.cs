/*
 * Builds upload forms for a single file or a Mantis entry. The Mantis form is preselected with the
 * most recent project and category IDs stored in the options. Also holds a small label-and-view
 * pair for display in lists.
 */
using EvmeLio.UI;
using Annotate.Extensions.Mantis;
using Annotate.WinForms.Export.Modules;
using Annotate.WinForms.Export.Modules.Mantis;

namespace Annotate.WinForms.Uploader
{
    public class UploadView
    {
        /// <summary>
        /// Provides a view for uploading a single file
        /// </summary>
        public static IUploadView GetUploadViewForSingleFile(string fileName)
        {
            return new SingleUploadForm() {FileName = fileName};
        }

        public static IMantisUploadView GetMantisUploadView(MantisEntry entry, MantisOptions options)
        {
            var form = new MantisUploadForm()
                {
                    Entry = entry,
                };
            // Each recent selection is optional, and a null one leaves the form's default
            // untouched.
            if (options.RecentProject != null)
            {
                form.RecentProjectID = options.RecentProject.ID;
            }
            if (options.RecentCategory != null)
            {
                form.RecentCategoryID = options.RecentCategory.ID;
            }
            return form;
        }
    }

    /// <summary>
    /// Pairs a view with a display label; ToString returns only the label, which is the text a list
    /// or combo box shows.
    /// </summary>
    internal class ViewItem
    {
        private readonly string label;
        public Manina.Windows.Forms.View View { get; set; }

        public ViewItem(Manina.Windows.Forms.View view, string label)
        {
            this.label = label;
            View = view;
        }

        public override string ToString()
        {
            return label;
        }
    }
}
