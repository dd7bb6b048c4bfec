namespace Annotate.WinForms.Deployment.Updates
{
    /// <summary>
    /// The questions and notices of an upgrade; may be called from any thread.
    /// </summary>
    public interface IUpgradeView
    {
        bool AskIfPerformUpdate();
        bool AskIfRestart();
        void IndicateUpgradePeriodExpired();
        void IndicateDotNetFrameworkSP2Missing();
    }
}
