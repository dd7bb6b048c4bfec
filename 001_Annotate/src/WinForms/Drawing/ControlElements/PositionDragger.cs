/*
 * A red control element with a constant alpha of 150 that lets the user drag a RelativeRectangle.
 * A PositionHandler does the moving, and its three events are forwarded through Dragger. The
 * element draws nothing and hit-tests against whatever rectangle the supplied function returns at
 * that moment.
 */
using System;
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.ControlElements
{
    using Annotate.Core.Util;
    public class PositionDragger : Dragger
    {
        PositionHandler mover;
        Func<Rectangle> rectangle;
        public PositionDragger(Func<Rectangle> rectangle, RelativeRectangle movedElement, IAnnotationCoordinateTransform transform, InputMode inputMode)
            : base(point => 150, Color.Red)
        {
            this.rectangle = rectangle;
            this.mover = new PositionHandler(movedElement, this,  this, transform);
            this.mover.EndMove += handler_EndMove;
            this.mover.Moving += handler_Moving;
            this.mover.BeginMove += handler_BeginMove;
            // The mover is registered under the given input mode only.
            this.InsertMouseHandler(inputMode, mover);

        }
        protected override Region GetDrawRegion()
        {
            return null;
        }
        protected override Region GetHitTestRegion()
        {
            // The rectangle function is called on every hit test, so the hit area follows the
            // element's current position.
            return new Region(this.rectangle());
        }

    }
}
