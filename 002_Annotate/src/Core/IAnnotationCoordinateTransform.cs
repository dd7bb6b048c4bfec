namespace Annotate.Core
{
	/// <summary>
	/// A transform that maps relative coordinates to pixels and back.
	/// </summary>
	public interface IAnnotationCoordinateTransform : IAnnotationTransform, ICoordinateTransform
	{
	}
}
