/*
 * A form section of three text boxes: GetCredentials builds a Credentials object from them, and
 * SetCredentials fills them from one. The stored password is kept aside with the login it belonged
 * to. It is copied into the result only while the login box still holds that exact login, so
 * editing the login drops it. The two link handlers pass the current field values to the page
 * workflow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Domain;

namespace Annotate.WinForms.Controls.Preferences
{
	/// <summary>
	/// Shows and edits the user's name, e-mail and community login, with links to the community's
	/// register and profile pages. The stored gallery password is not shown; it is handed back
	/// unchanged while the login stays the same.
	/// </summary>
	public class CredentialsControl : UserControl
	{
		private string password;
		private string passwordLogin;

		/// <summary>
		/// Marks the fields with an asterisk, as the first-start dialog does.
		/// </summary>
		public bool ShowAsterisk
		{
			get { return labelAsteriskName.Visible; }
			set
			{
				labelAsteriskName.Visible = value;
				labelAsteriskEmail.Visible = value;
				labelAsteriskLogin.Visible = value;
			}
		}

		public CredentialsControl()
		{
			InitializeComponent();
		}

		public Credentials GetCredentials()
		{
			var credentials = new Credentials(textBoxLogin.Text, textBoxName.Text, textBoxEmail.Text);
			// For example, after loading login "ann" with a password, typing "bob" yields no
			// password, and typing "ann" again restores it.
			if (textBoxLogin.Text == passwordLogin)
				credentials.GarnolioPassword = password;
			return credentials;
		}

		/// <summary>
		/// Null clears the fields.
		/// </summary>
		public void SetCredentials(Credentials credentials)
		{
			credentials = credentials ?? new Credentials();
			textBoxLogin.Text = credentials.GarnolioLogin;
			textBoxName.Text = credentials.RealName;
			textBoxEmail.Text = credentials.Email;
			password = credentials.GarnolioPassword;
			// The ?? "" lets an empty login box match a null stored login, so the password is
			// still handed back when both are empty.
			passwordLogin = credentials.GarnolioLogin ?? "";
		}

		private void linkLabelRegister_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			GarnolioPageWorkflow.GoToRegisterPage(GetCredentials());
		}

		private void linkLabelProfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			GarnolioPageWorkflow.GoToUserProfile(GetCredentials());
		}

		#region Designer

		private void InitializeComponent()
		{
			labelName = new Label();
			labelEmail = new Label();
			labelLogin = new Label();
			textBoxName = new TextBox();
			textBoxEmail = new TextBox();
			textBoxLogin = new TextBox();
			labelAsteriskName = new Label();
			labelAsteriskEmail = new Label();
			labelAsteriskLogin = new Label();
			linkLabelRegister = new LinkLabel();
			linkLabelProfile = new LinkLabel();
			SuspendLayout();
			// 
			// labels and text boxes
			// 
			labelName.Location = new Point(0, 3);
			labelName.Size = new Size(115, 20);
			labelName.Text = "Your name";
			textBoxName.Location = new Point(120, 0);
			textBoxName.Size = new Size(220, 20);
			textBoxName.TabIndex = 0;
			textBoxName.Name = "textBoxName";
			labelEmail.Location = new Point(0, 31);
			labelEmail.Size = new Size(115, 20);
			labelEmail.Text = "E-mail";
			textBoxEmail.Location = new Point(120, 28);
			textBoxEmail.Size = new Size(220, 20);
			textBoxEmail.TabIndex = 1;
			textBoxEmail.Name = "textBoxEmail";
			labelLogin.Location = new Point(0, 59);
			labelLogin.Size = new Size(115, 20);
			labelLogin.Text = "Community login";
			textBoxLogin.Location = new Point(120, 56);
			textBoxLogin.Size = new Size(220, 20);
			textBoxLogin.TabIndex = 2;
			textBoxLogin.Name = "textBoxLogin";
			labelAsteriskName.Location = new Point(344, 3);
			labelAsteriskEmail.Location = new Point(344, 31);
			labelAsteriskLogin.Location = new Point(344, 59);
			foreach (var asterisk in new[] { labelAsteriskName, labelAsteriskEmail, labelAsteriskLogin })
			{
				asterisk.AutoSize = true;
				asterisk.Text = "*";
			}
			// 
			// links to the community pages
			// 
			linkLabelRegister.Location = new Point(120, 86);
			linkLabelRegister.AutoSize = true;
			linkLabelRegister.Text = "Register";
			linkLabelRegister.TabIndex = 3;
			linkLabelRegister.Name = "linkLabelRegister";
			linkLabelRegister.LinkColor = Color.LightSkyBlue;
			linkLabelRegister.LinkClicked += linkLabelRegister_LinkClicked;
			linkLabelProfile.Location = new Point(200, 86);
			linkLabelProfile.AutoSize = true;
			linkLabelProfile.Text = "My profile";
			linkLabelProfile.TabIndex = 4;
			linkLabelProfile.Name = "linkLabelProfile";
			linkLabelProfile.LinkColor = Color.LightSkyBlue;
			linkLabelProfile.LinkClicked += linkLabelProfile_LinkClicked;
			// 
			// CredentialsControl
			// 
			Controls.AddRange(new Control[]
				{
					labelName, textBoxName, labelAsteriskName, labelEmail, textBoxEmail, labelAsteriskEmail,
					labelLogin, textBoxLogin, labelAsteriskLogin, linkLabelRegister, linkLabelProfile
				});
			Name = "CredentialsControl";
			Size = new Size(420, 110);
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private Label labelName;
		private Label labelEmail;
		private Label labelLogin;
		private TextBox textBoxName;
		private TextBox textBoxEmail;
		private TextBox textBoxLogin;
		private Label labelAsteriskName;
		private Label labelAsteriskEmail;
		private Label labelAsteriskLogin;
		private LinkLabel linkLabelRegister;
		private LinkLabel linkLabelProfile;
	}
}
