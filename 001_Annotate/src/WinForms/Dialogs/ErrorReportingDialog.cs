/*
 * Shows an error report dialog that lets the user read the report text and send it. The Send
 * button has two states. On the first click it hides the message panel, shows a progress panel and
 * starts an async send, which returns a cancel token and later reports back to SendCompleted.
 * While a send is running, the same button cancels it and closes the dialog. The show-report
 * button switches the window between two fixed sizes to reveal or hide the details box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Dialogs
{
	public class ErrorReportingDialog : AnnotateDialog
	{
		private readonly string errorDetails;
		/// <summary>
		/// The expanded height is 454 against 238 collapsed, so the extra 216 pixels make room for
		/// textBoxErrorDetails.
		/// </summary>
		private Size bigSize = new Size(377, 454);
		private System.ComponentModel.IContainer components;
		private bool expanded = false;
		private Size normalSize = new Size(377, 238);
		/// <summary>
		/// Decides what the Send button does: start a send when false, cancel and close when true.
		/// sendToken stays null until the async call returns.
		/// </summary>
		private bool sending = false;
		private CancelSend sendToken;
		private Label labelTitle;
		private LeftPaneButton leftPaneButtonSend;
		private LeftPaneButton leftPaneButton2;
		private PictureBox pictureBox1;
		private Label labelPleaseSend;
		private LeftPaneButton leftPaneButtonShowReport;
		private TextBox textBoxErrorDetails;
		private Panel panelTop;
		private ToolTip toolTip1;
		private Panel panelSendingReport;
		private Label labelThankYou;
		private ProgressBar progressBar1;
		private Panel panelMessage;
		private Label labelSending;
		private PictureBox pictureBox2;

		public ErrorReportingDialog(string errorDetails)
		{
			this.errorDetails = errorDetails;
			this.InitializeComponent();

			textBoxErrorDetails.Text = errorDetails;
			// This is set after InitializeComponent, so it overrides the size applied from
			// resources and the dialog opens collapsed.
			this.Size = normalSize;
		}

		private void leftPaneButtonShowReport_Click(object sender, EventArgs e)
		{
			expanded = !expanded;
			if (expanded)
				Size = bigSize;
			else
				Size = normalSize;
		}

		private void leftPaneButton2_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void leftPaneButtonSend_Click(object sender, EventArgs e)
		{
			// As Cancel, the button closes the dialog at once rather than waiting for
			// SendCompleted to report the cancellation.
			if (sending)
			{
				// Cancel anything
				if (sendToken != null)
				{
					sendToken.Cancel();
				}
				// Close
				Close();
			}
			else
			{
				this.DisableButtons();

				panelMessage.Visible = false;
				panelSendingReport.Visible = true;
				// DoEvents lets the panel swap paint before the send call runs on this thread.
				Application.DoEvents();

				sending = true;
				try
				{
					sendToken = ApplicationWorkflow.SendErrorDetailsAsync(errorDetails, this.SendCompleted);
				}
				catch (Exception ex)
				{
					// If starting the send throws, sending stays true and sendToken stays null, so
					// the next click only closes the dialog.
					ShowError(ex);
				}
				leftPaneButtonSend.Text = Resources.Cancel;
			}
		}

		private void SendCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			try
			{
				// Only an error keeps the dialog open, so its message can be shown. Cancelled and
				// successful sends close it, and so does any exception thrown in this handler.
				if (e.Error != null)
				{
					ShowError(e.Error);
				}
				else if (e.Cancelled)
					Close(); // Just like to get out of here;
				else
				{
					Close();
				}
			}
			catch (Exception)
			{
				Close();
			}
		}

		private void ShowError(Exception exception)
		{
			labelSending.Text = "Sorry, report could not be sent";
			labelThankYou.Text = exception.Message;
			progressBar1.Visible = false;
		}

		private void DisableButtons()
		{
			// Send stays enabled so it can act as Cancel. The other two buttons are locked while a
			// send runs.
			leftPaneButtonSend.Enabled = true;
			leftPaneButtonShowReport.Enabled = false;
			leftPaneButton2.Enabled = false;
		}

		private void ErrorReportingDialog_Load(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorReportingDialog));
			this.labelTitle = new System.Windows.Forms.Label();
			this.leftPaneButtonSend = new Annotate.WinForms.Controls.LeftPaneButton();
			this.leftPaneButton2 = new Annotate.WinForms.Controls.LeftPaneButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelPleaseSend = new System.Windows.Forms.Label();
			this.leftPaneButtonShowReport = new Annotate.WinForms.Controls.LeftPaneButton();
			this.textBoxErrorDetails = new System.Windows.Forms.TextBox();
			this.panelTop = new System.Windows.Forms.Panel();
			this.panelSendingReport = new System.Windows.Forms.Panel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.labelSending = new System.Windows.Forms.Label();
			this.labelThankYou = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.panelMessage = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.panelTop.SuspendLayout();
			this.panelSendingReport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.panelMessage.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// leftPaneButtonSend
			// 
			this.leftPaneButtonSend.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.leftPaneButtonSend, "leftPaneButtonSend");
			this.leftPaneButtonSend.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.leftPaneButtonSend.ForeColor = System.Drawing.Color.LightGray;
			this.leftPaneButtonSend.Name = "leftPaneButtonSend";
			this.leftPaneButtonSend.UseVisualStyleBackColor = true;
			this.leftPaneButtonSend.Click += new System.EventHandler(this.leftPaneButtonSend_Click);
			// 
			// leftPaneButton2
			// 
			this.leftPaneButton2.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.leftPaneButton2, "leftPaneButton2");
			this.leftPaneButton2.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.leftPaneButton2.ForeColor = System.Drawing.Color.LightGray;
			this.leftPaneButton2.Name = "leftPaneButton2";
			this.leftPaneButton2.UseVisualStyleBackColor = true;
			this.leftPaneButton2.Click += new System.EventHandler(this.leftPaneButton2_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Annotate.WinForms.Properties.Resources.Error_48x48;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// labelPleaseSend
			// 
			resources.ApplyResources(this.labelPleaseSend, "labelPleaseSend");
			this.labelPleaseSend.Name = "labelPleaseSend";
			// 
			// leftPaneButtonShowReport
			// 
			this.leftPaneButtonShowReport.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.leftPaneButtonShowReport, "leftPaneButtonShowReport");
			this.leftPaneButtonShowReport.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.leftPaneButtonShowReport.ForeColor = System.Drawing.Color.LightGray;
			this.leftPaneButtonShowReport.Name = "leftPaneButtonShowReport";
			this.toolTip1.SetToolTip(this.leftPaneButtonShowReport, resources.GetString("leftPaneButtonShowReport.ToolTip"));
			this.leftPaneButtonShowReport.UseVisualStyleBackColor = true;
			this.leftPaneButtonShowReport.Click += new System.EventHandler(this.leftPaneButtonShowReport_Click);
			// 
			// textBoxErrorDetails
			// 
			this.textBoxErrorDetails.BackColor = System.Drawing.Color.Silver;
			this.textBoxErrorDetails.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.textBoxErrorDetails, "textBoxErrorDetails");
			this.textBoxErrorDetails.Name = "textBoxErrorDetails";
			this.textBoxErrorDetails.ReadOnly = true;
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.panelSendingReport);
			this.panelTop.Controls.Add(this.panelMessage);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// panelSendingReport
			// 
			this.panelSendingReport.Controls.Add(this.pictureBox2);
			this.panelSendingReport.Controls.Add(this.labelSending);
			this.panelSendingReport.Controls.Add(this.labelThankYou);
			this.panelSendingReport.Controls.Add(this.progressBar1);
			resources.ApplyResources(this.panelSendingReport, "panelSendingReport");
			this.panelSendingReport.Name = "panelSendingReport";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::Annotate.WinForms.Properties.Resources.Forward_48x48;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// labelSending
			// 
			resources.ApplyResources(this.labelSending, "labelSending");
			this.labelSending.Name = "labelSending";
			// 
			// labelThankYou
			// 
			resources.ApplyResources(this.labelThankYou, "labelThankYou");
			this.labelThankYou.Name = "labelThankYou";
			// 
			// progressBar1
			// 
			resources.ApplyResources(this.progressBar1, "progressBar1");
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// panelMessage
			// 
			this.panelMessage.Controls.Add(this.labelPleaseSend);
			this.panelMessage.Controls.Add(this.pictureBox1);
			this.panelMessage.Controls.Add(this.labelTitle);
			resources.ApplyResources(this.panelMessage, "panelMessage");
			this.panelMessage.Name = "panelMessage";
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.textBoxErrorDetails);
			this.Controls.Add(this.leftPaneButtonShowReport);
			this.Controls.Add(this.leftPaneButton2);
			this.Controls.Add(this.leftPaneButtonSend);
			this.Name = "ErrorReportingDialog";
			this.Load += new System.EventHandler(this.ErrorReportingDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.panelTop.ResumeLayout(false);
			this.panelSendingReport.ResumeLayout(false);
			this.panelSendingReport.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.panelMessage.ResumeLayout(false);
			this.panelMessage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
