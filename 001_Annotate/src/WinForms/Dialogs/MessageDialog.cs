using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// The plain layout of the program's short notices: a message, and OK with or without Cancel.
	/// </summary>
	public class MessageDialog : AnnotateDialog
	{
		protected readonly Label labelMessage;
		protected readonly FlowLayoutPanel panelButtons;

		public MessageDialog(bool withCancel)
		{
			Text = Properties.Resources.ApplicationTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(420, 150);
			labelMessage = new Label { Dock = DockStyle.Fill, Padding = new Padding(12) };
			panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			if (withCancel)
				panelButtons.Controls.Add(CreateButton("Cancel", DialogResult.Cancel));
			var ok = CreateButton("OK", DialogResult.OK);
			panelButtons.Controls.Add(ok);
			Controls.Add(labelMessage);
			Controls.Add(panelButtons);
			AcceptButton = ok;
			CancelButton = withCancel ? (IButtonControl)panelButtons.Controls[0] : ok;
		}

		private static Button CreateButton(string text, DialogResult result)
		{
			return new Button { Text = text, DialogResult = result, FlatStyle = FlatStyle.Flat };
		}
	}

	/// <summary>
	/// The picture's metadata comes from a newer version of the program; OK goes on regardless.
	/// </summary>
	public class UnsupportedVersionDialog : MessageDialog
	{
		public UnsupportedVersionDialog() : base(true)
		{
			labelMessage.Text = "The annotations of this picture were written by a newer version of the program. " +
				"Parts of them may be lost when it is saved here. Open it anyway?";
		}
	}

	/// <summary>
	/// No installed codec decodes the camera's RAW files of this extension.
	/// </summary>
	public class CodecNotFoundDialog : MessageDialog
	{
		public CodecNotFoundDialog() : base(false)
		{
		}

		public string Extension
		{
			set { labelMessage.Text = string.Format("No codec for {0} files is installed, so this picture cannot be opened. " +
				"Install the camera maker's RAW codec and try again.", value); }
		}
	}

	/// <summary>
	/// Offers the update to the community edition; AskAgain says whether to offer it next time.
	/// </summary>
	public class CommunityEditionUpdate : MessageDialog
	{
		private readonly CheckBox checkBoxDontAsk;

		public CommunityEditionUpdate() : base(true)
		{
			labelMessage.Text = "A free community edition of the program is available. Update to it now?";
			checkBoxDontAsk = new CheckBox { Text = "Don't ask again", AutoSize = true };
			panelButtons.Controls.Add(checkBoxDontAsk);
		}

		public bool AskAgain
		{
			get { return !checkBoxDontAsk.Checked; }
		}
	}

	/// <summary>
	/// Tells how to install the program by hand, with the link to its installer.
	/// </summary>
	public class LastReinstallMessage : MessageDialog
	{
		private readonly LinkLabel linkInstall;

		public LastReinstallMessage() : base(false)
		{
			linkInstall = new LinkLabel { Dock = DockStyle.Bottom, Height = 24, Padding = new Padding(12, 0, 12, 0), LinkColor = Color.LightSkyBlue };
			linkInstall.LinkClicked += (sender, e) => ApplicationWorkflow.OpenUrl(linkInstall.Text);
			Controls.Add(linkInstall);
			linkInstall.BringToFront();
			labelMessage.BringToFront();
		}

		public ReinstallInstructions ReinstallInstructions
		{
			set
			{
				labelMessage.Text = value.Message;
				linkInstall.Text = value.ManualInstallLink;
			}
		}
	}
}
