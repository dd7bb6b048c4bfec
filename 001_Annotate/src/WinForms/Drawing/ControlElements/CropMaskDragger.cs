/*
 * Builds the four-arrow move handle shown at the crop mask's center of gravity and uses the same
 * shape for drawing and hit testing. When the mask has no value it returns no region.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.ControlElements
{
	public class CropMaskDragger : ControlElement
	{
		private readonly CropMask mask;

		public CropMaskDragger( CropMask mask, AlphaValueGetter alphaValue, Color baseColor )
			: base(alphaValue, baseColor)
		{
			this.mask = mask;
			cursor = Cursors.SizeAll;
		}

		protected override Region GetDrawRegion()
		{
			return GetMover(mask);
		}

		protected override Region GetHitTestRegion()
		{
			return GetMover(mask);
		}

		private static Region GetMover( CropMask mask )
		{
			if ( !mask.HasValue )
			{
				return null;
			}

			using ( var path = new GraphicsPath() )
			{
				var center = mask.GetCenterOfGravity();
				// All distances are in pixels from the center. The arrow tips are 60 out, their
				// bases span 44 through the center, a circle of radius 30 is cut out, and a dot of
				// radius 20 is added back, which leaves a 10-pixel gap between the dot and the
				// arrows.
				const int arrowLength = 60;
				const int outerRadius = 30;
				const int arrowHalfWidth = 22;
				const int innerRadius = 20;

				var top = new Point(center.X, center.Y - arrowLength);
				var left = new Point(center.X - arrowHalfWidth, center.Y);
				var right = new Point(center.X + arrowHalfWidth, center.Y);
				var bottom = new Point(center.X, center.Y + arrowLength);
				var leftTip = new Point(center.X - arrowLength, center.Y);
				var upper = new Point(center.X, center.Y - arrowHalfWidth);
				var lower = new Point(center.X, center.Y + arrowHalfWidth);
				var rightTip = new Point(center.X + arrowLength, center.Y);

				// The top and bottom triangles share one base through the center, and the left and
				// right ones share another, so together they form a cross of arrows.
				path.AddPolygon(new[] { top, left, right });
				path.AddPolygon(new[] { bottom, left, right });
				path.AddPolygon(new[] { leftTip, upper, lower });
				path.AddPolygon(new[] { rightTip, upper, lower });

				var region = new Region(path);
				using ( var hole = new GraphicsPath() )
				{
					hole.AddEllipse(center.X - outerRadius, center.Y - outerRadius, outerRadius * 2, outerRadius * 2);
					// Removes the inner ends of the triangles where they overlap at the center.
					region.Exclude(hole);
				}

				Region dot;
				using ( var dotPath = new GraphicsPath() )
				{
					dotPath.AddEllipse(center.X - innerRadius, center.Y - innerRadius, innerRadius * 2, innerRadius * 2);
					dot = new Region(dotPath);
				}
				// Adds the central dot after the cut-out, so the dot is part of the region.
				region.Union(dot);
				return region;
			}
		}
	}
}
