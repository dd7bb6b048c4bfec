using System;

namespace Annotate.WinForms.Deployment
{
    /// <summary>
    /// Fetches the published release information; the continuation gets it once it is read.
    /// </summary>
    public interface IUpdateConnection
    {
        void GetReleaseInfoAsync(Action<ReleaseInfo> continuation);
    }
}
