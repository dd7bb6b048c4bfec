/*
 * Turns the bitmap on the given clipboard into a picture through the caller's factory; without a
 * bitmap the factory is never called.
 */
using System.Drawing;
using Annotate.Core.Domain;

namespace Annotate.Core
{
    public static class ClipboardHelper
    {
        /// <summary>
        /// Null when the clipboard holds no bitmap.
        /// </summary>
        public static Picture GetClipboardPicture(Util.Func<Bitmap, Picture> create, IClipboard clipboard)
        {
            if (!clipboard.HasBitmap)
            {
                return null;
            }
            return create(clipboard.GetBitmap());
        }
    }
}
