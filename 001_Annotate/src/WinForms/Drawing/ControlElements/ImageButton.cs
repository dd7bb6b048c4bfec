/*
 * Button drawn from an image at a settable Location, reporting alpha 255 for every point. Its
 * target rectangle is Location with the button's Size.
 */
using System.Drawing;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.ControlElements {
	public class ImageButton : ImageButtonBase {
		public Point Location { get; set; }
		public ImageButton(Image image, InputMode? inputMode)
			: base(image, new AlphaValueGetter(FullAlpha), Color.Black, inputMode) {}

		private static int FullAlpha(Point location) {
			return 255;
		}

		public override Rectangle GetTargetRectangle() {
			return new Rectangle(Location, Size);
		}
	}
}
