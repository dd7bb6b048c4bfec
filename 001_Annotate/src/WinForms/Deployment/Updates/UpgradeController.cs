/*
 * Runs the ClickOnce update flow, and only for an activated copy whose upgrade period is valid.
 * The Updater's result is routed by status: an available update is offered to the user, a required
 * one is installed without the restart question, a missing framework is shown by the view, and the
 * rest are ignored. UpdateAsync completion comes back through a handler attached in the
 * constructor. silentMode is written on the pool thread and read in the completion handler.
 */
using System;
using System.ComponentModel;
using Annotate.WinForms.Activation.UI;

namespace Annotate.WinForms.Deployment.Updates
{
    public class UpgradeController
    {
        readonly IUpgradeView view;
        /// <summary>
        /// Set to true only for required updates and never reset; while true, the restart question
        /// is skipped after completion.
        /// </summary>
        volatile bool silentMode = false;
        readonly Updater updater = new Updater();

        public UpgradeController(IUpgradeView view)
        {
            this.view = view;

            try
            {
                // Failures are discarded so the controller can still be built where ClickOnce is
                // unavailable.
                HookUpdateCompleted();
            }
            catch (Exception)
            {
            }
        }

        // Apart from the constructor so that a runtime without ClickOnce (Mono) fails inside the try.
        private void HookUpdateCompleted()
        {
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                System.Deployment.Application.ApplicationDeployment.CurrentDeployment.UpdateCompleted
                    += CurrentDeployment_UpdateCompleted;
            }
        }
        
        public void CheckForUpdateAsync()
        {
            if (TrialController.Instance.IsActivated && TrialController.Instance.IsUpgradePeriodValid)
            {
                updater.CheckUpdateStatusAsync(UpdateIfRequired, false);
            }
        }

        /// <summary>
        /// Invoked on the Updater's pool thread; the view's methods marshal themselves onto the UI
        /// thread.
        /// </summary>
        private void UpdateIfRequired(UpdateStatus status)
        {
            switch (status)
            {
                case UpdateStatus.UpdateAvailable:
                    AskIfPerformUpdate();
                    break;
                case UpdateStatus.UpdateRequired:
                    silentMode = true;
                    PerformUpdate();
                    break;
                case UpdateStatus.DotNetFramework2SP2Missing:
                    view.IndicateDotNetFrameworkSP2Missing();
                    break;
                    
                case UpdateStatus.NoUpdateAvailable:
                case UpdateStatus.NotDeployedViaClickOnce:
                case UpdateStatus.DeploymentDownloadException:
                case UpdateStatus.InvalidDeploymentException:
                case UpdateStatus.InvalidOperationException:
                    break;
                default:
                    // An unlisted status throws here inside the continuation, which the Updater's
                    // catch shows in the error reporting dialog.
                    throw new ArgumentOutOfRangeException("status");
            }
        }

        private void AskIfPerformUpdate()
        {
            var performUpdate = view.AskIfPerformUpdate();
            if (performUpdate)
            {
                PerformUpdate();
            }
        }
        
        private void PerformUpdate()
        {
            // Returns immediately; the outcome is handled only if the completion handler was
            // attached, which needs the app to be network deployed.
            System.Deployment.Application.ApplicationDeployment.CurrentDeployment.UpdateAsync();
        }

        void CurrentDeployment_UpdateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ApplicationWorkflow.ShowErrorReportingDialog(e.Error);
            }
            // The three checks are independent, so an update that failed or was cancelled still
            // reaches the restart question unless silentMode is set.
            if (e.Cancelled)
            {
                System.Windows.Forms.MessageBox.Show(Annotate.WinForms.Properties.Resources.InstallationCancelled);
            }
            if (!silentMode && view.AskIfRestart())
            {
                System.Windows.Forms.Application.Restart();
            }
        }
    }
}
