using Annotate.Core.Domain;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drop
{
    /// <summary>
    /// One dropped picture: where it lies now, and how it is loaded when the batch opens it.
    /// </summary>
    public class DroppedPicture
    {
        private readonly Func<Picture> createPicture;

        public DroppedPicture(string location, Func<Picture> createPicture)
        {
            Location = location;
            this.createPicture = createPicture;
        }

        public string Location { get; private set; }

        public Picture CreatePicture()
        {
            return createPicture();
        }
    }
}
