/*
 * Holds one application's display name, public key token and uninstall string as a mutable data
 * object filled through the constructor.
 */
using Microsoft.Win32;
using System.Windows.Forms;

namespace DeploymentUtilities    {
    public class App
    {
        public string DisplayName { get; set; }
        public string PublicKeyToken { get; set; }
        public string UnInstallString { get; set; }

        public App(string displayName, string publicKeyToken, string unInstallString)
        {
            this.DisplayName = displayName;
            this.PublicKeyToken = publicKeyToken;
            this.UnInstallString = unInstallString;
        }
    }
}
