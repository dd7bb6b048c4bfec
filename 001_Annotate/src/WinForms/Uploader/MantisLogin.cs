/*
 * Logs in to a Mantis server whose base URL comes from a delegate. The delegate is called again
 * each time a connector is built.
 */
using Annotate.Core.Util;
using Annotate.Extensions.Mantis;
using EvmeLio;
using EvmeLio.UI;

namespace Annotate.WinForms.Uploader
{
    public class MantisLogin : ILogin
    {
        private readonly Func<string> baseUrl;

        public MantisLogin(Func<string> baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        public MantisConnector Connector
        {
            // A new connector is built on every access, so a changed URL is picked up on the next
            // login.
            get { return new MantisConnector(baseUrl()); }
        }

        /// <summary>
        /// Only OK or Failed is returned; the credentials must not be null.
        /// </summary>
        public LoginStatus EnsureLoggedIn(GarnolioCredentials credentials)
        {
            var success = Connector.Login(credentials.LoginName, credentials.Password);
            // A false login result maps to Failed.
            return success ? LoginStatus.OK : LoginStatus.Failed;
        }

        public string GetLoginCookie()
        {
            throw new System.NotImplementedException();
        }
    }
}
