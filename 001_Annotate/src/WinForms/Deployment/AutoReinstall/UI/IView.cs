using System;
using System.Windows.Forms;

namespace Annotate.WinForms.Deployment.AutoReinstall.UI
{
	/// <summary>
	/// The window that shows the download of a new installer (DeploymentUtilities.Upgrader).
	/// </summary>
	public interface IView
	{
		event EventHandler Shown;
		event FormClosedEventHandler FormClosed;
		DialogResult ShowDialog();
		void ReportProgress(int percentage);
		void ReportError(string message);
		void IndicateDownloadCompleted();
		void Quit();
	}
}
