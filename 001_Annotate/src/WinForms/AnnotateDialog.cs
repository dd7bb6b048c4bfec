using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms
{
	/// <summary>
	/// Base of the program's dialogs: the dark look of the main window, centred on its owner and
	/// kept out of the task bar. Shown through Shader.ShowDialog.
	/// </summary>
	public class AnnotateDialog : Form
	{
		public AnnotateDialog()
		{
			BackColor = Color.Black;
			ForeColor = Color.White;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
		}
	}
}
