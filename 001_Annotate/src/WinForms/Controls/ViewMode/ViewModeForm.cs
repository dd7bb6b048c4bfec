/*
 * A dialog that hosts one ViewModeControl and hands it to a ViewModeController as its view. Init
 * must be called before BrowseDirectory, because the controller is only created there.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.WinForms.Controllers.ViewMode;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Properties;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Controls.ViewMode
{
	public class ViewModeForm : AnnotateDialog
	{
		private ViewModeController controller;
		private System.ComponentModel.IContainer components;
		private ViewModeControl viewModeControl1;

	
		public ViewModeForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The factory goes to the controller along with the control, which the controller then
		/// drives.
		/// </summary>
		public void Init(PictureFactory factory)
		{
			controller = new ViewModeController(viewModeControl1, factory);
		}

		/// <summary>
		/// Passes the path straight on to the controller; this fails if Init has not been called.
		/// </summary>
		public void BrowseDirectory(string directoryPath)
		{
			controller.BrowseFolder(directoryPath);
		}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewModeForm));
			this.viewModeControl1 = new Annotate.WinForms.Controls.ViewMode.ViewModeControl();
			this.SuspendLayout();
			resources.ApplyResources(this.viewModeControl1, "viewModeControl1");
			this.viewModeControl1.DrawnText = null;
			this.viewModeControl1.Mapping = null;
			this.viewModeControl1.Name = "viewModeControl1";
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.viewModeControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "ViewModeForm";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
