using Annotate.WinForms.Search;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Search.Settings;
using Annotate.WinForms.Activation.UI;
using Annotate.Core;

namespace Annotate.WinForms.Dialogs
{
    public class IndexingOptionsController
    {
        IndexingOptionsControl control;
        public IndexingOptionsController(IndexingOptionsControl control)
        {
            this.control = control;
        }

        /// <summary>
        /// Overwrites the control's folders and indexing flag with the stored values.
        /// </summary>
        public void LoadSettings()
        {
            control.SelectedFolders = Annotate.WinForms.Search.Settings.IndexedFolders.Load().Files;
            control.EnableIndexing = AnnotateSettings.Default.EnableIndexing;
        }

        /// <summary>
        /// Saves the search settings.  Normally this is done on dialog close, but passing true will
        /// cause it to happen even if the user is in the middle of closing the application.
        /// </summary>
        public void Save(bool isClosing, IPictureFactory pf)
        {
            // Without expert features, changes made in the control are not saved and no indexing
            // options are applied.
            if (TrialController.Instance.ExpertFeaturesAvailable)
            {
                IndexOptions options = new IndexOptions(control.EnableIndexing, control.SelectedFolders);
                options.Apply(isClosing, pf);
            }
        }
    }
}
