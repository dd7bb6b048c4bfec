using System.Windows.Forms;
using TagCloud;

namespace Annotate.WinForms.Dialogs.Keywords
{
	/// <summary>
	/// Tool window holding the keyword cloud of the index.
	/// </summary>
	public class TagCloudForm : Form
	{
		private TagCloudControl cloud;

		public TagCloudForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Exposes the hosted cloud; the form adds no behaviour of its own.
		/// </summary>
		public TagCloudControl Cloud
		{
			get { return cloud; }
		}

		private void InitializeComponent()
		{
			this.cloud = new TagCloud.TagCloudControl();
			this.SuspendLayout();
			// 
			// cloud
			// 
			this.cloud.Dock = DockStyle.Fill;
			this.cloud.Name = "cloud";
			// 
			// TagCloudForm
			// 
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Controls.Add(this.cloud);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "TagCloudForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Keywords";
			this.ResumeLayout(false);
		}
	}
}
