/*
 * Classifies the ClickOnce update state as an UpdateStatus, either synchronously or on a
 * thread-pool thread with a continuation. A non-ClickOnce install yields NotDeployedViaClickOnce
 * without touching the deployment API. Known deployment exceptions become statuses rather than
 * propagating. In the async path, any exception from the check or the continuation is sent to the
 * error reporting dialog.
 */
using System;
using System.Deployment.Application;
using System.Threading;
using Annotate.WinForms.Activation.UI;

namespace Annotate.WinForms.Deployment.Updates
{
    public class Updater
    {
        public void CheckUpdateStatusAsync(Action<UpdateStatus> continuation, bool persist)
        {
            // The array order must match the indices DoCheckStatus reads: the flag at 0, the
            // continuation at 1.
            ThreadPool.QueueUserWorkItem(DoCheckStatus, new object[] {persist, continuation});
        }

        void DoCheckStatus(object state)
        {
            try
            {
                var args = (object[]) state;
                var persist = (bool) args[0];
                var continuation = (Action<UpdateStatus>) args[1];
                var status = CheckUpdateStatus(persist);
                // The continuation runs on the pool thread, so UI work inside it has to be
                // marshalled by the callee.
                continuation(status);
            }
            catch (Exception ex)
            {
                ApplicationWorkflow.ShowErrorReportingDialog(ex);
            }
        }

        public UpdateStatus CheckUpdateStatus(bool persist)
        {
            if (!ApplicationInstance.Instance.IsClickOnceDeployed)
            {
                return UpdateStatus.NotDeployedViaClickOnce;
            }
            return CheckDeploymentStatus(persist);
        }

        // Apart, so that Mono (no System.Deployment types) never compiles it.
        private UpdateStatus CheckDeploymentStatus(bool persist)
        {
            UpdateCheckInfo info = null;
            var deployment = ApplicationDeployment.CurrentDeployment;
            try
            {
                // persist is passed straight through as the library's flag for keeping the check
                // result.
                info = deployment.CheckForDetailedUpdate(persist);
            }
            catch (MissingMethodException)
            {
                // This status is the one the controller turns into the framework download prompt.
                return UpdateStatus.DotNetFramework2SP2Missing;
            }
            catch (DeploymentDownloadException)
            {
                return UpdateStatus.DeploymentDownloadException;
            }
            catch (InvalidDeploymentException)
            {
                return UpdateStatus.InvalidDeploymentException;
            }
            catch (InvalidOperationException)
            {
                return UpdateStatus.InvalidOperationException;
            }

            // info is non-null here because every catch returns. Required is tested only inside
            // available, so a required update reports UpdateRequired, never UpdateAvailable.
            if (info.UpdateAvailable)
            {
                if (info.IsUpdateRequired)
                {
                    return UpdateStatus.UpdateRequired;
                }
                return UpdateStatus.UpdateAvailable;
            }
            return UpdateStatus.NoUpdateAvailable;
        }
    }
}
