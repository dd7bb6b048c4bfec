/*
 * A clipboard that never holds anything: HasBitmap is always false and GetBitmap returns null.
 */
using System.Drawing;

namespace Annotate.Core
{
    public class NullClipboard : IClipboard
    {
        #region IClipboard Members

        public Bitmap GetBitmap()
        {
            return null;
        }

        public bool HasBitmap
        {
            get { return false;}
        }

        #endregion
    }
}
