namespace Annotate.WinForms.Dialogs
{
	partial class EmailDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmailDialog));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelFrom = new System.Windows.Forms.Label();
			this.textBoxFrom = new System.Windows.Forms.TextBox();
			this.labelTo = new System.Windows.Forms.Label();
			this.textBoxTo = new System.Windows.Forms.TextBox();
			this.labelSubject = new System.Windows.Forms.Label();
			this.textBoxSubject = new System.Windows.Forms.TextBox();
			this.textBoxBody = new System.Windows.Forms.TextBox();
			this.labelStatus = new System.Windows.Forms.Label();
			this.leftPaneButtonSend = new Annotate.WinForms.Controls.LeftPaneButton();
			this.leftPaneButtonCancel = new Annotate.WinForms.Controls.LeftPaneButton();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Annotate.WinForms.Properties.Resources.Mail_48x48;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// labelFrom
			// 
			resources.ApplyResources(this.labelFrom, "labelFrom");
			this.labelFrom.Name = "labelFrom";
			// 
			// textBoxFrom
			// 
			this.textBoxFrom.BackColor = System.Drawing.Color.DimGray;
			this.textBoxFrom.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBoxFrom, "textBoxFrom");
			this.textBoxFrom.Name = "textBoxFrom";
			// 
			// labelTo
			// 
			resources.ApplyResources(this.labelTo, "labelTo");
			this.labelTo.Name = "labelTo";
			// 
			// textBoxTo
			// 
			this.textBoxTo.BackColor = System.Drawing.Color.DimGray;
			this.textBoxTo.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBoxTo, "textBoxTo");
			this.textBoxTo.Name = "textBoxTo";
			// 
			// labelSubject
			// 
			resources.ApplyResources(this.labelSubject, "labelSubject");
			this.labelSubject.Name = "labelSubject";
			// 
			// textBoxSubject
			// 
			this.textBoxSubject.BackColor = System.Drawing.Color.DimGray;
			this.textBoxSubject.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.textBoxSubject, "textBoxSubject");
			this.textBoxSubject.Name = "textBoxSubject";
			// 
			// textBoxBody
			// 
			this.textBoxBody.BackColor = System.Drawing.Color.DimGray;
			this.textBoxBody.ForeColor = System.Drawing.Color.White;
			this.textBoxBody.Multiline = true;
			resources.ApplyResources(this.textBoxBody, "textBoxBody");
			this.textBoxBody.Name = "textBoxBody";
			// 
			// labelStatus
			// 
			resources.ApplyResources(this.labelStatus, "labelStatus");
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Tag = resources.GetString("labelStatus.Tag");
			// 
			// leftPaneButtonSend
			// 
			resources.ApplyResources(this.leftPaneButtonSend, "leftPaneButtonSend");
			this.leftPaneButtonSend.Name = "leftPaneButtonSend";
			this.leftPaneButtonSend.Click += new System.EventHandler(this.leftPaneButtonSend_Click);
			// 
			// leftPaneButtonCancel
			// 
			resources.ApplyResources(this.leftPaneButtonCancel, "leftPaneButtonCancel");
			this.leftPaneButtonCancel.Name = "leftPaneButtonCancel";
			this.leftPaneButtonCancel.Click += new System.EventHandler(this.leftPaneButtonCancel_Click);
			// 
			// EmailDialog
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.leftPaneButtonCancel;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labelFrom);
			this.Controls.Add(this.textBoxFrom);
			this.Controls.Add(this.labelTo);
			this.Controls.Add(this.textBoxTo);
			this.Controls.Add(this.labelSubject);
			this.Controls.Add(this.textBoxSubject);
			this.Controls.Add(this.textBoxBody);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.leftPaneButtonSend);
			this.Controls.Add(this.leftPaneButtonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "EmailDialog";
			this.Load += new System.EventHandler(this.EmailDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelFrom;
		private System.Windows.Forms.TextBox textBoxFrom;
		private System.Windows.Forms.Label labelTo;
		private System.Windows.Forms.TextBox textBoxTo;
		private System.Windows.Forms.Label labelSubject;
		private System.Windows.Forms.TextBox textBoxSubject;
		private System.Windows.Forms.TextBox textBoxBody;
		private System.Windows.Forms.Label labelStatus;
		private Annotate.WinForms.Controls.LeftPaneButton leftPaneButtonSend;
		private Annotate.WinForms.Controls.LeftPaneButton leftPaneButtonCancel;
	}
}
