using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The title bar of a pane.
	/// </summary>
	public class PaneHeader : System.Windows.Forms.Label
	{
		public PaneHeader()
		{
			BackColor = Color.FromArgb(40, 40, 40);
			ForeColor = Color.Silver;
			TextAlign = ContentAlignment.MiddleLeft;
			Height = 20;
		}
	}
}
