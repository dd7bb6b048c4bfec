/*
 * A user control that joins a folder tree, a quick search bar and an image list view, and serves
 * as the search view for a SearchWorkflowController. Folder browsing flows through
 * BrowseController into ImageListViewBrowser, and search results flow through SearchHits. Both
 * wrap the same list view and raise Changed, which rewrites the status label from the item count.
 * Only InitShader sets the search controller, and InitializeFolderBrowser builds the folder root
 * from it, so InitShader has to run first. Double-clicks and context-menu picks are turned into
 * the public events, and the view mode is restored on Load and saved by HandleCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Annotate.WinForms.Controllers.Keywords;
using Annotate.Core;
using Annotate.Search.UI;
using Annotate.WinForms.Content;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Controllers.Keywords.TagClouds;
using Annotate.WinForms.Dialogs.Keywords;
using Annotate.WinForms.Drawing.ListViewRendering;


namespace Annotate.WinForms.Controls
{
    using Annotate.WinForms.Controls.Search;
    using Manina.Windows.Forms;
    using View = Manina.Windows.Forms.View;

    public partial class ContentBrowser : UserControl, ISearchView
    {
        BrowseController controller;
        /// <summary>
        /// Set once the folder browser has been given its root, so later calls to
        /// InitializeFolderBrowser do nothing.
        /// </summary>
        bool initialized;
        ImageListViewBrowser browser;
        SearchWorkflowController search;
        SearchHits hits;

        /// <summary>
        /// Subscriptions are forwarded straight to the folder browser, so handlers are stored on
        /// that control, not here.
        /// </summary>
        public event EventHandler ShowOpenFileDialog
        {
            add { this.folderBrowser1.ShowOpenFileDialog += value; }
            remove { this.folderBrowser1.ShowOpenFileDialog -= value; }
        }
            

        public Manina.Windows.Forms.View View
        {
            get { return imageListView1.View; }
            set { imageListView1.View = value; }
        }
        public event EventHandler<TEventArgs<string[]>> ShowUploader;
        public event EventHandler<TEventArgs<string[]>> OpenItems;
        [System.ComponentModel.Browsable(true)]
        public event EventHandler<HitInfo> ItemClicked;
        [System.ComponentModel.Browsable(true)]
        public event EventHandler<HitInfo> ItemSelected;
        public event EventHandler<TEventArgs<IndexedEntity>> Activate;
        public event EventHandler<TEventArgs<bool>> IsInBatchRequest;

        public ContentBrowser()
        {
            // This must come first, because the browser, the controller and the hits all wrap
            // imageListView1, which is created here.
            InitializeComponent();
     
            browser = new ImageListViewBrowser(
                imageListView1);
            browser.Changed += new EventHandler(browser_Changed);
            
            controller = new BrowseController(folderBrowser1, browser);

            imageListView1.ItemDoubleClick += ImageListView1_ItemDoubleClick;
            imageListView1.SetRenderer(
                new CustomNoirRenderer());

            // The hits share the list view with the browser, so the status label shows whichever
            // of the two last raised Changed.
            hits = new SearchHits(imageListView1);
            hits.Changed += hits_Changed;
        }

        void browser_Changed(object sender, EventArgs e)
        {
            // With 12 items, the label reads the description, then the ImageCount text formatted
            // with 12 in parentheses; with 0, it reads the description, ": " and the no-images
            // text.
            int count =
                imageListView1.Items.Count;
            if( count > 0 )
            {
                this.labelStatus.Text = 
                    string.Format(
                        "{0} ({1})",
                        browser.Description,
                        string.Format(
                            Properties.Resources.ImageCount,
                            count));
            }
            else
            {
                this.labelStatus.Text = browser.Description
                    + ": " +
                    Properties.Resources.NoImagesFound;
            }
        }
        void hits_Changed(object sender, EventArgs e)
        {
            int count =
                imageListView1.Items.Count;
            if (count > 0)
            {
                this.labelStatus.Text =
                    string.Format(
                        Properties.Resources.SearchResultCount,
                        count);
            }
            else
            {
                this.labelStatus.Text =
                    Properties.Resources.NothingFound;
            }
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void InvokeOpenItems( string[] items )
        {
            if( OpenItems != null )
            {
                OpenItems(this, new TEventArgs<string[]>(items));
            }
        }
        private void InvokeShowUploader( string[] files )
        {
            if( ShowUploader != null )
            {
                ShowUploader(this, new TEventArgs<string[]>(files));
            }
        }

        /// <summary>
        /// A do-nothing callback that InitShader hands to the search controller.
        /// </summary>
        void Null(IndexedEntity obj)
        {

        }

        private void ImageListView1_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            string id = null;
            // The id is taken only when the Tag is an IndexedEntity, so an item without one is
            // reported with a null id.
            if (e.Item.Tag != null)
            {
                var hit = e.Item.Tag as IndexedEntity;
                if (hit != null)
                {
                    id = hit.Get("id");
                }
            }

            OnItemClicked(e.Item.FileName, id);
        }

        void OnItemClicked( string name, string annotationId )
        {
            EventHandler<HitInfo> EV = ItemClicked;
            // Holding Ctrl sends ItemSelected instead of ItemClicked; if that event has no
            // handlers, nothing is raised, with no fallback to ItemClicked.
            if (ModifierKeys.HasFlag(Keys.Control))
            {
                EV = ItemSelected;
            }
            if (EV != null)
            {
                EV(this, new HitInfo(name, annotationId));
            }
        }

        public void InitializeFolderBrowser()
        {
            if( !initialized )
            {
                // Uses whatever search holds now, so InitShader has to have run first.
                this.folderBrowser1.Initialize(
                    BrowserRoot.Create(search));
                this.initialized = true;
            }
        }

        private void ContentBrowser_Load(object sender, EventArgs e)
        {
            int modeInt = AnnotateSettings.Default.RecentBrowserView;
            // -1 means no view was saved; any other value is cast to View as it is.
            if (modeInt != -1)
            {
                imageListView1.View = (View)modeInt;
            }

            // Each new query clears the list, so incremental hits are not mixed with the previous
            // contents.
            searchBar1.Query += searchBar1_Query;
        }

        void searchBar1_Query(object sender, TEventArgs<string> e)
        {
            this.imageListView1.Items.Clear();
        }

        public ISearchQuery Query
        {
            get { return this.searchBar1; }
        }

        public ITagCloud TagCloud
        {
            // A new adapter is built on each get, but each one reaches the form through
            // GetTagCloudForm, which shares a single form.
            get 
            {
                Annotate.Core.Util.Func<TagCloudForm> creator =
                    GetTagCloudForm;
                return new TagCloudAdapter(
                    creator,
                    this.FindForm());
            }
        }
        TagCloudForm tagCloudForm;
        TagCloudForm GetTagCloudForm()
        {
            // A closed form is disposed, so a fresh one is created rather than reusing it.
            if( 
                tagCloudForm == null
                || tagCloudForm.IsDisposed)
            {
                tagCloudForm= new TagCloudForm();
            }
            return tagCloudForm;
        }

        public void AddHit(IndexedEntity hit)
        {
            hits.AddIncrementalHit(hit);
        }

        public void RemoveHit(IndexedEntity hit)
        {
            hits.RemoveHit(hit);
        }

        public void IndicateQueryComplete(
            List<IndexedEntity> results)
        {
            // The search bar is told the query finished before the hits receive the full result
            // list.
            this.searchBar1.IndicateQueryComplete();
            hits.IndicateQueryComplete(results);
        }

        public void IndicateQueryStarted(string queryText)
        {
            hits.IndicateQueryStarted(queryText);
        }

        public void IndicateIndexNotReady()
        {
            searchBar1.IndicateIndexNotReady();
        }

        private string[] GetSelectedFiles()
        {
            // Names come in selection order; with nothing selected, the array is empty.
            string[] fileNames 
                = new string[imageListView1.SelectedItems.Count];
            for( int i = 0;
                i < imageListView1.SelectedItems.Count;
                i++ )
            {
                ImageListViewItem item
                    = imageListView1.SelectedItems[i];
                fileNames[i] = item.FileName;
            }

            return fileNames;
        }

        private void uploadToGarnolioGalleriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InvokeShowUploader(GetSelectedFiles());
        }

        private void annotateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InvokeOpenItems(GetSelectedFiles());
        }

        public void InitShader( Shader shader, IWin32Window parent, IPictureFactory pf )
        {
            // Passes this control as the view, so the controller reports back through AddHit,
            // RemoveHit and the Indicate methods.
            search = new SearchWorkflowController(
                this, Null, FieldParser.Create(), shader, parent, pf);
        }

        public void SelectRecentFolder()
        {
            this.controller.BrowseRecent();
        }

        public bool HandleCommand(Command command)
        {
            View mode;
            switch (command)
            {
                case Command.BrowsePane:
                    mode = View.Pane;
                    break;
                case Command.BrowseThumbs:
                    mode = View.Thumbnails;
                    break;
                case Command.BrowseDetails:
                    mode = View.Details;
                    break;

                // Commands other than the three browse modes return false, so the caller can
                // handle them elsewhere.
                default:
                    return false;
            }
            imageListView1.View = mode;
            // The mode is saved at once, so ContentBrowser_Load restores it next time.
            AnnotateSettings.Default.RecentBrowserView = (int)mode;
            AnnotateSettings.Default.Save();

            return true;
        }
    }
}
