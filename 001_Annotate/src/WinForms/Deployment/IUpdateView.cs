namespace Annotate.WinForms.Deployment
{
	/// <summary>
	/// Where UpdateChecker tells of a newer published version.
	/// </summary>
	public interface IUpdateView
	{
		void DisplayNewVersionNotification(ReleaseInfo releaseInfo);
	}
}
