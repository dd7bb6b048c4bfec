using Annotate.Core;

namespace Annotate.WinForms.Drawing.Layouting
{
	/// <summary>
	/// A layout element that can move itself to its default place on the picture.
	/// </summary>
	public interface IDefaultLocation
	{
		void AlignDefaultLocation(IAnnotationCoordinateTransform transform);
	}
}
