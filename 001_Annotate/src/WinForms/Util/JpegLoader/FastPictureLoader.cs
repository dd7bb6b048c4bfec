using System.Drawing;
using Annotate.Core.Util;

namespace Annotate.WinForms.Util.JpegLoader
{
    /// <summary>
    /// Opens a picture file only for as long as read needs it.
    /// </summary>
    public static class FastPictureLoader
    {
        /// <summary>
        /// Loads from the path, not from a stream: libgdiplus reads a JPEG's EXIF items only when
        /// it opens the file itself.
        /// </summary>
        public static T GetImageFast<T>(string path, Func<Image, T> read)
        {
            using (Image image = Image.FromFile(path))
            {
                return read(image);
            }
        }
    }
}
