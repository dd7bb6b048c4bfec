namespace Annotate.WinForms.Deployment.Updates
{
    /// <summary>
    /// The outcome of asking ClickOnce for an update; the last four are the ways the check fails.
    /// </summary>
    public enum UpdateStatus
    {
        UpdateAvailable,
        UpdateRequired,
        NoUpdateAvailable,
        NotDeployedViaClickOnce,
        DotNetFramework2SP2Missing,
        DeploymentDownloadException,
        InvalidDeploymentException,
        InvalidOperationException
    }
}
