/*
 * Turns an element's rectangle, in coordinates where the picture spans 0 to 1 on each axis, into
 * how far it sticks out past each edge; zero means it fits on that side.
 */
namespace Annotate.Core.Export
{
	/// <summary>
	/// The margins an element needs so that its rectangle, relative to the picture, fits beside
	/// the picture.
	/// </summary>
	public class MarginRequirements : IHaveMarginRequirements
	{
		/// <summary>
		/// Called anew by every query, so each margin reflects the transform passed in at that
		/// moment.
		/// </summary>
		private readonly Util.Func<IAnnotationCoordinateTransform, IRelativeRectangle> getRectangle;

		public MarginRequirements(Util.Func<IAnnotationCoordinateTransform, IRelativeRectangle> getRectangle)
		{
			this.getRectangle = getRectangle;
		}

		public double GetRequiredTopMargin(IAnnotationCoordinateTransform transform)
		{
			return System.Math.Max(0, -getRectangle(transform).RelativeY);
		}

		public double GetRequiredBottomMargin(IAnnotationCoordinateTransform transform)
		{
			IRelativeRectangle r = getRectangle(transform);
			// A rectangle at RelativeY 0.9 with height 0.3 ends at 1.2, so it needs a bottom
			// margin of 0.2.
			return System.Math.Max(0, r.RelativeY + r.RelativeHeight - 1);
		}

		public double GetRequiredRightMargin(IAnnotationCoordinateTransform transform)
		{
			IRelativeRectangle r = getRectangle(transform);
			return System.Math.Max(0, r.RelativeX + r.RelativeWidth - 1);
		}

		public double GetRequiredLeftMargin(IAnnotationCoordinateTransform transform)
		{
			return System.Math.Max(0, -getRectangle(transform).RelativeX);
		}

		public bool GetIsInMargin(IAnnotationCoordinateTransform transform)
		{
			// Stops at the first side that overflows, so the rectangle may be fetched fewer than
			// four times.
			return GetRequiredTopMargin(transform) > 0 || GetRequiredBottomMargin(transform) > 0 ||
			       GetRequiredLeftMargin(transform) > 0 || GetRequiredRightMargin(transform) > 0;
		}
	}
}
