/*
 * Mouse handler that passes move events to its callback only while the button is down.
 */
namespace Annotate {
	using System.Drawing;

	public class DragHandler : MouseInputHandler {
		public DragHandler(RectangleHandler moveHandler) : base(null, moveHandler, null) {
		}

		public override void ProcessMouseMove(Point location) {
			if(isMouseDown) {
				base.ProcessMouseMove(location);
			}
		}
	}
}
