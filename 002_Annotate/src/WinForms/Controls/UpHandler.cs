/*
 * Mouse handler built only with a mouse-up callback that returns a bool.
 */
namespace Annotate.WinForms.Controls {
	public class UpHandler : MouseInputHandler {
		public UpHandler(RectangleHandlerWithReturn upHandler) : base(null, null, upHandler) {
		}
	}
}
