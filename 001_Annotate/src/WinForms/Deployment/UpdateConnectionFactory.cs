/*
 * Builds a new WebUpdateConnection on each access from the ReleaseInfoUrl setting; a malformed URL
 * makes the Uri constructor throw.
 */
namespace Annotate.WinForms.Deployment
{
    public class UpdateConnectionFactory
    {
        public static IUpdateConnection Connection
        {
            get
            {
                var uri = new System.Uri(Annotate.WinForms.Properties.Settings.Default.ReleaseInfoUrl);
                return new WebUpdateConnection(uri);
            }
        }
    }
}
