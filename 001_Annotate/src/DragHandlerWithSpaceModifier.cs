/*
 * Extends the base drag handler. While the mouse is down and the right button is held, movement
 * shifts the stored mouse-down point by the same amount instead of passing the move to the base
 * handler.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Annotate
{
	public class DragHandlerWithSpaceModifier : DragHandler
	{
		private Point lastMovePoint;

		public DragHandlerWithSpaceModifier( RectangleHandler moveHandler )
			: base(moveHandler)
		{
		}

		public override void ProcessMouseMove( Point location )
		{
			if ( isMouseDown && (Control.MouseButtons & MouseButtons.Right) != 0 )
			{
				int x = location.X - lastMovePoint.X;
				int y = location.Y - lastMovePoint.Y;
				// Moving the anchor with the pointer keeps the offset between them constant, so
				// the drag result does not change during this phase. For example, a move from
				// (10,10) to (15,12) shifts the anchor by (5,2).
				mouseDownPoint = new Point(mouseDownPoint.Value.X + x, mouseDownPoint.Value.Y + y);
				lastMovePoint = location;
				return;
			}
			lastMovePoint = location;
			base.ProcessMouseMove(location);
		}
	}
}
