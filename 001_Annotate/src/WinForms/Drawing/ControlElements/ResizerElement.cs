/*
 * A triangular grip at one corner of a graphical element's hit rectangle, used to resize it
 * diagonally. Its opacity rises as the pointer approaches the corner. Its size follows the
 * element's smaller side within fixed bounds. Creating one registers a ResizeHandler that uses
 * this element for hit testing and repainting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.ControlElements
{
	public class ResizerElement : ControlElement
	{
		private readonly GraphicalElement element;
		private readonly Vertex vertex;

		public ResizeMode Mode { get { return ResizeMode.Diagonal; } }

		public Vertex Vertex { get { return vertex; } }

		public int MaxAlpha
		{
			get { return maxAlpha; }
			set { maxAlpha = value; }
		}

		public int ReactionDistance
		{
			get { return reactionDistance; }
			set { reactionDistance = value; }
		}

		public int MinAlpha
		{
			get { return minAlpha; }
			set { minAlpha = value; }
		}

		private int size = 15;
		private int maxAlpha = 180;
		private int reactionDistance = 77;
		private int minAlpha = 50;

		public ResizerElement( GraphicalElementAnnotation parent, Vertex vertex, Color baseColor, InputMode inputMode )
			: base(null, baseColor)
		{
			this.vertex = vertex;
			element = parent;
			// Given as null to the base constructor, then set here because GetAlphaValue is an
			// instance method.
			alphaValueGetter = GetAlphaValue;
			SetCursorBasedOnVertex(vertex);
			// This element acts both as the resizer the handler hit-tests and as the target it
			// invalidates.
			AddGlobalHandler(new ResizeHandler(this, parent, this, inputMode));
		}

		private void SetCursorBasedOnVertex( Vertex vertex )
		{
			switch ( vertex )
			{
				case Vertex.TopLeft:
				case Vertex.BottomRight:
					cursor = Cursors.SizeNWSE;
					return;
				case Vertex.TopRight:
				case Vertex.BottomLeft:
					cursor = Cursors.SizeNESW;
					return;
				default:
					throw new ArgumentOutOfRangeException("vertex");
			}
		}

		private int GetAlphaValue( Point location )
		{
			var rectangle = element.GetHitRectangle();
			// A zero-width or zero-height element gives alpha 0, so the grip becomes fully
			// transparent.
			if ( rectangle.Width > 0 && rectangle.Height > 0 )
			{
				var resizerLocation = GetResizerLocation(vertex, rectangle, 0);
				int distance = Geometry.Distance(location, resizerLocation);
				if ( distance < ReactionDistance )
				{
					// Fades in a straight line from MaxAlpha at the corner to MinAlpha at
					// ReactionDistance. With the defaults, a distance of 38 gives 180 - 130 *
					// 38/77 ≈ 115.8, which truncates to 115.
					int alpha = (int) (MaxAlpha - (MaxAlpha - MinAlpha) * ((float) distance / ReactionDistance));
					return alpha;
				}
				// From ReactionDistance outward, the grip stays at the MinAlpha floor.
				return MinAlpha;
			}
			return 0;
		}

		protected override Region GetDrawRegion()
		{
			return GetResizerDrawRegion();
		}

		protected override Region GetHitTestRegion()
		{
			return GetResizerDrawRegion();
		}

		protected override bool ShouldDraw( ViewState state, bool isSelected )
		{
			// Drawn in every view state, whether or not the element is selected.
			return true;
		}

		private Region GetResizerDrawRegion()
		{
			var rectangle = element.GetHitRectangle();
			var location = GetResizerLocation(vertex, rectangle, 0);
			using ( var path = new GraphicsPath() )
			{
				const int minimumSize = 5;
				int smallerSide = Math.Min(rectangle.Width, rectangle.Height);
				// Half the smaller side less one, raised to at least 5, then capped at size (15).
				// The cap is applied last, so it wins. For example, a 20x100 rectangle gives 9, an
				// 8-pixel side gives 5, and a 100-pixel side gives 15.
				int triangleSize = smallerSide / 2 - 1;
				triangleSize = Math.Max(minimumSize, triangleSize);
				triangleSize = Math.Min(triangleSize, size);

				int xDiff, yDiff;
				GetTriangleOffsetCoordinates(out xDiff, out yDiff, triangleSize);
				// A right triangle whose right angle sits on the corner, with its legs running
				// along the rectangle's two edges.
				path.AddPolygon(new[] { location, new Point(location.X + xDiff, location.Y), new Point(location.X, location.Y + yDiff) });
				return new Region(path);
			}
		}

		private void GetTriangleOffsetCoordinates( out int xDiff, out int yDiff, int triangleSize )
		{
			// The signs point both legs inward from the corner. For example, TopRight uses a
			// negative x so the triangle extends left.
			switch ( vertex )
			{
				case Vertex.TopLeft:
					xDiff = triangleSize;
					yDiff = triangleSize;
					return;
				case Vertex.TopRight:
					xDiff = -triangleSize;
					yDiff = triangleSize;
					return;
				case Vertex.BottomRight:
					xDiff = -triangleSize;
					yDiff = -triangleSize;
					return;
				case Vertex.BottomLeft:
					xDiff = triangleSize;
					yDiff = -triangleSize;
					return;
				default:
					throw new ApplicationException("vertex");
			}
		}

		private static Point GetResizerLocation( Vertex vertex, Rectangle rectangle, int resizerSize )
		{
			int x;
			int y;
			switch ( vertex )
			{
				case Vertex.TopLeft:
					x = rectangle.Location.X;
					y = rectangle.Location.Y;
					break;
				case Vertex.TopRight:
					x = rectangle.Location.X + rectangle.Width;
					y = rectangle.Location.Y;
					break;
				case Vertex.BottomRight:
					x = rectangle.Location.X + rectangle.Width;
					y = rectangle.Location.Y + rectangle.Height;
					break;
				case Vertex.BottomLeft:
					x = rectangle.Location.X;
					y = rectangle.Location.Y + rectangle.Height;
					break;
				default:
					throw new ArgumentOutOfRangeException("vertex");
			}
			// Centers a resizer of the given size on the corner. Every caller here passes 0, so
			// the point is exactly the corner.
			x -= resizerSize / 2;
			y -= resizerSize / 2;
			return new Point(x, y);
		}
	}
}
