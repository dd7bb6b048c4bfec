/*
 * Variant of the move handler that places a RelativeRectangle at the mouse position, converted to
 * relative coordinates, instead of shifting an element by deltas.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate {
    public class PositionHandler : MoveHandler {

        private readonly RelativeRectangle movedElement;

        private IAnnotationCoordinateTransform transform;

        public PositionHandler(RelativeRectangle movedElement, IInvalidate parent, ControlElement dragger, IAnnotationCoordinateTransform transform)
            : base(null, parent, dragger) {
            this.movedElement = movedElement;
            this.transform = transform;
        }

        protected override void MoveCrop(Rectangle draggedrectangle, Point mouselocation) {
            // Each position is set absolutely from the mouse location, so the base's stored drag
            // point and its offset target, null here, play no part.
            movedElement.RelativeX = transform.ToRelativeXCoordinate(mouselocation.X);
            movedElement.RelativeY = transform.ToRelativeYCoordinate(mouselocation.Y);
            movedElement.SetLocationBounds(-0.5, 1.5); //Allow moving element partly outside the original picture canvas
        }
    }
}
