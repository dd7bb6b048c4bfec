using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The help page: links to the user's guide, the tutorials and the discussion site. Start
	/// readies it each time it is shown.
	/// </summary>
	public class HelpPanel : UserControl
	{
		private readonly FlowLayoutPanel links;

		public HelpPanel()
		{
			links = new FlowLayoutPanel
			{
				Dock = DockStyle.Fill,
				FlowDirection = FlowDirection.TopDown,
				WrapContents = false,
				Padding = new Padding(20)
			};
			links.Controls.Add(new Label { Text = Resources.HelpMode, AutoSize = true, Font = new Font(Font.FontFamily, 14f), Margin = new Padding(0, 0, 0, 12) });
			AddLink("User's guide", ApplicationWorkflow.OpenUsersGuide);
			AddLink("Tutorials", ApplicationWorkflow.GoToTutorialsSite);
			AddLink("Discussion", ApplicationWorkflow.GoToDiscussionSite);
			Controls.Add(links);
		}

		private void AddLink(string text, MethodInvoker open)
		{
			var link = new LinkLabel
			{
				Text = text,
				AutoSize = true,
				LinkColor = Color.LightSkyBlue,
				ActiveLinkColor = Color.White,
				Margin = new Padding(0, 4, 0, 4)
			};
			link.LinkClicked += (sender, e) => open();
			links.Controls.Add(link);
		}

		/// <summary>
		/// Puts the focus on the first link, so Enter opens the user's guide.
		/// </summary>
		public void Start()
		{
			if (links.Controls.Count > 1)
				links.Controls[1].Select();
		}
	}
}
