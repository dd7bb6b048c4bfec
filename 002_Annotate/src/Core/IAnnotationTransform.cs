/*
 * Converts an annotation's relative rectangle or relative lengths into pixel points, sizes and
 * rectangles for one image.
 */
namespace Annotate.Core {
	using System.Drawing;

	using Annotate.Core.Domain;

	public interface IAnnotationTransform {
		Point GetLocation(IRelativeRectangle annotation);
		Size GetSize(IRelativeRectangle annotation);
		Rectangle GetRectangle(IRelativeRectangle annotation);
		int GetHeight(double relativeHeight);
		int GetWidth(double relativeWidth);
	}
}
