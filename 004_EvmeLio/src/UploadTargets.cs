/*
 * Pairs the category and album choices parsed from the upload page; both lists are set once in the
 * constructor.
 */
using System.Collections.Generic;

namespace EvmeLio 
{
    public class UploadTargets
    {
        public List<UploadTarget> Categories { get; private set; }

        public List<UploadTarget> Albums { get; private set; }

        public UploadTargets(List<UploadTarget> categories, List<UploadTarget> albums)
        {
            Categories = categories;
            Albums = albums;
        }
    }
}
