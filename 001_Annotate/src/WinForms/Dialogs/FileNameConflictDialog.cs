/*
 * Dialog shown when a file name is already taken. It previews the conflicting image and names the
 * host in its message, and its three buttons each record an OverwriteAction before closing with
 * OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drop;

namespace Annotate.WinForms.Dialogs
{
	public class FileNameConflictDialog : AnnotateDialog
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelMessage;
		private LeftPaneButton leftPaneButtonOverwrite;
		private LeftPaneButton leftPaneButtonKeepBoth;
		private LeftPaneButton leftPaneButtonKeepOriginal;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label1;

		public OverwriteAction OverwriteAction { get; set; }

		/// <summary>
		/// The message label's designer text serves as a format string, with the host name as its
		/// first argument.
		/// </summary>
		public FileNameConflictDialog(string conflictingFilePath, string hostname)
		{
			InitializeComponent();
			
			// Image.FromFile keeps the file open until the image is disposed, which Dispose takes
			// care of.
			pictureBox1.Image = Image.FromFile(conflictingFilePath);
			labelMessage.Text = string.Format(labelMessage.Text, hostname);
		}

		/// <summary>
		/// Stores the choice before closing, so callers can read OverwriteAction once ShowDialog
		/// returns OK.
		/// </summary>
		private void Close(OverwriteAction action)
		{
			OverwriteAction = action;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void leftPaneButtonOverwrite_Click(object sender, EventArgs e)
		{
			Close(OverwriteAction.Overwrite);
		}

		private void leftPaneButtonKeepBoth_Click(object sender, EventArgs e)
		{
			Close(OverwriteAction.KeepBoth);
		}

		private void leftPaneButtonKeepOriginal_Click(object sender, EventArgs e)
		{
			Close(OverwriteAction.KeepAndOpenOriginal);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// Releases the image and the file it was loaded from. Done first, as Mono's PictureBox
			// lets go of its image when it is disposed.
			pictureBox1.Image.Dispose();
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(FileNameConflictDialog));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelMessage = new System.Windows.Forms.Label();
			this.leftPaneButtonOverwrite = new Annotate.WinForms.Controls.LeftPaneButton();
			this.leftPaneButtonKeepBoth = new Annotate.WinForms.Controls.LeftPaneButton();
			this.leftPaneButtonKeepOriginal = new Annotate.WinForms.Controls.LeftPaneButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			// 
			// leftPaneButtonOverwrite
			// 
			this.leftPaneButtonOverwrite.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.leftPaneButtonOverwrite, "leftPaneButtonOverwrite");
			this.leftPaneButtonOverwrite.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.leftPaneButtonOverwrite.ForeColor = System.Drawing.Color.LightGray;
			this.leftPaneButtonOverwrite.Name = "leftPaneButtonOverwrite";
			this.toolTip1.SetToolTip(this.leftPaneButtonOverwrite, resources.GetString("leftPaneButtonOverwrite.ToolTip"));
			this.leftPaneButtonOverwrite.UseVisualStyleBackColor = true;
			this.leftPaneButtonOverwrite.Click += new System.EventHandler(this.leftPaneButtonOverwrite_Click);
			// 
			// leftPaneButtonKeepBoth
			// 
			this.leftPaneButtonKeepBoth.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.leftPaneButtonKeepBoth, "leftPaneButtonKeepBoth");
			this.leftPaneButtonKeepBoth.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.leftPaneButtonKeepBoth.ForeColor = System.Drawing.Color.LightGray;
			this.leftPaneButtonKeepBoth.Name = "leftPaneButtonKeepBoth";
			this.toolTip1.SetToolTip(this.leftPaneButtonKeepBoth, resources.GetString("leftPaneButtonKeepBoth.ToolTip"));
			this.leftPaneButtonKeepBoth.UseVisualStyleBackColor = true;
			this.leftPaneButtonKeepBoth.Click += new System.EventHandler(this.leftPaneButtonKeepBoth_Click);
			// 
			// leftPaneButtonKeepOriginal
			// 
			this.leftPaneButtonKeepOriginal.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.leftPaneButtonKeepOriginal, "leftPaneButtonKeepOriginal");
			this.leftPaneButtonKeepOriginal.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.leftPaneButtonKeepOriginal.ForeColor = System.Drawing.Color.LightGray;
			this.leftPaneButtonKeepOriginal.Name = "leftPaneButtonKeepOriginal";
			this.toolTip1.SetToolTip(this.leftPaneButtonKeepOriginal, resources.GetString("leftPaneButtonKeepOriginal.ToolTip"));
			this.leftPaneButtonKeepOriginal.UseVisualStyleBackColor = true;
			this.leftPaneButtonKeepOriginal.Click += new System.EventHandler(this.leftPaneButtonKeepOriginal_Click);
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// FileNameConflictDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.leftPaneButtonKeepOriginal);
			this.Controls.Add(this.leftPaneButtonKeepBoth);
			this.Controls.Add(this.leftPaneButtonOverwrite);
			this.Controls.Add(this.labelMessage);
			this.Controls.Add(this.pictureBox1);
			this.Name = "FileNameConflictDialog";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
