/*
 * Lists every image the search index knows of, capped at 10000 names. All instances share one
 * static index opened on the folder given by LocalFolders.GetAndCreateIndexDir.
 */
using System.Collections.Generic;
using Annotate.Search;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Content
{
    public class AllImages : PictureListBase
    {
        public AllImages() : base(Resources.AllImages) { }

        public static IPictureList Create()
        {
            return new AllImages();
        }

        public override List<string> GetFileNames()
        {
            List<string> filenames = new List<string>(index.GetListOfIndexedFiles(10000));
            return filenames;
        }

        private static LuceneIndex index = new LuceneIndex(LocalFolders.GetAndCreateIndexDir());
    }
}
