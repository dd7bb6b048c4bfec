/*
 * Base for lists that pick a subset of all indexed images. Each call fetches the full listing from
 * its own AllImages instance and keeps the names the subclass's Filter accepts, in the listing's
 * order.
 */
using System.Collections.Generic;
using Annotate.WinForms.Content;
using Annotate.WinForms.Properties;
using Annotate.Search;

namespace Annotate.WinForms.Content
{
    public abstract class SelectionFromAllImages : CompositeContent
    {
        private AllImages allImages = new AllImages();

        protected SelectionFromAllImages(string description) : base(description) { }

        public override List<string> GetFileNames()
        {
            // select filenames from the super-set of all images
            return allImages.GetFileNames().FindAll(Filter);
        }

        protected abstract bool Filter(string image);
    }
}
