/*
 * Reads per-user facts from the gallery's upload page: the categories and albums a photo can go
 * to, whether the user is an admin, the user id and the largest allowed file size. The page is
 * downloaded once with the shared login cookie and cached in htmlSource, so every parser reads the
 * same copy until Reset clears it. Of these readers, only GetTargets first makes sure of a login,
 * and it throws AuthenticationException when that fails. The static helpers check file names
 * against the supported extensions.
 */
using System;
using System.Net;
using System.Security.Authentication;
using Annotate.Http.HTML;
using EvmeLio.UI;

namespace EvmeLio
{
    /// <summary>
    /// Contains info about user gallery.
    /// </summary>
    public class GalleryInfo
    {
        /// <summary>
        /// Matched as case-insensitive suffixes, so "photo.JPG" counts as ".jpg".
        /// </summary>
        private static readonly string[] supportedExtensions = new[] { ".jpg", ".jpeg", ".png", ".gif", ".mpeg", ".mpg", ".avi", ".asf", ".wmv", ".mov" };
        private readonly ILogin login;
        /// <summary>
        /// Cached upload page; null means the next GetSource call downloads it again.
        /// </summary>
        private string htmlSource;
        private readonly CredentialsGetter credentials;
        private string baseUrl;

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryInfo"/> class.
        /// </summary>
        /// <param name="login">The login mechanism.</param>
        public GalleryInfo(ILogin login, CredentialsGetter credentials, string baseUrl)
        {
            this.login = login;
            this.credentials = credentials;
            this.baseUrl = baseUrl;
        }

        public Quota GetQuota()
        {
            return new Quota(8000, 1024000000);    
        }

        /// <summary>
        /// Clears the cached page, for example after an album is created, so the next read lists
        /// the new album.
        /// </summary>
        public void Reset()
        {
            htmlSource = null;
        }
        private string GetSource()
        {
            if (htmlSource == null) {
                htmlSource = DownloadSource();
            }
            return htmlSource;
        }

        private string DownloadSource()
        {
            var url = baseUrl + "/galleries/uploadphoto.php";
            string source;
            using (var web = new WebClient())
            {
                // Sends the cookie held by the shared ILogin, so a login must have happened before
                // the first download.
                web.Headers["Cookie"] = login.GetLoginCookie();
                source = web.DownloadString(url);
            }
            return source;
        }

        /// <summary>
        /// Gets the targets.
        /// </summary>
        /// <returns></returns>
        public UploadTargets GetTargets()
        {
            LoginStatus loginStatus = login.EnsureLoggedIn(credentials());
            if (loginStatus != LoginStatus.OK) {
                throw new AuthenticationException();
            }
            string source = GetSource();
            return UploadTargetsParser.ParseHtml(source);
        }

        /// <summary>
        /// Determines whether this user is admin.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this user is admin; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAdmin()
        {
            string source = GetSource();            
            return HiddenFieldsParser.ParseIsAdmin(source);
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        /// <returns></returns>
        public string GetUserId()
        {
            string source = GetSource();
            return HiddenFieldsParser.ParseUserIdHiddenField(source);
        }

        public int GetMaxFileSize()
        {
            string source = GetSource();
            string value = FieldParser.ParseField(source, "MAX_FILE_SIZE");
            int size;
            if (int.TryParse(value, out size)) {
                return size;
            }
            // When the page has no parsable MAX_FILE_SIZE value, a fixed default size in bytes is
            // returned.
            return 8192000;
        }

        public static bool HasSupportedFileType(string fileName)
        {
            bool result = Array.Exists(supportedExtensions, delegate(string ext)
            {
                return fileName.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase);
            });
            return result;
        }

        public static bool ContainsSupportedFileType(string[] fileNames)
        {
            // True when at least one name has a supported extension; an empty array gives false.
            return Array.Exists(fileNames, HasSupportedFileType);
        }
    }
}
