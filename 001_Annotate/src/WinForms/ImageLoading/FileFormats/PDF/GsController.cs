/*
 * Singleton that answers the picture loader's PdfRendererNotReady event by showing the Ghostscript
 * configuration view. The view's outcome decides whether the event is cancelled. Init must run
 * before ShowGsNotFoundWarning, since Init supplies the view.
 */
using System.ComponentModel;
using Annotate.WinForms.ImageLoading.FileFormats.PDF.GhostScript;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    public class GsController
    {
        private IGsView view;

        public void Init(PictureFactory mainLoader, IGsView view)
        {
            // Each call to Init adds another handler, so calling it twice shows the view twice per
            // event.
            mainLoader.PdfRendererNotReady += new CancelEventHandler(mainLoader_PdfRendererNotReady);
            this.view = view;
        }

        private void mainLoader_PdfRendererNotReady(object sender, CancelEventArgs e)
        {
            bool quit = ShowGsNotFoundWarning();
            // Cancel is true exactly when the view reports OK.
            e.Cancel = quit;
        }

        #region Singleton functionality

        private GsController() {}
        public static GsController Instance
        {
            get { return NestedGsController.instance; }
        }

        /// <summary>
        /// The nested class's static field is created on first access to Instance, which gives a
        /// lazily built single instance.
        /// </summary>
        private class NestedGsController
        {
            internal static readonly GsController instance = new GsController();
        }

        #endregion

        public bool ShowGsNotFoundWarning()
        {
            return view.ShowGsConfigWizard();
        }
    }
}
