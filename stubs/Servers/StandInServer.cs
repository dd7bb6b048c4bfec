// Stand-in, shared part of the stand-in servers (GalleryServer, MantisServer, …): an HttpListener on
// 127.0.0.1 that hands each request, with its body, query, form fields, uploaded files and cookies, to
// the server's Answer. Requests are answered one at a time, so the servers' state needs no locks.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.Servers
{
    /// <summary>
    /// Start opens the listener and a background thread that loops on GetContext, queueing each
    /// context to the thread pool, until Dispose closes the listener and GetContext throws. Handle
    /// turns the request into a Request through Read, holds the lock while Answer runs, writes the
    /// returned bytes, answers 500 with the exception's message on any failure, and closes the
    /// response in every case. Read splits the Cookie header at ';' and '=' and copies the body. A
    /// multipart body is decoded as Latin-1 so that each char is one byte; parts with a filename go
    /// to Files and the rest to Form as UTF-8. Any other body is parsed as URL-encoded pairs.
    /// </summary>
    public class UploadedFile
    {
        public string FileName;
        public byte[] Contents;
    }

    public class Request
    {
        public string Method;
        public string Path;
        public string Root;
        public NameValueCollection Query;
        public NameValueCollection Form = new NameValueCollection();
        public Dictionary<string, UploadedFile> Files = new Dictionary<string, UploadedFile>();
        public Dictionary<string, string> Cookies = new Dictionary<string, string>();
        public byte[] Body = new byte[0];
    }

    public abstract class StandInServer : IDisposable
    {
        static readonly Encoding latin1 = Encoding.GetEncoding(28591);
        readonly HttpListener listener = new HttpListener();
        readonly object answering = new object();

        public int Port { get; private set; }

        protected StandInServer(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Answers one request: sets status and headers on the response and returns the body.
        /// </summary>
        protected abstract byte[] Answer(Request request, HttpListenerResponse response);

        protected static byte[] Html(HttpListenerResponse response, string body)
        {
            response.ContentType = "text/html; charset=utf-8";
            return Encoding.UTF8.GetBytes("<html><body>\n" + body + "\n</body></html>");
        }

        protected static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text);
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var request = Read(context.Request);
                byte[] body;
                lock (answering)
                    body = Answer(request, response);
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                var text = Encoding.UTF8.GetBytes(e.Message);
                response.OutputStream.Write(text, 0, text.Length);
            }
            finally
            {
                response.Close();
            }
        }

        static Request Read(HttpListenerRequest http)
        {
            var request = new Request
            {
                Method = http.HttpMethod,
                Path = http.Url.AbsolutePath,
                Root = "http://" + http.Url.Authority,
                Query = http.QueryString
            };
            // The gallery client sends the cookie as a raw header, "name=value;".
            foreach (var pair in (http.Headers["Cookie"] ?? "").Split(';'))
            {
                var at = pair.IndexOf('=');
                if (at > 0)
                    request.Cookies[pair.Substring(0, at).Trim()] = pair.Substring(at + 1).Trim();
            }
            if (!http.HasEntityBody)
                return request;
            byte[] body;
            using (var memory = new MemoryStream())
            {
                http.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            request.Body = body;
            var type = http.ContentType ?? "";
            if (type.StartsWith("multipart/form-data"))
                ReadMultipart(latin1.GetString(body), type.Substring(type.IndexOf("boundary=") + 9).Trim('"'), request);
            else
                foreach (var pair in Encoding.UTF8.GetString(body).Split('&'))
                {
                    var at = pair.IndexOf('=');
                    if (at > 0)
                        request.Form[WebUtility.UrlDecode(pair.Substring(0, at))] = WebUtility.UrlDecode(pair.Substring(at + 1));
                }
            return request;
        }

        /// <summary>
        /// Splits a multipart body (read as Latin-1, one char a byte) at its delimiters: a part
        /// runs from the line after "--boundary" to the CR LF before the next one.
        /// </summary>
        static void ReadMultipart(string body, string boundary, Request request)
        {
            var delimiter = "--" + boundary;
            var at = body.IndexOf(delimiter);
            while (at >= 0 && !body.Substring(at + delimiter.Length).StartsWith("--"))
            {
                var start = body.IndexOf("\r\n", at) + 2;
                var end = body.IndexOf("\r\n" + delimiter, start);
                if (end < 0)
                    throw new InvalidDataException("multipart body without a closing delimiter");
                var part = body.Substring(start, end - start);
                var headEnd = part.IndexOf("\r\n\r\n");
                var head = part.Substring(0, headEnd);
                var content = latin1.GetBytes(part.Substring(headEnd + 4));
                var name = Attribute(head, "name");
                var fileName = Attribute(head, "filename");
                if (fileName == null)
                    request.Form[name] = Encoding.UTF8.GetString(content);
                else
                    request.Files[name] = new UploadedFile { FileName = fileName, Contents = content };
                at = end + 2;
            }
        }

        static string Attribute(string head, string name)
        {
            var key = " " + name + "=\"";
            var at = head.IndexOf(key);
            if (at < 0)
                return null;
            at += key.Length;
            return head.Substring(at, head.IndexOf('"', at) - at);
        }
    }
}
