/*
 * Merges the file lists of several picture lists into one, and uses this to show the images from
 * all web hosts as a single list whose sub-folders are the individual hosts. AggregateFilenames
 * walks each list in turn. It keeps names that pass the condition and were not collected before,
 * and returns them sorted by creation date.
 */
using System;
using System.Collections.Generic;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Content
{
    public abstract class CompositeContent : PictureListBase
    {
        protected CompositeContent(string description) : base(description) { }

        protected List<string> AggregateFilenames(List<IPictureList> all, Predicate<string> condition)
        {
            // Keys are ordered by file creation date, so the result comes out in date order. Two
            // files with the same date are ordered by name, so both are kept.
            SortedDictionary<string, string> fileNames = new SortedDictionary<string, string>(new DateThenNameComparer());
            List<string> filenames;

            foreach (IPictureList pl in all)
            {
                filenames = pl.GetFileNames();
                foreach (string f in filenames)
                {
                    // Because of the short-circuit, the condition is tested only for names not yet
                    // seen, and a file listed by two hosts is kept once.
                    if (!fileNames.ContainsKey(f) && condition(f))
                    {
                        fileNames.Add(f, f);
                    }
                }
            }
            return new List<string>(fileNames.Values);
        }

        private class DateThenNameComparer : IComparer<string>
        {
            private readonly IComparer<string> byDate = new FileCreationDateComparer();

            public int Compare(string x, string y)
            {
                int result = byDate.Compare(x, y);
                return result != 0 ? result : string.CompareOrdinal(x, y);
            }
        }
    }

    public class AllWebContent : CompositeContent
    {
        public AllWebContent() : base(Resources.ImagesFromWeb) { }


        public override bool HasSubFolders
        {
            get
            {
                // Sub-folders are offered only when at least one web host is known.
                return WebContent.HostCount > 0;
            }
        }

        public override IEnumerable<IPictureList> SubFolders
        {
            get
            {
                foreach (WebContent content in WebContent.GetAllHosts())
                {
                    yield return content;
                }
            }
        }

        public override List<string> GetFileNames()
        {
            // The conversion only changes the element type to IPictureList, and each host is
            // passed through as it is.
            List<IPictureList> all = WebContent.GetAllHosts().ConvertAll(
                new Converter<WebContent, IPictureList>
                (
                    delegate(WebContent inst)
                    {
                        return inst;
                    }
                ));

            // Every name is accepted, so only duplicate removal and date ordering shape the
            // result.
            return AggregateFilenames(all, delegate(string fn) { return true; });

        }

        public static IPictureList Create()
        {
            return new AllWebContent();
        }
    }
}
