/*
 * Shows a fixed-size dialog with a status label, a progress bar from 0 to 100 and a Cancel button,
 * which as CancelButton also answers Esc and closes a modal dialog with DialogResult.Cancel. Each
 * IView method goes through Run. Run posts the update to the form's thread with BeginInvoke when
 * it is called from another thread, and it drops the update once the form is disposed, so a late
 * report after closing does nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Deployment.AutoReinstall.UI;

namespace Annotate.Installer
{
	/// <summary>
	/// Shows the download of the new installer; Quit ends the program so the installer can run.
	/// Its calls may come from the download's thread.
	/// </summary>
	public class InstallerForm : Form, IView
	{
		private readonly Label labelStatus;
		private readonly ProgressBar progressBar;
		private readonly Button buttonCancel;

		public InstallerForm()
		{
			Text = Annotate.WinForms.Properties.Resources.ApplicationTitle;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(380, 110);
			labelStatus = new Label { Text = "Downloading the new version...", Location = new Point(12, 12), Size = new Size(356, 20) };
			progressBar = new ProgressBar { Location = new Point(12, 38), Size = new Size(356, 20), Maximum = 100 };
			buttonCancel = new Button { Text = "Cancel", Location = new Point(293, 72), DialogResult = DialogResult.Cancel };
			Controls.Add(labelStatus);
			Controls.Add(progressBar);
			Controls.Add(buttonCancel);
			CancelButton = buttonCancel;
		}

		private void Run(MethodInvoker action)
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}

		public void ReportProgress(int percentage)
		{
			// Clamps because ProgressBar.Value throws outside 0..Maximum, so 150 shows as 100 and
			// -5 as 0.
			Run(() => progressBar.Value = Math.Max(0, Math.Min(100, percentage)));
		}

		public void ReportError(string message)
		{
			Run(() => labelStatus.Text = message);
		}

		public void IndicateDownloadCompleted()
		{
			Run(() =>
			{
				progressBar.Value = 100;
				labelStatus.Text = "Starting the installer...";
			});
		}

		public void Quit()
		{
			// Application.Exit closes every open form and ends the message loops.
			Run(Application.Exit);
		}
	}
}
