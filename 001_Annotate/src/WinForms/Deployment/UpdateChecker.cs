/*
 * Starts an asynchronous release-info request through the given connection; when the result
 * arrives, the view is asked to show a notification only if a newer version exists.
 */
namespace Annotate.WinForms.Deployment
{
    public class UpdateChecker
    {
        private IUpdateView view;

        public UpdateChecker(IUpdateView view)
        {
            this.view = view;
        }

        public void CheckForUpdates(IUpdateConnection connection)
        {
            connection.GetReleaseInfoAsync(this.CheckReleaseInfoForNewerVersion);
        }

        private void CheckReleaseInfoForNewerVersion(ReleaseInfo releaseInfo)
        {
            if (releaseInfo.ExistsNewerVersion)
            {
                view.DisplayNewVersionNotification(releaseInfo);
            }
        }
    }
}
