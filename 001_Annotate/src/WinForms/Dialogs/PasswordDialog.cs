using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// Asks for the password of a protected layer; the characters typed are hidden.
	/// </summary>
	public class PasswordDialog : AnnotateDialog
	{
		readonly TextBox textPassword;

		public PasswordDialog(string message)
		{
			Text = Properties.Resources.ApplicationTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(320, 110);
			// The message sits on one fixed 20-pixel line; longer text is clipped.
			var label = new Label { Text = message, Location = new Point(12, 12), Size = new Size(296, 20) };
			textPassword = new TextBox { UseSystemPasswordChar = true, Location = new Point(12, 38), Size = new Size(296, 20) };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 74), ForeColor = Color.Black, BackColor = Color.LightGray };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(234, 74), ForeColor = Color.Black, BackColor = Color.LightGray };
			Controls.AddRange(new Control[] { label, textPassword, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public string Password
		{
			// Returned whatever way the dialog closed; empty when nothing was typed.
			get { return textPassword.Text; }
		}
	}
}
