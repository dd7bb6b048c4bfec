using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using EvmeLio.UI;

namespace EvmeLio
{
    /// <summary>
    /// Performs cookie authentication.
    /// </summary>
    public class CookieLogin : ILogin
    {
        /// <summary>
        /// The cookie value.
        /// </summary>
        private string loginCookie;

        /// <summary>
        /// The base URL.
        /// </summary>
        private string baseUrl = "http://images.photogallery.example";

        /// <summary>
        /// Initializes a new instance of the <see cref="CookieLogin"/> class.
        /// </summary>
        /// <param name="baseUrl">The base URL.</param>
        public CookieLogin(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        /// <summary>
        /// Ensures the logged in.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns></returns>
        LoginStatus ILogin.EnsureLoggedIn(GarnolioCredentials credentials)
        {
            // Every call posts the login form again, so each EnsureLoggedIn costs a round trip
            // even when a cookie is already held.
            LoginStatus loginStatus = LoginToGalleries(credentials.LoginName, credentials.Password);
            return loginStatus;
        }

        /// <summary>
        /// Gets the login cookie.
        /// </summary>
        /// <returns></returns>
        public string GetLoginCookie()
        {
            return loginCookie;
        }

        /// <summary>
        /// Posts the login form and keeps only the dccookie pair from Set-Cookie. Returns Failed
        /// when the page reports an invalid login or no such cookie is set.
        /// </summary>
        private LoginStatus LoginToGalleries(string userName, string password)
        {
            string setCookieHeader;
            string url = baseUrl + "/galleries/misc.php";
            var data = new NameValueCollection
            {
                {"authuser", userName},
                {"password", password},
                {"action", "login"},
                {"url", "/galleries/index.php"},
            };

            using (var web = new WebClient())
            {
                byte[] response = web.UploadValues(url, "POST", data);
                string source = Encoding.UTF8.GetString(response);

                // Failure is detected only by the text "Invalid login" in the returned page; any
                // other page counts as success.
                if (!IsLoggedIn(source))
                {
                    loginCookie = null;
                    return LoginStatus.Failed;
                }
                // Cookie comes with some additional unneeded data
                setCookieHeader = web.ResponseHeaders["Set-Cookie"];
                // Without a dccookie entry the Substring below would start at -1 and throw, so
                // Failed is returned first. Example: "dccookie=abc; path=/" is stored as
                // "dccookie=abc;".
                if (setCookieHeader == null || setCookieHeader.IndexOf("dccookie") < 0)
                {
                    return LoginStatus.Failed;
                }
            }

            // Strip the cookie
            loginCookie = setCookieHeader.Substring(setCookieHeader.IndexOf("dccookie")).Split(';')[0] + ";";
            return LoginStatus.OK;
        }

        private bool IsLoggedIn(string html)
        {
            bool isLoggedIn = html.IndexOf("Invalid login") == -1;
            return isLoggedIn;
        }
    }
}
