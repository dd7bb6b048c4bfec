#region References

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Exif;

#endregion

namespace Annotate.WinForms.Controls
{
	public class ExifView : UserControl
	{
		[Category("Fonts")]
		[Browsable(true)]
		public Font MetadataFont
		{
			// The getter reads only labelMetadata, while the setter applies the same font to all
			// five text labels; the camera and lens labels are excluded.
			get { return labelMetadata.Font; }
			set
			{
				labelMetadata.Font = value;
				labelCopyright.Font = value;
				labelKeywords.Font = value;
				labelCredit.Font = value;
				labelTitle.Font = value;
			}
		}

		[Category("Fonts")]
		[Browsable(true)]
		public Font CameraFont
		{
			get { return labelCamera.Font; }
			set { labelCamera.Font = value; }
		}

		[Browsable(true)]
		[Category("Fonts")]
		public Font LensFont
		{
			get { return labelLens.Font; }
			set { labelLens.Font = value; }
		}

		public ExifView()
		{
			InitializeComponent();
		}

		public void ShowMetadata(ExifMetadata m)
		{
			// A null object means there is nothing to show, so every label is emptied rather than
			// left with the previous picture's data.
			if (m == null)
			{
				Clear();
				return;
			}
			labelCamera.Text = m.CameraModel;
			labelMetadata.Text = m.ShortExifText;

			string copyright = m.CopyrightOrComment;
			string keywords = m.Keywords;

			ShowLens(m.Lens);
			ShowKeywords(keywords);
			ShowCopyright(copyright);
			ShowCredit(m.Credit);
			ShowTitle(m.Title);
		}

		private void ShowLens(string lens)
		{
			// A hidden label takes no space in the top-down flow panel, so an absent lens leaves
			// no blank line in the stack.
			if (string.IsNullOrEmpty(lens))
			{
				labelLens.Visible = false;
				labelLens.Text = "";
				return;
			}
			labelLens.Visible = true;
			labelLens.Text = string.Concat("Lens: ", lens);
		}

		private void ShowTitle(string title)
		{
			if (string.IsNullOrEmpty(title))
			{
				labelTitle.Visible = false;
				labelTitle.Text = "";
				return;
			}
			labelTitle.Visible = true;
			labelTitle.Text = title;
		}

		private void ShowCredit(string credit)
		{
			if (string.IsNullOrEmpty(credit))
			{
				labelCredit.Visible = false;
				labelCredit.Text = "";
				return;
			}
			labelCredit.Visible = true;
			labelCredit.Text = string.Concat("Credit: ", credit);
		}

		private void ShowCopyright(string copyright)
		{
			if (string.IsNullOrEmpty(copyright))
			{
				labelCopyright.Visible = false;
				labelCopyright.Text = "";
				return;
			}
			labelCopyright.Visible = true;
			labelCopyright.Text = copyright;
		}

		private void ShowKeywords(string keywords)
		{
			if (string.IsNullOrEmpty(keywords))
			{
				labelKeywords.Visible = false;
				labelKeywords.Text = "";
				return;
			}
			labelKeywords.Visible = true;
			labelKeywords.Text = string.Concat("Keywords: ", keywords);
		}

		public void Clear()
		{
			labelMetadata.Text = "";
			labelCamera.Text = "";
			labelCopyright.Text = "";
			labelKeywords.Text = "";
			labelTitle.Text = "";
			labelCredit.Text = "";
			labelLens.Text = "";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelMetadata = new System.Windows.Forms.Label();
			this.labelCamera = new System.Windows.Forms.Label();
			this.labelCopyright = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelCredit = new System.Windows.Forms.Label();
			this.labelKeywords = new System.Windows.Forms.Label();
			this.labelLens = new System.Windows.Forms.Label();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelMetadata
			// 
			this.labelMetadata.AutoSize = true;
			this.labelMetadata.Location = new System.Drawing.Point(2, 39);
			this.labelMetadata.Margin = new System.Windows.Forms.Padding(2);
			this.labelMetadata.Name = "labelMetadata";
			this.labelMetadata.Size = new System.Drawing.Size(49, 13);
			this.labelMetadata.TabIndex = 1;
			this.labelMetadata.Text = "[exif info]";
			// 
			// labelCamera
			// 
			this.labelCamera.AutoSize = true;
			this.labelCamera.Location = new System.Drawing.Point(2, 2);
			this.labelCamera.Margin = new System.Windows.Forms.Padding(2);
			this.labelCamera.Name = "labelCamera";
			this.labelCamera.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.labelCamera.Size = new System.Drawing.Size(48, 16);
			this.labelCamera.TabIndex = 2;
			this.labelCamera.Text = "[camera]";
			// 
			// labelCopyright
			// 
			this.labelCopyright.AutoSize = true;
			this.labelCopyright.Location = new System.Drawing.Point(2, 56);
			this.labelCopyright.Margin = new System.Windows.Forms.Padding(2);
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.Size = new System.Drawing.Size(56, 13);
			this.labelCopyright.TabIndex = 3;
			this.labelCopyright.Text = "[copyright]";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoSize = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this.labelCamera);
			this.flowLayoutPanel1.Controls.Add(this.labelLens);
			this.flowLayoutPanel1.Controls.Add(this.labelMetadata);
			this.flowLayoutPanel1.Controls.Add(this.labelCopyright);
			this.flowLayoutPanel1.Controls.Add(this.labelTitle);
			this.flowLayoutPanel1.Controls.Add(this.labelCredit);
			this.flowLayoutPanel1.Controls.Add(this.labelKeywords);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(62, 122);
			this.flowLayoutPanel1.TabIndex = 4;
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Location = new System.Drawing.Point(2, 73);
			this.labelTitle.Margin = new System.Windows.Forms.Padding(2);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(33, 13);
			this.labelTitle.TabIndex = 6;
			this.labelTitle.Text = "[Title]";
			// 
			// labelCredit
			// 
			this.labelCredit.AutoSize = true;
			this.labelCredit.Location = new System.Drawing.Point(2, 90);
			this.labelCredit.Margin = new System.Windows.Forms.Padding(2);
			this.labelCredit.Name = "labelCredit";
			this.labelCredit.Size = new System.Drawing.Size(39, 13);
			this.labelCredit.TabIndex = 5;
			this.labelCredit.Text = "[credit]";
			// 
			// labelKeywords
			// 
			this.labelKeywords.AutoSize = true;
			this.labelKeywords.Location = new System.Drawing.Point(2, 107);
			this.labelKeywords.Margin = new System.Windows.Forms.Padding(2);
			this.labelKeywords.Name = "labelKeywords";
			this.labelKeywords.Size = new System.Drawing.Size(58, 13);
			this.labelKeywords.TabIndex = 4;
			this.labelKeywords.Text = "[keywords]";
			// 
			// labelLens
			// 
			this.labelLens.AutoSize = true;
			this.labelLens.Location = new System.Drawing.Point(2, 22);
			this.labelLens.Margin = new System.Windows.Forms.Padding(2);
			this.labelLens.Name = "labelLens";
			this.labelLens.Size = new System.Drawing.Size(32, 13);
			this.labelLens.TabIndex = 7;
			this.labelLens.Text = "[lens]";
			// 
			// ExifView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "ExifView";
			this.Size = new System.Drawing.Size(62, 122);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private IContainer components;
		private Label labelMetadata;
		private Label labelCamera;
		private Label labelCopyright;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label labelKeywords;
		private Label labelCredit;
		private Label labelTitle;
		private Label labelLens;
	}
}
