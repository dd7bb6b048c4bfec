/*
 * Mouse handler wrapping one down callback; the base's other two handlers are null.
 */
namespace Annotate {
	public class DownHandler : MouseInputHandler {
		public DownHandler(PointHandlerWithReturn downHandler) : base(downHandler, null, null) {
		}
	}

}
