using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// A message the user acknowledges with OK.
	/// </summary>
	public static class Notification
	{
		public static void Show(string message, string title)
		{
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Shown in the program's own dialog over the shaded parent.
		/// </summary>
		public static void Show(string message, string title, Shader shader, IWin32Window parent)
		{
			using (var dialog = new AnnotateDialog())
			{
				dialog.Text = title;
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.ClientSize = new Size(420, 150);
				var label = new Label { Text = message, Location = new Point(12, 12), Size = new Size(396, 90) };
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(334, 112), ForeColor = Color.Black, BackColor = Color.LightGray };
				dialog.Controls.AddRange(new Control[] { label, ok });
				dialog.AcceptButton = ok;
				dialog.CancelButton = ok;
				shader.ShowDialog(dialog, parent);
			}
		}
	}
}
