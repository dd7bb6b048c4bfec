using System.Drawing;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// Something that draws itself onto a picture.
	/// </summary>
	public interface IDraw
	{
		void DoDrawSelf(Graphics g);
	}
}
