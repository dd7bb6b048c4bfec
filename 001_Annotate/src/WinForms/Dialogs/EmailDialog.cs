using System;
using System.Windows.Forms;
using Annotate.WinForms.Email;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// Asks for sender, recipient, subject and text, and raises Send. The window closes when the
	/// send is completed; a send that cannot start shows its reason and lets the user correct it.
	/// </summary>
	public partial class EmailDialog : AnnotateDialog, IEmailDialog
	{
		public event EventHandler Send;

		public EmailDialog()
		{
			InitializeComponent();
		}

		public EmailOptions Options
		{
			get { return new EmailOptions(textBoxFrom.Text, textBoxTo.Text, textBoxSubject.Text, textBoxBody.Text); }
		}

		public void SetEmailBody(string body)
		{
			textBoxBody.Text = body;
		}

		/// <summary>
		/// The continuation of a send may come after the user has closed the window.
		/// </summary>
		public void IndicateCompleted()
		{
			if (IsDisposed)
			{
				return;
			}
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(IndicateCompleted));
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void EmailDialog_Load(object sender, EventArgs e)
		{
			// The window's title is the subject the user starts from.
			textBoxSubject.Text = Text;
		}

		private void leftPaneButtonSend_Click(object sender, EventArgs e)
		{
			leftPaneButtonSend.Enabled = false;
			labelStatus.Text = labelStatus.Tag as string;
			try
			{
				if (Send != null)
				{
					Send(this, EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				labelStatus.Text = ex.Message;
				leftPaneButtonSend.Enabled = true;
			}
		}

		private void leftPaneButtonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
