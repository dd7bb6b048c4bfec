using System;
using System.Drawing;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Controls.ViewMode
{
	partial class ViewModeControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewModeControl));
			this.imageListView1 = new ImageListView();
			labelNoImages = new System.Windows.Forms.Label();
			this.smartPictureBox1 = new Annotate.WinForms.Controls.SmartPictureBox();
			this.SuspendLayout();
			// 
			// imageListView1
			// 
			this.imageListView1.BackColor = System.Drawing.Color.Black;
			this.imageListView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.imageListView1.DefaultImage = ((System.Drawing.Image)(resources.GetObject("imageListView1.DefaultImage")));
			resources.ApplyResources(this.imageListView1, "imageListView1");
			this.imageListView1.ErrorImage = ((System.Drawing.Image)(resources.GetObject("imageListView1.ErrorImage")));
			this.imageListView1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.imageListView1.Name = "imageListView1";
			this.imageListView1.SelectionChanged += new System.EventHandler(this.imageListView1_SelectionChanged);
			this.imageListView1.ItemDoubleClick += new ItemDoubleClickEventHandler(imageListView1_ItemDoubleClick);
			// 
			// labelNoImages
			// 
			resources.ApplyResources(labelNoImages, "labelNoImages");

			labelNoImages.BackColor = System.Drawing.Color.Black;
			labelNoImages.ForeColor = System.Drawing.Color.White;
			labelNoImages.Name = "labelNoImages";
			// 
			// smartPictureBox1
			// 
			this.smartPictureBox1.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.smartPictureBox1, "smartPictureBox1");
			this.smartPictureBox1.Image = null;
			this.smartPictureBox1.Name = "smartPictureBox1";
			this.smartPictureBox1.Picture = null;
			this.smartPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.smartPictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.smartPictureBox1_Paint);
			this.smartPictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.smartPictureBox1_MouseMove);
			this.smartPictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.smartPictureBox1_MouseUp);
			this.smartPictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.smartPictureBox1_MouseDown);
			// 
			// ViewModeControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(labelNoImages);
			this.Controls.Add(this.smartPictureBox1);
			this.Controls.Add(this.imageListView1);
			this.Name = "ViewModeControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		
		#endregion

		private ImageListView imageListView1;
		private Annotate.WinForms.Controls.SmartPictureBox smartPictureBox1;
		private System.Windows.Forms.Label labelNoImages;
	}
}
