/*
 * Turns mouse input into incremental resizes of an annotation. The press must hit the resizer
 * element to start. Each move then applies only the change since the previous point and asks the
 * parent to repaint, and release ends the resize. All three handlers ignore input unless the
 * global input mode matches the mode given to the constructor.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate
{
	public class ResizeHandler : MouseInputHandler
	{
		private readonly ResizerElement resizer;
		private readonly GraphicalElementAnnotation resizableElement;
		private readonly IInvalidate parent;
		private readonly InputMode mode;

		private bool inResize;
		private Point lastPoint;
		private ResizeMode resizeMode;
		private Vertex vertex;

		public ResizeHandler( ResizerElement resizer, GraphicalElementAnnotation resizableElement, IInvalidate parent, InputMode mode )
		{
			this.resizer = resizer;
			this.resizableElement = resizableElement;
			this.parent = parent;
			this.mode = mode;
			downHandler = IfHitBeginResize;
			moveHandler = ResizeAnnotation;
			upHandler = EndResize;
		}

		private bool IfHitBeginResize( Point point )
		{
			if (InputProcessor.InputMode != mode)
			{
				return true;
			}

			var hitTestTrue = resizer.HitTest(point);
			if ( hitTestTrue )
			{
				vertex = resizer.Vertex;
				resizeMode = resizer.Mode;
				inResize = true;
				lastPoint = point;
				// Returns false only when a resize actually starts; a miss or a different input
				// mode returns true.
				return false;
			}
			return true;
		}

		private void ResizeAnnotation( Rectangle draggedrectangle, Point mouselocation )
		{
			if ( InputProcessor.InputMode != mode )
			{
				return;
			}

			if ( inResize )
			{
				// The delta is measured from the previous move, not from the press. For example,
				// moving from (10,10) to (14,7) calls Resize(vertex, 4, -3).
				int x = mouselocation.X - lastPoint.X;
				int y = mouselocation.Y - lastPoint.Y;
				resizableElement.Resize(vertex, x, y);
				
				lastPoint = mouselocation;
				parent.Invalidate();
			}
		}

		private bool EndResize( Rectangle draggedrectangle, Point mouselocation )
		{
			if (InputProcessor.InputMode != mode)
			{
				return true;
			}

			var resizeSucceded = inResize;
			inResize = false;
			// Returns false if a resize was in progress and true otherwise, and the flag is
			// cleared either way.
			return !resizeSucceded;
		}
	}
}
