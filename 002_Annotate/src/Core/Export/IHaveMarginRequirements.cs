/*
 * Lets an item report how much margin it needs on each of its four sides under a given coordinate
 * transform, and whether it sits inside a margin.
 */
namespace Annotate.Core.Export
{
	public interface IHaveMarginRequirements
	{
		double GetRequiredTopMargin(IAnnotationCoordinateTransform transform);
		double GetRequiredBottomMargin(IAnnotationCoordinateTransform transform);
		double GetRequiredRightMargin(IAnnotationCoordinateTransform transform);
		double GetRequiredLeftMargin(IAnnotationCoordinateTransform transform);

		bool GetIsInMargin(IAnnotationCoordinateTransform transform);
	}
}
