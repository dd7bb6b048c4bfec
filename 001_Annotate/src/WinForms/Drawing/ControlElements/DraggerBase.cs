/*
 * Base for draggers that move an IOffset element: the constructor keeps the coordinate transform
 * for subclasses, wires a MoveHandler's begin, moving and end events to the inherited handlers,
 * and registers that handler under the given input mode.
 */
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.ControlElements
{
    public abstract class DraggerBase : Dragger
    {
        protected IAnnotationCoordinateTransform transform;

        protected DraggerBase(IAnnotationCoordinateTransform transform, IOffset movableElement, InputMode inputMode, AlphaValueGetter alpha, System.Drawing.Color baseColor)
            : base(alpha, baseColor)
        {
            this.transform = transform;

            MoveHandler rectHandler = new MoveHandler(movableElement, this, this);
            rectHandler.EndMove += new System.EventHandler(handler_EndMove);
            rectHandler.Moving += new System.EventHandler(handler_Moving);
            rectHandler.BeginMove += new System.EventHandler(handler_BeginMove);
            InsertMouseHandler(inputMode, rectHandler);
        }
    }
}
