/*
 * Base for draggable control elements that re-raises begin, moving and end notifications as its
 * own BeginMove, Moving and Moved events. Subclasses attach the protected handler_ methods to a
 * mover's events, as PositionDragger does, so listeners see this element as the sender.
 */
using System;
using Annotate.WinForms.Controls;
using System.Drawing;

namespace Annotate.WinForms.Drawing.ControlElements
{
    public abstract class Dragger : ControlElement
    {
        protected Dragger(AlphaValueGetter alpha, Color baseColor)
            : base(alpha, baseColor)
        {
        }

        public event EventHandler Moving;

        public event EventHandler Moved;
        protected virtual void OnMoved()
        {
            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler handler = Moved;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
        public event EventHandler BeginMove;

        protected virtual void OnBeginMove()
        {
            EventHandler handler = BeginMove;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        protected virtual void OnMoving()
        {
            EventHandler handler = Moving;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected void handler_BeginMove(object sender, EventArgs e)
        {
            OnBeginMove();
        }

        protected void handler_Moving(object sender, EventArgs e)
        {
            OnMoving();
        }

        /// <summary>
        /// A mover's EndMove surfaces as this element's Moved event.
        /// </summary>
        protected void handler_EndMove(object sender, EventArgs e)
        {
            OnMoved();
        }
    }
}
