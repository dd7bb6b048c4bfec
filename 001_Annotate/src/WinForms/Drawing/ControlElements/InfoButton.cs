/*
 * Builds a hidden 24x24 info image button whose position comes from a caller-supplied function.
 * GetInfoButtonLocation is one such function and anchors the button near a picture box's top-right
 * corner.
 */
using System.Drawing;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Properties;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.ControlElements
{
	public class InfoButton
	{
        public static ImageButton Create(Func<ImageButton, Point> getLocation)
		{
            ImageButton button = new ImageButton(Resources.infobutton24x24, null);
            button.Size = new Size(24, 24);
            // The size is set first, so the location function can use it.
            button.Location = getLocation(button);
            button.Visible = false;

            return button;
		}

        public static Point GetInfoButtonLocation(ImageButton button, SmartPictureBox pb)
        {
            // The button sits 8 px in from the right and top edges; for example, a 300 px wide box
            // gives x = 300 - 8 - 24 = 268.
            return new Point(pb.Width - 8 - button.Size.Width, 8);
        }
	}
}
