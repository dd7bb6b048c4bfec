/*
 * A fixed-border dialog built in code: two radio buttons with Exit checked by default, a Remember
 * check box, and OK and Cancel buttons. The caller reads Value and Remember after the dialog
 * closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// Asks whether closing the main window ends the program or minimises it to the tray, and
	/// whether to remember the answer.
	/// </summary>
	public class CloseBehaviorDialog : AnnotateDialog
	{
		/// <summary>
		/// Only the minimise radio needs a field: the two radios share one container, so Value
		/// reads Close whenever this one is unchecked.
		/// </summary>
		readonly RadioButton radioMinimize;
		readonly CheckBox checkRemember;

		public CloseBehaviorDialog()
		{
			Text = Properties.Resources.ApplicationTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(360, 150);
			var label = new Label { Text = "What should closing the window do?", Location = new Point(12, 12), Size = new Size(336, 20) };
			var radioClose = new RadioButton { Text = "Exit the program", Location = new Point(12, 36), Size = new Size(336, 20), Checked = true };
			radioMinimize = new RadioButton { Text = "Minimise to the notification area", Location = new Point(12, 58), Size = new Size(336, 20) };
			checkRemember = new CheckBox { Text = "Remember my choice", Location = new Point(12, 84), Size = new Size(200, 20) };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 114), ForeColor = Color.Black, BackColor = Color.LightGray };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(274, 114), ForeColor = Color.Black, BackColor = Color.LightGray };
			Controls.AddRange(new Control[] { label, radioClose, radioMinimize, checkRemember, ok, cancel });
			// AcceptButton and CancelButton let Enter and Escape close the dialog, with each
			// button's DialogResult as the result.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public CloseBehavior Value
		{
			get { return radioMinimize.Checked ? CloseBehavior.Minimize : CloseBehavior.Close; }
		}

		public bool Remember
		{
			get { return checkRemember.Checked; }
		}
	}
}
