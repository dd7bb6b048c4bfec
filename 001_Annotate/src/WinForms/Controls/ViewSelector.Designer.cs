namespace Annotate.WinForms.Controls
{
	partial class ViewSelector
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewSelector));
			this.panel2 = new System.Windows.Forms.Panel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonThumbnails = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonPane = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDetails = new System.Windows.Forms.ToolStripButton();
			this.panel2.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = null;
			this.panel2.AccessibleName = null;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackgroundImage = null;
			this.panel2.Controls.Add(this.toolStrip1);
			this.panel2.Font = null;
			this.panel2.Name = "panel2";
			// 
			// toolStrip1
			// 
			this.toolStrip1.AccessibleDescription = null;
			this.toolStrip1.AccessibleName = null;
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.BackgroundImage = null;
			this.toolStrip1.Font = null;
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonThumbnails,
            this.toolStripButtonPane,
            this.toolStripButtonDetails});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripButtonThumbnails
			// 
			this.toolStripButtonThumbnails.AccessibleDescription = null;
			this.toolStripButtonThumbnails.AccessibleName = null;
			resources.ApplyResources(this.toolStripButtonThumbnails, "toolStripButtonThumbnails");
			this.toolStripButtonThumbnails.BackgroundImage = null;
			this.toolStripButtonThumbnails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;                     
			this.toolStripButtonThumbnails.Name = "toolStripButtonThumbnails";
			this.toolStripButtonThumbnails.Click += new System.EventHandler(this.toolStripButtonThumbnails_Click);
			// 
			// toolStripButtonPane
			// 
			this.toolStripButtonPane.AccessibleDescription = null;
			this.toolStripButtonPane.AccessibleName = null;
			resources.ApplyResources(this.toolStripButtonPane, "toolStripButtonPane");
			this.toolStripButtonPane.BackgroundImage = null;
			this.toolStripButtonPane.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonPane.Name = "toolStripButtonPane";
			this.toolStripButtonPane.Click += new System.EventHandler(this.toolStripButtonPane_Click);
			// 
			// toolStripButtonDetails
			// 
			this.toolStripButtonDetails.AccessibleDescription = null;
			this.toolStripButtonDetails.AccessibleName = null;
			resources.ApplyResources(this.toolStripButtonDetails, "toolStripButtonDetails");
			this.toolStripButtonDetails.BackgroundImage = null;
			this.toolStripButtonDetails.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonDetails.Name = "toolStripButtonDetails";
			this.toolStripButtonDetails.Click += new System.EventHandler(this.toolStripButtonDetails_Click);
			// 
			// ViewSelector
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.panel2);
			this.Font = null;
			this.Name = "ViewSelector";
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonThumbnails;
		private System.Windows.Forms.ToolStripButton toolStripButtonPane;
		private System.Windows.Forms.ToolStripButton toolStripButtonDetails;
	}
}
