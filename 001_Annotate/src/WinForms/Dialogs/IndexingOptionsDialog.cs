/*
 * Dialog for indexing options. A controller wraps the embedded options control and loads the
 * current settings at construction. OK has the controller save with the caller-assigned
 * PictureFactory, then closes with an OK result. Cancel closes without saving.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Dialogs {
	public class IndexingOptionsDialog : AnnotateDialog {
		IndexingOptionsController controller;
		IPictureFactory pictureFactory;
		private IContainer components;
		private Panel panel1;
		private LeftPaneButton buttonCancel;
		private LeftPaneButton buttonOK;
		private IndexingOptionsControl indexingOptionsControl1;

		public bool EnableIndexing {
			get { return indexingOptionsControl1.EnableIndexing; }
			set { indexingOptionsControl1.EnableIndexing = value; }
		}

		public IPictureFactory PictureFactory {
			get { return pictureFactory; }
			set { pictureFactory = value; }
		}

		public IndexingOptionsDialog() {
			InitializeComponent();
			// This must follow InitializeComponent, because the controller needs the options
			// control that call creates.
			controller = new IndexingOptionsController(indexingOptionsControl1);
			controller.LoadSettings();
		}

		private void buttonOK_Click(object sender, EventArgs e) {
			// PictureFactory stays null unless the caller assigned it before OK is clicked.
			controller.Save(false, PictureFactory);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(IndexingOptionsDialog));
			this.panel1 = new Panel();
			this.buttonCancel = new LeftPaneButton();
			this.buttonOK = new LeftPaneButton();
			this.indexingOptionsControl1 = new IndexingOptionsControl();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonCancel);
			this.panel1.Controls.Add(this.buttonOK);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackColor = Color.DarkGray;
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.FlatAppearance.BorderColor = Color.DimGray;
			this.buttonCancel.ForeColor = Color.LightGray;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.BackColor = Color.DarkGray;
			this.buttonOK.FlatAppearance.BorderColor = Color.DimGray;
			this.buttonOK.ForeColor = Color.LightGray;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			// 
			// indexingOptionsControl1
			// 
			resources.ApplyResources(this.indexingOptionsControl1, "indexingOptionsControl1");
			this.indexingOptionsControl1.EnableIndexing = false;
			this.indexingOptionsControl1.MinimumSize = new Size(500, 199);
			this.indexingOptionsControl1.Name = "indexingOptionsControl1";
			this.indexingOptionsControl1.PurgeVisible = false;
			this.indexingOptionsControl1.SelectedFolders = new string[0];
			this.indexingOptionsControl1.StatusVisible = false;
			// 
			// IndexingOptionsDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.indexingOptionsControl1);
			this.Controls.Add(this.panel1);
			this.Name = "IndexingOptionsDialog";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
