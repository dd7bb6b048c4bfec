using System;
using System.Windows.Forms;
using Annotate.WinForms.Deployment;

namespace Annotate.WinForms.Dialogs
{
	/// <summary>
	/// The start screen: news of the latest version, links, and whether it shows at start.
	/// </summary>
	public interface ISplashScreen : IDisposable
	{
		ApplicationVersion LatestVersion { set; }
		Form Form { get; }
		bool ShowSplashAtStartup { get; }
		event EventHandler Help;
		event EventHandler Discuss;
		event EventHandler GoToGarnolio;
		event EventHandler Tutorials;
	}
}
