using Annotate.Core.Domain;
<<<<<<< HEAD
=======
using Annotate.Core.Util;
>>>>>>> issue8

namespace Annotate.WinForms.Drop
{
    /// <summary>
<<<<<<< HEAD
    /// A dropped picture: where it lies, and how to load it when it is opened.
    /// </summary>
    public class DroppedPicture
    {
        private readonly Core.Util.Func<Picture> createPicture;

        public string Location { get; private set; }

        public DroppedPicture(string location, Core.Util.Func<Picture> createPicture)
=======
    /// One dropped picture: where it lies now, and how it is loaded when the batch opens it.
    /// </summary>
    public class DroppedPicture
    {
        private readonly Func<Picture> createPicture;

        public DroppedPicture(string location, Func<Picture> createPicture)
>>>>>>> issue8
        {
            Location = location;
            this.createPicture = createPicture;
        }

<<<<<<< HEAD
=======
        public string Location { get; private set; }

>>>>>>> issue8
        public Picture CreatePicture()
        {
            return createPicture();
        }
    }
}
