/*
 * Resizable dialog hosting a black help panel, which is started when the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Dialogs {
	public class HelpWindow : AnnotateDialog {
		private IContainer components;
		private HelpPanel helpPanel1;

		public HelpWindow() {
			InitializeComponent();
			// Set after InitializeComponent, so it takes precedence over any window state applied
			// from resources.
			WindowState = FormWindowState.Maximized;
		}

		private void HelpWindow_Load(object sender, EventArgs e) {
			helpPanel1.Start();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(HelpWindow));
			this.helpPanel1 = new HelpPanel();
			this.SuspendLayout();
			// 
			// helpPanel1
			// 
			this.helpPanel1.BackColor = Color.Black;
			resources.ApplyResources(this.helpPanel1, "helpPanel1");
			this.helpPanel1.ForeColor = Color.White;
			this.helpPanel1.Name = "helpPanel1";
			// 
			// HelpWindow
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.helpPanel1);
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MaximizeBox = true;
			this.Name = "HelpWindow";
			this.Load += new EventHandler(this.HelpWindow_Load);
			this.ResumeLayout(false);
		}
	}
}
