/*
 * A rectangle stored as relative position and size, which converts to pixels through an
 * IAnnotationTransform and can be updated from another relative rectangle.
 */
namespace Annotate.Core {
	using System.Drawing;

	public interface IRelativeRectangle {
		double RelativeX { get; set; }
		double RelativeY { get; set; }
		double RelativeWidth { get; set; }
		double RelativeHeight { get; set; }
		RelativePoint RelativeCenter { get; }

		Rectangle GetRectangle(IAnnotationTransform transform);

		void Update(IRelativeRectangle annotation);
	}
}
