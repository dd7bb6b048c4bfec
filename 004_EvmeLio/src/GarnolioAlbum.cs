/*
 * Creates an album on the gallery by posting a form to the user albums page with the login cookie,
 * after making sure the shared login succeeded.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Security.Authentication;
using EvmeLio.UI;

namespace EvmeLio
{
    public class GarnolioAlbum
    {
        private ILogin login;
        private CredentialsGetter credentials;
        private string baseUrl;

        public GarnolioAlbum(ILogin login, CredentialsGetter credentials, string baseUrl)
        {
            this.login = login;
            this.credentials = credentials;
            this.baseUrl = baseUrl;
        }

        public void CreateAlbum(AlbumInfo info)
        {
            var action = "/galleries/useralbums.php";
            var web = new WebClient();
            // A failed login throws AuthenticationException, which UploadController turns into its
            // LoginFailed event.
            LoginStatus loginStatus = login.EnsureLoggedIn(credentials());
            if (loginStatus != LoginStatus.OK) {
                throw new AuthenticationException();
            }
            web.Headers["cookie"] = login.GetLoginCookie();
            var values = new NameValueCollection();
            values.Add("albumname", info.Name);
            values.Add("albumdesc", info.Description);
            // The private flag is sent as "yes" or "no" through FormatYesNo.
            values.Add("isprivate", GarnolioGalleryRequest.FormatYesNo(info.Private));
            values.Add("ppaction", "addalbum");
            values.Add("do", "process");
            // The response body is discarded; only exceptions from UploadValues reach the caller.
            web.UploadValues(new Uri(baseUrl + action), "POST", values);
        }
    }
}
