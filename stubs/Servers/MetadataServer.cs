// Stand-in for the annotation web service (Settings.WebServiceUrl) that WebMetadataAccessor
// reads and writes the metadata of web pictures through: GET {service}entry/get/{key} answers
// the entry stored under key (empty when there is none), POST {service}entry/post/{key} stores the
// form field "value" under it. Entries stay in memory while the server runs.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Stubs.Servers
{
    public class MetadataServer : StandInServer
    {
        public readonly Dictionary<string, string> Entries = new Dictionary<string, string>();

        public MetadataServer(int port) : base(port)
        {
        }

        protected override byte[] Answer(Request request, HttpListenerResponse response)
        {
            // The service may sit below a path of its own: only the last three segments count.
            var segments = request.Path.Trim('/').Split('/');
            var n = segments.Length;
            if (n >= 3 && segments[n - 3] == "entry")
            {
                var key = segments[n - 1];
                if (segments[n - 2] == "get" && request.Method == "GET")
                {
                    string value;
                    Entries.TryGetValue(key, out value);
                    return Text(response, value ?? "");
                }
                if (segments[n - 2] == "post" && request.Method == "POST" && request.Form["value"] != null)
                {
                    Entries[key] = request.Form["value"];
                    return Text(response, "OK");
                }
            }
            response.StatusCode = 404;
            return Text(response, "not found");
        }

        static byte[] Text(HttpListenerResponse response, string text)
        {
            response.ContentType = "text/plain; charset=utf-8";
            return Encoding.UTF8.GetBytes(text);
        }
    }
}
