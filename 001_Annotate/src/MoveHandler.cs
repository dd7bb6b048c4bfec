/*
 * Turns mouse down, move and up callbacks into dragging an IOffset element by a dragger
 * ControlElement. A press inside the dragger arms the drag and raises BeginMove. Each move while
 * armed shifts the element, invalidates the parent and raises Moving. Release disarms and raises
 * EndMove only if a move happened. The press point and the two flags are shared by the three
 * callbacks, so they rely on a down, moves, up order; subclasses can replace MoveCrop or the On*
 * hooks.
 */
using System;
using System.Drawing;
using Annotate.WinForms.Controls;
using IntPoint = System.Drawing.Point;

namespace Annotate {
    public class MoveHandler : MouseInputHandler {

        public event EventHandler EndMove;

        public event EventHandler Moving;

        public event EventHandler BeginMove;

        private readonly IOffset movedElement;
        private readonly IInvalidate parent;

        private bool inDrag;
        private bool mouseDown;
        private IntPoint dragBeginPoint;

        private readonly ControlElement dragger;

        /// <summary>
        /// The base gets no handlers; the three callbacks are assigned to its handler fields right
        /// after, bound to this instance's state.
        /// </summary>
        public MoveHandler(IOffset movedElement, IInvalidate parent, ControlElement dragger) : base(null, null, null) {
            this.movedElement = movedElement;
            this.parent = parent;
            this.dragger = dragger;
            this.downHandler = IfHitBeginMoveCrop;
            this.moveHandler = MoveCropIfMouseDown;
            this.upHandler = EndMoveCrop;
        }

        private void InvokeBeginMove() {
            var handler = BeginMove;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void InvokeMoving() {
            var handler = Moving;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void InvokeEndMove() {
            var handler = EndMove;
            if (handler != null) handler(this, new EventArgs());
        }

        /// <summary>Records the drag start point, returns true if we're not hitting the dragger. </summary>
        private bool IfHitBeginMoveCrop(Point point) {
            // The point is stored even on a miss, but moves do nothing unless mouseDown is true.
            bool hitted = dragger.HitTest(point);
            mouseDown = hitted;
            dragBeginPoint = point;
            if (hitted) {
                OnBeginMove();
            }
            return !hitted;
        }

        protected virtual void MoveCrop(Rectangle draggedrectangle, Point mouselocation) {
            // The offset is the delta from the last recorded point, not from the press: from
            // (10,10) to (15,12) shifts by (5,2), the stored point becomes (15,12), and a next
            // move to (16,12) shifts only by (1,0).
            var offset = new Size(mouselocation.X - dragBeginPoint.X, mouselocation.Y - dragBeginPoint.Y);
            this.movedElement.OffsetBySize(offset);

            dragBeginPoint = mouselocation;
        }

        private void MoveCropIfMouseDown(Rectangle draggedrectangle, Point mouselocation) {
            if (mouseDown) {
                // inDrag is set only here, also for overrides of MoveCrop, so a press and release
                // without movement never raises EndMove.
                inDrag = true;
                MoveCrop(draggedrectangle, mouselocation);
                parent.Invalidate();
                OnMoveCrop();
            }
        }

        private bool EndMoveCrop(Rectangle draggedrectangle, Point mouseLocation) {
            // Returns true when no drag took place, including a press on the dragger that is
            // released without movement.
            bool wasindrag = inDrag;
            inDrag = false;
            mouseDown = false;
            if (wasindrag) {
                OnEndMoveCrop();
            }

            return !wasindrag;
        }

        protected virtual void OnBeginMove() {
            InvokeBeginMove();
        }

        protected virtual void OnMoveCrop() {
            InvokeMoving();
        }

        protected virtual void OnEndMoveCrop() {
            InvokeEndMove();
        }
    }
}
