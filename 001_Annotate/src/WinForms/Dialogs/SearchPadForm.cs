using System.Drawing;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls.Search;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// The search pad (Ctrl+Space) in a window of its own; hits open in the batch. It closes when
	/// the pad asks to.
	/// </summary>
	public class SearchPadForm : Form
	{
		private readonly SearchPad searchPad;

		public SearchPadForm()
		{
			Text = Properties.Resources.Search;
			ClientSize = new Size(480, 560);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			BackColor = Color.Black;
			ForeColor = Color.White;
			searchPad = new SearchPad { Dock = DockStyle.Fill };
			searchPad.Close += (sender, e) => Close();
			Controls.Add(searchPad);
		}

		public IPictureFactory PictureFactory { get; set; }

		public BatchController BatchController
		{
			get { return searchPad.BatchController; }
			set { searchPad.BatchController = value; }
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			searchPad.Initialize(new Shader(this), Owner, PictureFactory);
		}
	}
}
