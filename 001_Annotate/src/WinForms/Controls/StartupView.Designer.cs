using System;

namespace Annotate.WinForms.Controls
{
	partial class StartupView : System.Windows.Forms.UserControl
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Annotate.WinForms.Controls.StartupView));
			this.labelDragHereMessage = new System.Windows.Forms.Label();
			this.labelWelcome = new System.Windows.Forms.Label();
			this.buttonUpload = new Annotate.WinForms.Controls.LeftPaneButton();
			this.buttonBrowse = new Annotate.WinForms.Controls.LeftPaneButton();
			this.buttonScreenshot = new Annotate.WinForms.Controls.LeftPaneButton();
			this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// labelDragHereMessage
			// 
			resources.ApplyResources(this.labelDragHereMessage, "labelDragHereMessage");
			this.labelDragHereMessage.ForeColor = System.Drawing.Color.Silver;
			this.labelDragHereMessage.Name = "labelDragHereMessage";
			// 
			// labelWelcome
			// 
			resources.ApplyResources(this.labelWelcome, "labelWelcome");
			this.labelWelcome.ForeColor = System.Drawing.Color.Black;
			this.labelWelcome.Name = "labelWelcome";
			// 
			// buttonUpload
			// 
			resources.ApplyResources(this.buttonUpload, "buttonUpload");
			this.buttonUpload.BackColor = System.Drawing.Color.DarkGray;
			this.buttonUpload.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonUpload.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonUpload.ForeColor = System.Drawing.Color.LightGray;
			this.buttonUpload.Name = "buttonUpload";
			this.toolTipHint.SetToolTip(this.buttonUpload, resources.GetString("buttonUpload.ToolTip"));
			this.buttonUpload.UseVisualStyleBackColor = true;
			this.buttonUpload.Click += new System.EventHandler(this.buttonUpload_Click);
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.BackColor = System.Drawing.Color.DarkGray;
			this.buttonBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonBrowse.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonBrowse.ForeColor = System.Drawing.Color.LightGray;
			this.buttonBrowse.Name = "buttonBrowse";
			this.toolTipHint.SetToolTip(this.buttonBrowse, resources.GetString("buttonBrowse.ToolTip"));
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// buttonScreenshot
			// 
			resources.ApplyResources(this.buttonScreenshot, "buttonScreenshot");
			this.buttonScreenshot.BackColor = System.Drawing.Color.DarkGray;
			this.buttonScreenshot.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonScreenshot.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonScreenshot.ForeColor = System.Drawing.Color.LightGray;
			this.buttonScreenshot.Name = "buttonScreenshot";
			this.toolTipHint.SetToolTip(this.buttonScreenshot, resources.GetString("buttonScreenshot.ToolTip"));
			this.buttonScreenshot.UseVisualStyleBackColor = true;
			this.buttonScreenshot.Click += new System.EventHandler(this.buttonScreenshot_Click);
			// 
			// StartupView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.labelWelcome);
			this.Controls.Add(this.buttonUpload);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.buttonScreenshot);
			this.Controls.Add(this.labelDragHereMessage);
			this.Name = "StartupView";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label labelDragHereMessage;
		private LeftPaneButton buttonScreenshot;
		private LeftPaneButton buttonBrowse;
		private LeftPaneButton buttonUpload;
		private System.Windows.Forms.Label labelWelcome;
		private System.Windows.Forms.ToolTip toolTipHint;
	}
}
