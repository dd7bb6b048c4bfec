using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Annotate.WinForms {

    /// <summary>Grabs a screenshot using an active BitBlt onto the Desktop Window and resulting off-screen bitmap.</summary>
    public class Screenshot {

        /// <summary>
        /// Take the screenshot for the primary screen.
        /// </summary>
        public Bitmap Take() {
            // Only the primary screen is captured, copied from the screen origin. The caller owns
            // the returned bitmap and must dispose it.
            var primaryScreenSize = Screen.PrimaryScreen.Bounds;
            var bitmap = new Bitmap(primaryScreenSize.Width, primaryScreenSize.Height);
            using (Graphics g = Graphics.FromImage(bitmap)) {
                g.CopyFromScreen(0, 0, 0, 0, bitmap.Size);
                // Leaving the using block disposes the Graphics but not the returned bitmap.
                return bitmap;
            }
        }
    }
}
