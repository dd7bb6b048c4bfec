using System.Drawing;

namespace Annotate.Core.Domain
{
    /// <summary>
    /// The picture that metadata belongs to: its location and its size, asked for when needed.
    /// </summary>
    public class PictureData
    {
        private readonly string location;
        private readonly Util.Func<Size> sizeGetter;

        public PictureData(string location, Util.Func<Size> sizeGetter)
        {
            this.location = location;
            this.sizeGetter = sizeGetter;
        }

        public string Location
        {
            get { return location; }
        }

        public Size PictureSize
        {
            get { return sizeGetter(); }
        }
    }
}
