using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Deployment;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// The start screen: the version and its features, links to help, tutorials, the discussion
	/// and the community site, and the choice to show it at the next start.
	/// </summary>
	public class SplashScreen : AnnotateDialog, ISplashScreen
	{
		private readonly Label labelVersion = new Label();
		private readonly CheckBox checkBoxShow = new CheckBox();

		public event EventHandler Help;
		public event EventHandler Discuss;
		public event EventHandler GoToGarnolio;
		public event EventHandler Tutorials;

		public SplashScreen()
		{
			Text = Properties.Resources.ApplicationTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ClientSize = new Size(420, 260);
			labelVersion.Location = new Point(16, 16);
			labelVersion.Size = new Size(388, 110);
			Controls.Add(labelVersion);
			// Handlers are fetched at click time, so subscribers added after construction still
			// fire.
			AddLink("User's guide", 130, () => Help);
			AddLink("Tutorials", 152, () => Tutorials);
			AddLink("Discussion", 174, () => Discuss);
			AddLink("Community site", 196, () => GoToGarnolio);
			checkBoxShow.Text = "Show at start";
			// Checked by default; callers read ShowSplashAtStartup after the dialog closes.
			checkBoxShow.Checked = true;
			checkBoxShow.Location = new Point(16, 226);
			checkBoxShow.AutoSize = true;
			Controls.Add(checkBoxShow);
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(328, 222), ForeColor = Color.Black, BackColor = Color.LightGray };
			Controls.Add(ok);
			AcceptButton = ok;
			// Enter and Escape both close with OK.
			CancelButton = ok;
		}

		private void AddLink(string text, int y, Func<EventHandler> handler)
		{
			var link = new LinkLabel { Text = text, Location = new Point(16, y), AutoSize = true, LinkColor = Color.LightSkyBlue };
			link.LinkClicked += (sender, e) =>
			{
				EventHandler h = handler();
				if (h != null) h(this, EventArgs.Empty);
			};
			Controls.Add(link);
		}

		public ApplicationVersion LatestVersion
		{
			set
			{
				// The version comes from the assembly; with no value or no features only that line
				// is shown.
				string text = Application.ProductName + " " + Application.ProductVersion;
				if (value != null && value.Features != null)
					foreach (var feature in value.Features)
						text += Environment.NewLine + "- " + feature.Description;
				labelVersion.Text = text;
			}
		}

		public Form Form
		{
			get { return this; }
		}

		public bool ShowSplashAtStartup
		{
			get { return checkBoxShow.Checked; }
		}
	}
}
