/*
 * Reads and writes an image's metadata as XML through a web service. The image URL is reduced to a
 * key by UrlKeyMapping, UTF-8 encoded and URL-token encoded into entry/get/ and entry/post/ paths
 * resolved against the service base address. One WebClient from ProxyConfigurator, set to UTF-8,
 * serves every call and is released by Dispose.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.WinForms.Configuration;

namespace Annotate.WinForms.Export.XMP.Storage
{
    public class WebMetadataAccessor : MetadataAccessor
    {
        private readonly Uri wsUrl;
        private readonly string key;
        private readonly WebClient client;

        private string EncodedKey
        {
            get
            {
                // UrlTokenEncode produces base64 with "-" and "_" in place of "+" and "/", and
                // replaces the "=" padding with a count digit, so any key fits in one path
                // segment.
                return HttpServerUtility.UrlTokenEncode(Encoding.UTF8.GetBytes(key));
            }
        }

        private Uri GETUrl
        {
            get
            {
                // new Uri(base, relative) resolves against the base, so the base must end in a
                // slash for "entry/…" to be appended instead of replacing its last segment.
                return new Uri(wsUrl, string.Format("entry/get/{0}", EncodedKey));
            }
        }

        private Uri POSTUrl
        {
            get
            {
                return new Uri(wsUrl, string.Format("entry/post/{0}", EncodedKey));
            }
        }
        
        public WebMetadataAccessor(Uri wsUrl, Uri imageUrl)
        {
            this.wsUrl = wsUrl;
            key = ExtractKey(imageUrl);
            client = ProxyConfigurator.GetWebClient();
            client.Encoding = Encoding.UTF8;
        }

        private string ExtractKey(Uri imageUrl)
        {
            return UrlKeyMapping.Instance.GetKey(imageUrl);
        }

        public override void WriteMetadata(Metadata metadata)
        {
            string xmlString = metadata.ToXmlString();

            Uri wsUri = POSTUrl;
            NameValueCollection nameValueCollection = new NameValueCollection();
            nameValueCollection["value"] = xmlString;
            // The XML is sent as a form field named "value" in a URL-encoded POST body.
            client.UploadValues(wsUri, "POST", nameValueCollection);
        }

        public override void WriteMetadata(Metadata metadata, string path)
        {
            throw new NotImplementedException();
        }

        public override Metadata ReadMetadata()
        {
            // Network and HTTP errors arrive as WebException and, like an empty reply, give null.
            // Exceptions from parsing the XML are not caught here.
            try
            {
                Uri uri = GETUrl;
                var result = client.DownloadString(uri);

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                var metadata = Metadata.FromXmlString(result);
                return metadata;
            }
            catch (WebException)
            {
                return null;
            }
        }

        public override void Dispose()
        {
            client.Dispose();
        }

        public override void ClearMetadata()
        {
            throw new NotImplementedException();
        }
    }
}
