using Annotate.WinForms.Dialogs;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    /// <summary>
    /// Tells that PDF pages need Ghostscript, which was not found. OK means the user installed it
    /// and wants the page tried again.
    /// </summary>
    public class GsWizardDialog : MessageDialog
    {
        public GsWizardDialog() : base(true)
        {
            labelMessage.Text = "PDF pages are rendered by Ghostscript, which is not installed. " +
                "Install Ghostscript (on Debian the package libgs10), then press OK to try again.";
        }
    }
}
