using Annotate.Core.Util;
using EvmeLio;

namespace Annotate.WinForms.Uploader
{
    /// <summary>
    /// Defines how to login to an account at Garnolio forum, Mantis, etc.
    /// </summary>
    public static class Login
    {
        /// <summary>
        /// Gets the login that authenticates at the Nikonian's gallery backend.
        /// </summary>
        public static ILogin GetLogin()
        {
            var baseUrl = Properties.Settings.Default.GalleriesBaseUrl;
            return new CookieLogin(baseUrl);
        }

        /// <summary>
        /// The Mantis base URL is passed as a delegate, not a string, so its value is not fixed
        /// when the login is created.
        /// </summary>
        public static ILogin GetMantisLogin(Func<string> mantisBaseUrl)
        {
            return new MantisLogin(mantisBaseUrl);
        }
    }
}
