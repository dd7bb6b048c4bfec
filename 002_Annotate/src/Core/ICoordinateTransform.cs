/*
 * Converts pixel coordinates and lengths to relative values, and InputProcessor.Transform holds
 * one.
 */
namespace Annotate.Core {
	public interface ICoordinateTransform {
		double ToRelativeXCoordinate(int coordinate);
		double ToRelativeYCoordinate(int coordinate);
		double ToRelativeHeight(int height);
		double ToRelativeWidth(int width);
	}
}
