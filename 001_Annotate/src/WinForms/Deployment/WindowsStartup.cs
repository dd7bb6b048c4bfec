/*
 * Decides whether Annotate starts at Windows sign-in by adding or removing an "Annotate" value
 * under the current user's Run registry key. The getter reads only whether that value exists. The
 * setter does nothing for ClickOnce deployments or when the setting is already in the requested
 * state; otherwise it writes or deletes the value. Each access opens its own key and disposes it.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace Annotate.WinForms.Deployment
{
    public static class WindowsStartup
    {
        private const string AppName = "Annotate";

        public static bool LaunchAnnotateOnStartup
        {
            get
            {
                using (var startupKey = OpenRunKey())
                {
                    // A missing Run key counts the same as being unregistered.
                    return startupKey != null && startupKey.GetValue(AppName) != null;
                }
            }
            set
            {
                // ClickOnce-deployed instances never touch the registry, so the getter keeps
                // reporting whatever is already there.
                if (ApplicationInstance.Instance.IsClickOnceDeployed)
                    return;

                // Comparing with the getter means asking for the current state does no registry
                // work.
                var hasChangedSetting = value != LaunchAnnotateOnStartup;
                if (!hasChangedSetting)
                    return;

                if (value)
                    RegisterForLaunchOnStartup();
                else
                    UnregisterForLaunchOnStartup();
            }
        }

        private static void RegisterForLaunchOnStartup()
        {
            using (var startupKey = OpenRunKey())
            {
                if (startupKey != null)
                    startupKey.SetValue(AppName, string.Format("\"{0}\" /minimized", Application.ExecutablePath));
            }
        }

        private static void UnregisterForLaunchOnStartup()
        {
            using (var startupKey = OpenRunKey())
            {
                if (startupKey != null)
                    startupKey.DeleteValue(AppName, false);
            }
        }

        private static RegistryKey OpenRunKey()
        {
            // Passing true opens the key for writing, which the register and unregister calls
            // need; callers handle a null result.
            return Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
        }
    }
}
