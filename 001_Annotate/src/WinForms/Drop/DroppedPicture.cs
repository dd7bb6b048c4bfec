using Annotate.Core.Domain;

namespace Annotate.WinForms.Drop
{
    /// <summary>
    /// A dropped picture: where it lies, and how to load it when it is opened.
    /// </summary>
    public class DroppedPicture
    {
        private readonly Core.Util.Func<Picture> createPicture;

        public string Location { get; private set; }

        public DroppedPicture(string location, Core.Util.Func<Picture> createPicture)
        {
            Location = location;
            this.createPicture = createPicture;
        }

        public Picture CreatePicture()
        {
            return createPicture();
        }
    }
}
