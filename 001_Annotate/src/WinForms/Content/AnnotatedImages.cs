/*
 * Supplies a flat picture list whose file names come from the search gateway's query for annotated
 * images. It has no subfolders, and its path is its resource description. Names are returned only
 * when the expert-feature check passes and the file index exists; otherwise the list is empty.
 */
using System.Collections.Generic;
using System.Windows.Forms;


using Annotate.Core;
using Annotate.Search;
using Annotate.WinForms.Drawing;
using Annotate.Core.Util;
using System.Drawing.Imaging;
using Annotate.WinForms.Activation.UI;
using Annotate.Search.UI;
using Annotate.WinForms.Search;

namespace Annotate.WinForms.Content
{
    public class AnnotatedImages : IPictureList
    {
        private readonly SearchController controller;

        public string Description
        {
            get { return Properties.Resources.AnnotatedImages; }
        }

        public IEnumerable<IPictureList> SubFolders
        {
            get { return new List<IPictureList>(); }
        }

        public bool HasSubFolders
        {
            get { return false; }
        }

        public string FullPath
        {
            get { return Description; }
        }

        public AnnotatedImages(SearchController controller)
        {
            this.controller = controller;
        }

        public List<string> GetFileNames()
        {
            // The && short-circuits, so the index is not checked when the feature check fails.
            if( TrialController.Instance.CheckExpertFeaturesAvailable() && FileIndexer.Instance.IndexExists)
            {
                // The query result is copied into a new list, so callers get a list they can
                // change.
                return new List<string>(controller.Search.Gateway.QueryAnnotatedImages());
            }
            else
            {
                return new List<string>();
            }
        }

        public static IPictureList Create(SearchController c)
        {
            return new AnnotatedImages(c);
        }
    }
}
