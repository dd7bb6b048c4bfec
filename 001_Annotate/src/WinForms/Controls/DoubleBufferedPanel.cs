/*
 * A Panel that paints through a back buffer, which is turned on at construction.
 */
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
	public class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
			DoubleBuffered = true;
		}
	}
}
