/*
 * Wraps an HttpWebRequest set up as a multipart POST whose boundary is the shared
 * PostData.boundary. Callers may set CookieContainer, then call WriteRequest with a PostData built
 * on that boundary. They then call GetResponse to send the request and read the reply as a string.
 */
using System.IO;
using System.Net;

namespace Annotate.Http
{
    public class MultiPartWebRequest
    {
        public CookieContainer CookieContainer
        {
            get { return request.CookieContainer; }
            set { request.CookieContainer = value; }
        }

        HttpWebRequest request;

        public MultiPartWebRequest(string url)
        {
            request = GetWebRequest(url);
        }

        /// <summary>
        /// Reads the whole response body as text; an error status makes HttpWebRequest.GetResponse
        /// throw a WebException.
        /// </summary>
        public string  GetResponse()
        {
            using (var response = (HttpWebResponse) request.GetResponse())
            {
                using (var rs = response.GetResponseStream())
                {
                    using (var sr = new StreamReader(rs))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// ContentLength has to be set before GetRequestStream is called, so the body is built in
        /// full first and written in one block.
        /// </summary>
        public void WriteRequest(PostData data)
        {
            var buffer = data.GetBuffer();
            request.ContentLength = buffer.Length;

            using (Stream dataStream = request.GetRequestStream())
            {
                dataStream.Write(buffer, 0, buffer.Length);
                dataStream.Flush();
            }
        }

        static HttpWebRequest GetWebRequest(string url)
        {
            var request = (HttpWebRequest) WebRequest.Create(url);
            request.ContentType = "multipart/form-data; boundary=" + PostData.boundary;
            request.Method = "POST";
            request.UserAgent = "Annotate uploader/1.0";
            request.Expect = null;
            return request;
        }
    }
}
