using System.Drawing;

namespace Annotate.WinForms.Drawing.Layouting
{
	public interface IViewTransform
	{
		Size ViewPortSize { get; }
	}
}
