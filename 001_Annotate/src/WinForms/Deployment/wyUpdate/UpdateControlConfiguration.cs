/*
 * Configures a wyUpdate AutomaticUpdater. It points the updater at a client data file in the
 * application base folder through its command line, and cancels any check while the upgrade period
 * is not valid. Each call adds another BeforeChecking subscription.
 */
using System.IO;
using wyDay.Controls;
using Annotate.WinForms.Content;
using Annotate.WinForms.Activation.UI;

namespace Annotate.WinForms.Deployment.wyUpdate
{
    public static class UpdateControlConfiguration
    {
        public static void ConfigureUpdater(AutomaticUpdater updater)
        {
            updater.BeforeChecking += updater_BeforeChecking;
            ConfigureClientWycPath(updater);
        }

        static void ConfigureClientWycPath(AutomaticUpdater updater)
        {
            var file = GetUpdateFilePath();
            // The path is quoted to survive spaces; for a base folder C:\App this gives
            // -cdata:"C:\App\Annotate.Client.bin".
            updater.wyUpdateCommandline = "-cdata:\"" + file + "\"";
        }

        static string GetUpdateFilePath()
        {
            var baseFolder = LocalFolders.GetApplicationBaseFolderPath();
            var file = Path.Combine(baseFolder, "Annotate.Client.bin");
            // FullName turns a relative base folder into an absolute path.
            return new FileInfo(file).FullName;
        }

        static void updater_BeforeChecking(object sender, BeforeArgs e)
        {
            // Evaluated on every check, so the trial state at that moment decides.
            e.Cancel = !TrialController.Instance.IsUpgradePeriodValid;
        }
    }
}
