/*
 * Mouse handler built only with a move callback, with no check on the button state.
 */
namespace Annotate.WinForms.Controls {
	public class MoveHandler : MouseInputHandler {
		public MoveHandler(RectangleHandler moveHandler) : base(null, moveHandler, null) {
		}
	}
}
