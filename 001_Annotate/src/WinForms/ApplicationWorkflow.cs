using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Annotate.Core.Export;
using Annotate.WinForms.Content;
using Annotate.WinForms.Deployment;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Email;
using Annotate.WinForms.Export.Modules;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms
{
	/// <summary>
	/// The program-wide jobs that no single window owns: error reports, web pages and help,
	/// first-run and upgrade counting, export-module registration, recent data and folder choice.
	/// </summary>
	public static class ApplicationWorkflow
	{
		private const string InstallerFileName = "AnnotateSetup.exe";

		/// <summary>
		/// Shows the report of an error, which the user may send. A null exception (a thrown object
		/// that is not an Exception) is reported as unknown.
		/// </summary>
		public static void ShowErrorReportingDialog(Exception exception)
		{
			string details = exception == null ? "Unknown error" : exception.ToString();
			Trace.WriteLine(details);
			using (var dialog = new ErrorReportingDialog(details))
			{
				dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Mails the details to the error-report address; completed runs when the send has ended,
		/// with its error, or cancelled, as the mail client reports it.
		/// </summary>
		public static CancelSend SendErrorDetailsAsync(string details, AsyncCompletedEventHandler completed)
		{
			string recipient = Resources.ErrorReportRecipient;
			var credentials = AnnotateSettings.Default.Credentials;
			string sender = credentials != null && !string.IsNullOrEmpty(credentials.Email) ? credentials.Email : recipient;
			CancelSend token = null;
			token = MailServiceFactory.Mail.SendMailAsync(sender, recipient, Resources.ApplicationTitle + " " + Resources.Error,
				details, new string[0], () => completed(null, token.Result));
			return token;
		}

		public static void OpenUrl(Uri url)
		{
			OpenUrl(url.ToString());
		}

		/// <summary>
		/// Opens the address in the browser the user chose in the preferences, else in the
		/// system's default one.
		/// </summary>
		public static void OpenUrl(string url)
		{
			try
			{
				string browser = AnnotateSettings.Default.BrowserPath;
				if (!string.IsNullOrEmpty(browser))
					Process.Start(new ProcessStartInfo(browser, url));
				else
					Process.Start(url);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + Environment.NewLine + url, Resources.ApplicationTitle);
			}
		}

		public static void ShowHelp(IWin32Window owner)
		{
			var help = new HelpWindow();
			help.Show(owner);
		}

		public static void OpenUsersGuide()
		{
			OpenUrl(Resources.LinkUsersGuide);
		}

		public static void GoToTutorialsSite()
		{
			OpenUrl(Resources.LinkTutorials);
		}

		public static void GoToDiscussionSite()
		{
			OpenUrl(Resources.LinkDiscussion);
		}

		public static void GotoPurchaseProPage()
		{
			OpenUrl(Resources.LinkPurchasePro);
		}

		/// <summary>
		/// Brings the start-up entry in line with the "launch on start-up" setting.
		/// </summary>
		public static void CheckForShortcut()
		{
			try
			{
				WindowsStartup.LaunchAnnotateOnStartup = AnnotateSettings.Default.LaunchOnStartup;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// On the first run, counts it and marks it done.
		/// </summary>
		public static void CountFirstRun()
		{
			try
			{
				IFirstRun firstRun = FirstRun.Instance;
				if (firstRun.IsFirstRun)
				{
					Ping(Resources.LinkFirstRunCounter);
					firstRun.FirstRunComplete();
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		public static void PingUpgradeCounter()
		{
			Ping(Resources.LinkUpgradeCounter);
		}

		/// <summary>
		/// Requests the address in the background; no answer and no failure is waited for.
		/// </summary>
		private static void Ping(string url)
		{
			try
			{
				var client = new WebClient();
				client.DownloadStringCompleted += (sender, e) => client.Dispose();
				client.DownloadStringAsync(new Uri(url));
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Deletes the temporary folders that a downloaded installer was saved in
		/// (DeploymentUtilities.Upgrader); they hold that file alone.
		/// </summary>
		public static void TryRemoveInstallationTempDir()
		{
			try
			{
				foreach (string dir in Directory.GetDirectories(Path.GetTempPath()))
				{
					string[] files = Directory.GetFiles(dir);
					Guid guid;
					if (files.Length == 1 && Path.GetFileName(files[0]) == InstallerFileName
						&& Directory.GetDirectories(dir).Length == 0 && TryParseGuid(Path.GetFileName(dir), out guid))
					{
						Directory.Delete(dir, true);
					}
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		private static bool TryParseGuid(string s, out Guid guid)
		{
			return Guid.TryParse(s, out guid);
		}

		/// <summary>
		/// The export modules that work through the workflow, beside those ExportController adds.
		/// </summary>
		public static void RegisterExportModules(WorkflowController workflow, IExportModulesHost host)
		{
			ExportModules.RegisterModule(new EmailWithMetadata(workflow), host);
		}

		/// <summary>
		/// After the user agrees, empties the lists of recently opened and exported pictures and
		/// the stored thumbnails.
		/// </summary>
		public static void ClearAllRecentDataWithConfirmation()
		{
			if (!Question.Show(Resources.Question_ClearRecentData))
				return;
			RecentlyOpenFiles.Load().Clear();
			RecentlyExportedFiles.Load().Clear();
			try
			{
				foreach (string file in Directory.GetFiles(LocalFolders.GetAndCreateThumbsDir()))
					File.Delete(file);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Returns the chosen folder, or null when the user cancels.
		/// </summary>
		public static string SelectFolder()
		{
			using (var dialog = new FolderBrowserDialog())
			{
				if (dialog.ShowDialog() == DialogResult.OK)
					return dialog.SelectedPath;
			}
			return null;
		}
	}
}
