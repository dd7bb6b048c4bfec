/*
 * Moves users off ClickOnce deployment. For a ClickOnce install past a fixed cutoff, CheckUpgrade
 * asks the user, pings a counter and shows a progress view. Once the view is shown it downloads
 * the setup executable on a thread-pool thread, writes it to a temporary file, starts it and quits
 * the view; closing the view cancels the download. For a non-ClickOnce install,
 * RemoveClickOnceVersionIfPresent looks for matching ClickOnce apps in the background and
 * uninstalls them after confirmation. The WebClient field is shared by the download start,
 * completion and cancellation paths.
 */
using System;
using Annotate.Core.Util;
using Annotate.WinForms;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Deployment.AutoReinstall.UI;
using System.Net;
using System.Threading;
using System.IO;

namespace DeploymentUtilities
{
    public class Upgrader
    {
        IView view;
        Shader shader;
        System.Windows.Forms.IWin32Window form;
        /// <summary>
        /// Created by DoDownload and cleared by CancelDownload or after a successful completion;
        /// null while no download is active.
        /// </summary>
        WebClient wc;

        public Upgrader(IView view, Shader shader, System.Windows.Forms.IWin32Window form)
        {
            this.view = view;
            this.form = form;
            this.shader = shader;
        }

        void TryPingCounter()
        {
            ApplicationWorkflow.PingUpgradeCounter();
        }

        void view_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            CancelDownload();
        }

        /// <summary>
        /// Nulling the field after disposal makes a second call, or a close after a finished
        /// download, do nothing.
        /// </summary>
        void CancelDownload()
        {
            if (wc != null)
            {
                wc.CancelAsync();
                wc.Dispose();
                wc = null;
            }
        }

        /// <summary>
        /// Returns at once: the search runs on a thread-pool thread, so the confirmation callback
        /// is invoked off the caller's thread and uninstalling happens later.
        /// </summary>
        public void RemoveClickOnceVersionIfPresent(Annotate.Core.Util.Func<bool> confirmUninstall)
        {
            if (ApplicationInstance.Instance.IsClickOnceDeployed)
            {
                return;
            }
            try
            {
                SearchAndRemoveClickOnceVersion(confirmUninstall);
            }
            catch (Exception ex)
            {
                // Only failures in queuing the work land here; failures inside the queued search
                // are discarded there.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }   
        }

        /// <summary>
        /// Blocks in ShowDialog until the progress view closes; each early return leaves the view
        /// unshown and nothing downloaded.
        /// </summary>
        public void CheckUpgrade()
        {
            var isClickOnce = ApplicationInstance.Instance.IsClickOnceDeployed;

            if (!isClickOnce)
            {
                return;
            }
            
            // The prompt appears only once the current local time is past this fixed cutoff;
            // before it the method returns silently.
            var expireDate = new DateTime(2010, 6, 20);

            if (DateTime.Now <= expireDate)
            {
                return;
            }

            var ask = Question.Show(Annotate.WinForms.Properties.Resources.UpdateIsAvailable, shader, form);

            if (!ask)
            {
                return;
            }

            TryPingCounter();

            // Handlers must be attached before ShowDialog, which blocks; the Shown handler is what
            // starts the download.
            view.Shown += view_Shown;
            view.FormClosed += view_FormClosed;
            view.ShowDialog();
        }

        void SearchAndRemoveClickOnceVersion(Annotate.Core.Util.Func<bool> confirmation)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    var apps = DeploymentUtils.GetClickOnceApps("724539ec5f0cdcdd",
                                                            "Annotate! by Garnolio");
                    // Confirmation is requested only when at least one app was found, and once for
                    // the whole list rather than per app.
                    if (apps.Count > 0 && confirmation())
                    {
                        foreach (var app in apps)
                        {
                            DeploymentUtils.UnInstallApp(app);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        void view_Shown(object sender, EventArgs e)
        {
            Download();
        }

        void Download()
        {
            ThreadPool.QueueUserWorkItem(DoDownload);
        }

        /// <summary>
        /// Runs on a thread-pool thread; DownloadDataAsync returns immediately and progress and
        /// completion arrive through the two handlers, so only setup errors reach this catch.
        /// </summary>
        void DoDownload(object state)
        {
            try
            {
                wc = new WebClient();
                wc.DownloadProgressChanged += wc_DownloadProgressChanged;
                wc.DownloadDataCompleted += wc_DownloadDataCompleted;
                wc.DownloadDataAsync(Address());
            }
            catch (Exception ex)
            {
                view.ReportError(ex.Message);
            }
        }

        Uri Address()
        {
            return new Uri(Annotate.WinForms.Properties.Resources.AnnotateWixSetupUrl);
        }

        /// <summary>
        /// On error the message goes to the view and the client is kept. On success the installer
        /// is launched before disposal and Quit, so a failure writing or starting the file is
        /// reported instead of closing the view.
        /// </summary>
        void wc_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                view.ReportError(e.Error.Message);
                return;
            }
            try
            {
                var data = e.Result;
                LaunchDownloadedInstaller(data);
                wc.Dispose();
                wc = null;
                view.Quit();
            }
            catch (Exception ex)
            {
                view.ReportError(ex.Message);                
            }
        }

        void LaunchDownloadedInstaller(byte[] data)
        {
            // The file is written and the view told the download is complete before the process
            // starts; if starting fails, the completion handler reports it.
            var tempFile = TemporaryFile.Create("AnnotateSetup.exe");
            File.WriteAllBytes(tempFile.FullPath, data);
            view.IndicateDownloadCompleted();
            System.Diagnostics.Process.Start(tempFile.FullPath);
        }

        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Forwards the client's percentage, 0 to 100, unchanged.
            view.ReportProgress(e.ProgressPercentage);
        }
    }
}
