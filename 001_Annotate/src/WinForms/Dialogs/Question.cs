using System;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// A yes/no question. True when the user answers yes.
	/// </summary>
	public static class Question
	{
		public static bool Show(string question)
		{
			// This overload uses a plain message box, without shader or parent.
			return MessageBox.Show(question, Properties.Resources.ApplicationTitle, MessageBoxButtons.YesNo,
			                       MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public static bool Show(string question, Shader shader, IWin32Window parent)
		{
			return Show(question, shader, parent, false, null);
		}

		/// <summary>
		/// With showRemember, a "Do not ask again" box is offered; when it is ticked, remember is
		/// handed the answer.
		/// </summary>
		public static bool Show(string question, Shader shader, IWin32Window parent, bool showRemember, Action<bool> remember)
		{
			// The check box is read before the using block disposes the dialog.
			using (var dialog = new AnnotateDialog())
			{
				dialog.Text = Properties.Resources.ApplicationTitle;
				dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
				dialog.ClientSize = new Size(420, 150);
				var label = new Label { Text = question, Location = new Point(12, 12), Size = new Size(396, 80) };
				var check = new CheckBox { Text = "Do not ask again", Location = new Point(12, 110), AutoSize = true, Visible = showRemember };
				var yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, Location = new Point(252, 112), ForeColor = Color.Black, BackColor = Color.LightGray };
				var no = new Button { Text = "No", DialogResult = DialogResult.No, Location = new Point(334, 112), ForeColor = Color.Black, BackColor = Color.LightGray };
				dialog.Controls.AddRange(new Control[] { label, check, yes, no });
				dialog.AcceptButton = yes;
				// Anything but Yes, including Escape or closing the window, answers false.
				dialog.CancelButton = no;
				bool answer = shader.ShowDialog(dialog, parent) == DialogResult.Yes;
				// Called only when the box is shown, ticked and a callback given; either answer is
				// remembered.
				if (showRemember && remember != null && check.Checked)
					remember(answer);
				return answer;
			}
		}
	}
}
