/*
 * Adapts a tag cloud form to ITagCloud, creating it on demand through the supplied factory and
 * again whenever the previous one has been disposed. Keywords are added with their counts, and a
 * click on a cloud item is raised as a Query event carrying the clicked text.
 */
using System;
using System.Windows.Forms;
using TagCloud;
using Annotate.Search;
using Annotate.WinForms.Dialogs.Keywords;

namespace Annotate.WinForms.Controllers.Keywords.TagClouds
{
    using Annotate.Core.Util;
    public class TagCloudAdapter : ITagCloud
    {
        private Func<TagCloudForm> tagCloud;
        private readonly IWin32Window owner;
        private TagCloudForm cloud;

        public event EventHandler<TEventArgs<String>> Query;

        public TagCloudAdapter(Func<TagCloudForm> tagCloud, IWin32Window owner)
        {
            this.tagCloud = tagCloud;
            this.owner = owner;
        }

        protected TagCloudForm TagCloud
        {
            get
            {
                // Every member goes through this property, so a closed and disposed form is
                // replaced on next use.
                if (cloud == null || cloud.IsDisposed)
                {
                    cloud = tagCloud();
                }
                return cloud;
            }
        }

        public void ClearKeywords()
        {
            TagCloud.Cloud.ClearAllItems();
        }

        public void AddKeyword(KeywordFreq kw)
        {
            TagCloud.Cloud.AddItem(kw.Keyword, kw.Count);
        }

        public void Show()
        {
            // Removing before adding keeps exactly one handler on the current form, however often
            // Show is called.
            TagCloud.Cloud.clickHandler -= Cloud_clickHandler;
            TagCloud.Cloud.clickHandler += Cloud_clickHandler;
            if (!TagCloud.Visible)
                TagCloud.Show(owner);
        }

        private void Cloud_clickHandler(string text, double occurrence)
        {
            EventHandler<TEventArgs<String>> query = Query;
            if (query != null) query(this, new TEventArgs<string>(text));
        }
    }
}
