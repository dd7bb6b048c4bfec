/*
 * Decides whether the application runs for the first time. For ClickOnce deployments the
 * deployment answers; otherwise a flag under the application's registry subkey is read, which
 * FirstRunComplete writes.
 */
using System;
using Microsoft.Win32;
using System.Deployment.Application;

namespace Annotate.WinForms {
    public class FirstRun {
        public static IFirstRun Instance {
            get {
                // A new checker is created on each access, chosen by the current deployment type.
                return ApplicationInstance.Instance.IsClickOnceDeployed ? (IFirstRun) new ClickOnceFirstRun() : new RegistryFirstRun();
            }
        }
    }

    public class RegistryFirstRun : IFirstRun {
        private const string firstruncomplete = "FirstRunComplete";

        public bool IsFirstRun {
            get {
                using (var rk = ApplicationInstance.Instance.OpenApplicationSubKey()) {
                    if (rk != null) {
                        // A missing value reads as false, so each run counts as first until the
                        // flag is written.
                        return !Convert.ToBoolean(rk.GetValue(firstruncomplete, false));
                    } else {
                        return true;
                    }
                }
            }
        }

        public void FirstRunComplete() {
            try {
                using (var rk = ApplicationInstance.Instance.OpenOrCreateApplicationSubKey()) {
                    if (rk != null) {
                        rk.SetValue(firstruncomplete, true);
                    }
                }
            } catch (Exception) {
            }
        }
    }

    public class ClickOnceFirstRun : IFirstRun {
        public bool IsFirstRun {
            get {
                return GetIsFirstRun();
            }
        }

        public void FirstRunComplete() {
            // do nothing
        }

        private static bool GetIsFirstRun() {
            var deployment = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
            return deployment.IsFirstRun;
        }
    }
}
