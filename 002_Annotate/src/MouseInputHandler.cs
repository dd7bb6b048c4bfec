/*
 * Tracks one mouse drag and hands each stage to an optional delegate. Mouse down passes the point;
 * move and up pass the rectangle from the down point to the current point. ProcessMouseDown must
 * come first, because without it the drag rectangle is empty. ProcessMouseUp clears the drag
 * state.
 */
using System.Drawing;

namespace Annotate
{
    public class MouseInputHandler
    {
        protected Point? mouseDownPoint;
        protected bool isMouseDown;

        protected PointHandlerWithReturn downHandler;
        protected RectangleHandler moveHandler;
        protected RectangleHandlerWithReturn upHandler;

		/// <summary>
		/// Stays true until an up handler returns otherwise, and is reset to true on every mouse
		/// down.
		/// </summary>
		public virtual bool Pass { get { return pass; } }

		protected bool pass = true;

        #region Constructors

		protected MouseInputHandler()
		{
		}

        public MouseInputHandler(PointHandlerWithReturn downHandler, RectangleHandler moveHandler,
			RectangleHandlerWithReturn upHandler)
        {
            this.downHandler = downHandler;
            this.moveHandler = moveHandler;
            this.upHandler = upHandler;
        }

        #endregion

         #region InputHandler Members

        public bool ProcessMouseDown(Point location)
        {
			pass = true;
           mouseDownPoint = location;
            isMouseDown = true;

            // Without a down handler, the call returns true.
            if (downHandler != null)
            {
                return downHandler(location);
            }
            return true;
        }

		public virtual void ProcessMouseMove(Point location)
		{
			Rectangle selected = GetDragRectangle(location);

            if (moveHandler != null)
            {
                moveHandler(selected, location);
            }
		}

        public void ProcessMouseUp(Point location)
        {
            Rectangle selected = GetDragRectangle(location);

            if (upHandler != null)
            {
				pass = upHandler(selected, location);
            }

			isMouseDown = false;
            mouseDownPoint = null;
        }

    	#endregion

		protected Rectangle GetDragRectangle(Point mouseUpLocation)
		{
			if (!isMouseDown)
			{
				return new Rectangle();
			}

			// Width and height are the up point minus the down point and can be negative; for
			// example, down at (10,10) and up at (4,15) give size (-6,5) at (10,10).
			Size sizeSelected = new Size(mouseUpLocation.X - mouseDownPoint.Value.X,
				mouseUpLocation.Y - mouseDownPoint.Value.Y);

			Rectangle selected = new Rectangle(mouseDownPoint.Value, sizeSelected);

			return selected;
		}
	}
}
