using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;

namespace Annotate.WinForms.Drawing.Layouting
{
	/// <summary>
	/// A shape that leader lines can connect to.
	/// </summary>
	public interface IConnectable
	{
		List<Point> GetConnectionPoints(IAnnotationCoordinateTransform transform);
	}
}
