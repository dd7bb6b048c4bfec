using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Threading;

namespace DeploymentUtilities
{
    /// <summary>
    /// Useful deployment utilities for ClickOnce applications
    /// </summary>
    public class DeploymentUtils
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Do an uninstall. You must still exit the app by closing its forms.
        /// </summary>
        public static void UninstallMe()
        {
            // Throws ApplicationException when the app was not launched through ClickOnce, because
            // no public key token is available then.
            List<App> matchingApps = GetClickOnceApps();
            if (0 == matchingApps.Count)
            {
                return;
            }
            // Only the first matching entry is uninstalled; any further matches are left in place.
            App app = matchingApps[0];
            UnInstallApp(app);
        }

        /// <summary>
        /// Run the command that activates the specified app's uninstaller
        /// </summary>
        public static void UnInstallApp(App app)
        {
            string UninstallString = app.UnInstallString;
            // The uninstall string is split by position: its first 12 characters are the
            // executable, the character at index 12 is skipped as the separator, and the rest are
            // the arguments. A string shorter than 13 characters throws.
            string fileName = UninstallString.Substring(0, 12);
            string arguments = UninstallString.Substring(13);
            Process.Start(fileName, arguments);
            // This blocks the calling thread while it polls, for up to about 25 seconds if neither
            // the window nor the button appears.
            PushUninstallOKButton(app.DisplayName);
        }

        /// <summary>
        /// A handy way of listing all ClickOnce applications. Reads the
        /// registry to do it.
        /// </summary>
        public static List<App> GetClickOnceApps()
        {
            string publicKeyToken = GetPublicKeyToken();
            if (null == publicKeyToken)
            {
                throw new ApplicationException("Application is not installed correctly");
            }
            return GetClickOnceApps(publicKeyToken);
        }

        /// <summary>
        /// Install a new version of the application from the specified url
        /// </summary>
        public static void InstallNewVersion(string activationUrl)
        {
            string urlToLaunch = activationUrl;
            // The running instance exits straight after the launch, so it does not keep running
            // alongside the new install.
            Process.Start("iexplore.exe", urlToLaunch);
            Application.Exit();
        }

        /// <summary>
        /// The button is clicked only when both the window and its button were found. Otherwise
        /// nothing happens and no error is reported.
        /// </summary>
        static void PushUninstallOKButton(string DisplayName)
        {
            bool success;
            IntPtr MaintenanceWindow = FindUninstallerWindow(DisplayName, out success);
            IntPtr OKButton = IntPtr.Zero;
            if (success)
            {
                OKButton = FindUninstallerOKButton(MaintenanceWindow, out success);
            }
            if (success)
            {
                DeploymentUtilsWin32.DoButtonClick(OKButton);
            }
        }

        /// <summary>
        /// The uninstaller window is matched by its title, which is the display name followed by "
        /// Maintenance".
        /// </summary>
        static IntPtr FindUninstallerWindow(string DisplayName, out bool success)
        {
            // wait 12.5s for it to appear
            int retries = 25;
            DeploymentUtilsWin32 win32 = new DeploymentUtilsWin32();
            IntPtr MaintenanceWindow = IntPtr.Zero;
            // There are 25 tries at 500 ms each, about 12.5 s in all. The sleep runs even after a
            // successful find, so every call waits at least 500 ms.
            while (MaintenanceWindow == IntPtr.Zero && retries > 0)
            {
                MaintenanceWindow = win32.SearchForTopLevelWindow(DisplayName + " Maintenance");
                Thread.Sleep(500);
                retries--;
            }

            if (MaintenanceWindow == IntPtr.Zero)
            {
                success = false;
            }
            else
            {
                success = true;
            }
            return MaintenanceWindow;
        }

        static IntPtr FindUninstallerOKButton(IntPtr UninstallerWindow, out bool success)
        {
            int retries = 25;
            DeploymentUtilsWin32 win32 = new DeploymentUtilsWin32();
            IntPtr OKButton = IntPtr.Zero;
            while (OKButton == IntPtr.Zero && retries > 0)
            {
                // The ampersand is the Win32 mnemonic prefix, so the caption must match exactly,
                // including the "&".
                OKButton = win32.SearchForChildWindow(UninstallerWindow, "&OK");
                Thread.Sleep(500);
                retries--;
            }

            if (OKButton == IntPtr.Zero)
            {
                success = false;
            }
            else
            {
                success = true;
            }
            return OKButton;
        }

        /// <summary>
        /// Gets the ClickOnce PublicKeyToken of the running application.
        /// </summary>
        public static string GetPublicKeyToken()
        {
            System.ActivationContext act = System.AppDomain.CurrentDomain.ActivationContext;
            if (null == act)
            {
                return null;
            }
            System.Security.Policy.ApplicationSecurityInfo info = new System.Security.Policy.ApplicationSecurityInfo(act);
            System.Byte[] bytearr = info.ApplicationId.PublicKeyToken;
            StringBuilder builder = new StringBuilder();

            // Each byte becomes two lowercase hex digits, so the bytes {0x0A, 0xFF} give "0aff".
            for (int i = 0; i < bytearr.GetLength(0); i++)
            {
                builder.Append(String.Format("{0:x2}", bytearr[i]));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Gets all ClickOnce applications on the system with the specified public key token.
        /// </summary>
        public static List<App> GetClickOnceApps(string publicKeyToken)
        {
            return GetClickOnceApps(publicKeyToken, null);
        }

        /// <summary>
        /// Gets all ClickOnce application with the specified public key token and display name.
        /// 
        /// If more than one application match, then we don't know which one you wanted,
        /// so be sure to specify a sensible key token.
        /// </summary>
        public static List<App> GetClickOnceApps(string publicKeyToken, string dn)
        {
            List<App> apps = new List<App>();
            String unInstallKeyName = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
            // The per-user Uninstall key is searched. Entries are matched by their uninstall
            // string containing the token, so publicKeyToken must not be null.
            using(RegistryKey unInstallKey = Registry.CurrentUser.OpenSubKey(unInstallKeyName))
            {
                String[] subKeyNames = unInstallKey.GetSubKeyNames();
                foreach (string subKeyName in subKeyNames)
                {
                    using(RegistryKey subKey = unInstallKey.OpenSubKey(subKeyName))
                    {
                        string us = (string)subKey.GetValue("UninstallString");
                        string displayName = (string)subKey.GetValue("DisplayName");
                        // Every entry records the token that was searched for, not one read from
                        // the registry.
                        App app = new App(displayName, publicKeyToken, us);
                        if (null != us && us.Contains(publicKeyToken))
                        {
                            // A null dn means any display name matches. Otherwise an exact,
                            // case-sensitive match is required.
                            if (null == dn)
                            {
                                apps.Add(app);
                            }
                            else if (null != displayName && String.Equals(dn, displayName))
                            {
                                apps.Add(app);
                            }
                        }
                    }
                }
            }

            return apps;
        }

    }
}
