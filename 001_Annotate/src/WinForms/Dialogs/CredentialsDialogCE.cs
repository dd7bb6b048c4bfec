/*
 * Wraps a credentials control, with asterisks shown, under an explanatory header; OK and Cancel
 * close the form with their result. Credentials reads the fields fresh from the control on each
 * access.
 */
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Controls.Preferences;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// Asks at the first start who the user is: the name signs the annotations, the community
	/// login is used by the uploader. OK hands the entered credentials to the caller.
	/// </summary>
	public class CredentialsDialogCE : AnnotateDialog
	{
		public Credentials Credentials
		{
			get { return credentialsControl1.GetCredentials(); }
		}

		public CredentialsDialogCE()
		{
			InitializeComponent();
		}

		#region Designer

		private void InitializeComponent()
		{
			labelHeader = new Label();
			credentialsControl1 = new CredentialsControl();
			buttonOK = new LeftPaneButton();
			buttonCancel = new LeftPaneButton();
			SuspendLayout();
			// 
			// labelHeader
			// 
			labelHeader.Location = new Point(12, 12);
			labelHeader.Size = new Size(420, 40);
			labelHeader.Text = "Who are you? Your name signs the annotations you make; the community login is used to upload pictures.";
			// 
			// credentialsControl1
			// 
			credentialsControl1.Location = new Point(12, 60);
			credentialsControl1.Name = "credentialsControl1";
			credentialsControl1.ShowAsterisk = true;
			credentialsControl1.TabIndex = 0;
			// 
			// buttonOK
			// 
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(222, 180);
			buttonOK.Name = "buttonOK";
			buttonOK.TabIndex = 1;
			buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(330, 180);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Cancel";
			// 
			// CredentialsDialogCE
			// 
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(444, 228);
			Controls.AddRange(new Control[] { labelHeader, credentialsControl1, buttonOK, buttonCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "CredentialsDialogCE";
			Text = Properties.Resources.ApplicationTitle;
			ResumeLayout(false);
		}

		#endregion

		private Label labelHeader;
		private CredentialsControl credentialsControl1;
		private LeftPaneButton buttonOK;
		private LeftPaneButton buttonCancel;
	}
}
