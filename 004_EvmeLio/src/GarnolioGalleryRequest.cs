/*
 * Sends one photo upload as a multipart POST to the upload page and reads back the HTML reply. The
 * constructor builds the request and copies the login cookie at that moment, so the login must be
 * done first. Callers write the body with WriteRequest and only then call GetResponse; each
 * instance carries exactly one request. GetPostBody builds the form fields for a photo, and
 * FormatYesNo gives the yes/no strings the forms use.
 */
using System.IO;
using System.Net;
using Annotate.Http;

namespace EvmeLio
{
    public class GarnolioGalleryRequest
    {
        private readonly ILogin login;
        private readonly HttpWebRequest webRequest;
        private const string defaultBaseUrl = "http://images.photogallery.example";
        
        public GarnolioGalleryRequest(ILogin login)
            : this(login, defaultBaseUrl)
        {
        }

        public GarnolioGalleryRequest(ILogin login, string baseUrl)
        {
            this.login = login;
            webRequest = GetWebRequest(baseUrl);
            // The cookie is read once here; a later login does not update this request.
            webRequest.Headers["Cookie"] = this.login.GetLoginCookie();
        }

        public string GetResponse()
        {
            using (var response = (HttpWebResponse)webRequest.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        public void WriteRequest(byte[] buffer)
        {
            // ContentLength has to be set before GetRequestStream is opened, because
            // HttpWebRequest rejects the change after that.
            webRequest.ContentLength = buffer.Length;

            using (var stream = webRequest.GetRequestStream())
            {
                stream.Write(buffer, 0, buffer.Length);
                stream.Flush();
            }
        }

        private static HttpWebRequest GetWebRequest(string baseUrl)
        {
            var request = (HttpWebRequest)WebRequest.Create(baseUrl + "/galleries/uploadphoto.php");
            // The boundary in this header must match the one PostData uses to separate the parts
            // of the body.
            request.ContentType = "multipart/form-data; boundary=" + PostData.boundary;
            request.Method = "POST";
            request.Headers["Origin"] = baseUrl;
            request.UserAgent = "Annotate uploader/1.0";
            request.Expect = null;
            return request;
        }

        public static PostData GetPostBody(UploadOptions options, string categoryID, string albumID, UI.Photo file)
        {
            var body = new PostData();
            body.AddField("category", categoryID);
            body.AddField("albumsel", albumID);
            string filePath = file.FullPath;
            // The whole file is read into memory and becomes one part of the body.
            byte[] bytes = File.ReadAllBytes(filePath);
            body.AddImageFile("theimage[]", filePath, bytes);
            body.AddField("deftitle", options.DefaultTitle);
            body.AddField("defdesc", options.DefaultDescription);
            body.AddField("keywords", options.Keywords);
            body.AddField("notify", FormatYesNo(options.NotifyReplies));
            body.AddField("ratings", FormatYesNo(options.AllowRating));
            body.AddField("comments", FormatYesNo(options.AllowComments));
            body.AddField("userid", options.UserID);
            body.AddField("process", "do");
            body.AddField("MAX_FILE_SIZE", "8192000");
            // Admins also send the uploader's login name and the dthumbs flag set to yes.
            if (options.IsAdmin)
            {
                body.AddField("upuser", options.UserName);
                body.AddField("dthumbs", FormatYesNo(true));
            }
            return body;
        }

        public static string FormatYesNo(bool value)
        {
            if (value) return "yes";
            return "no";
        }
    }
}
