/*
 * Fills the browser view with the pictures of whichever folder node the folder browser opens, or
 * with its default node when none is selected.
 */
using Annotate.WinForms.Controls;
using Annotate.Core.Domain;
using Annotate.WinForms.Content;
using Annotate.Core.Util;

namespace Annotate.WinForms.Controllers
{
    public class BrowseController
    {
        private IBrowserView view;
        private IFolderBrowser folderBrowser;
        private IPictureList recentContent;

        public BrowseController(IFolderBrowser folderBrowser, IBrowserView view)
        {
            this.view = view;
            this.folderBrowser = folderBrowser;
            this.folderBrowser.NodeOpened += folderBrowser_NodeOpened;
        }

        private void folderBrowser_NodeOpened(object sender, TEventArgs<IPictureList> e)
        {
            Browse(e.Value);
        }

        public void Browse(IPictureList content)
        {
            // A reference comparison: opening the same list object again does nothing. Any other
            // list clears the previews and refills them from its path and file names, with layout
            // suspended for the refill.
            if (recentContent != content)
            {
                
                view.SuspendLayout();
                view.ClearPreviews();
                AddItemsFromHost(content);
                view.ResumeLayout();
                // Recorded only after the refill, so the next Browse of this list is skipped.
                recentContent = content;
            }
        }

        private void AddItemsFromHost(IPictureList browser)
        {   
            view.Browse(browser.FullPath, browser.GetFileNames());
        }

        public void BrowseRecent()
        {
            if (!folderBrowser.IsNodeSelected)
            {
                Browse(folderBrowser.DefaultNode);
            }
        }
    }
}
