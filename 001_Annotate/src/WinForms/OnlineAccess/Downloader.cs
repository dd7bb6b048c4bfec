/*
 * Downloads images into temporary files and returns their local paths, either straight from an
 * image URL or by fetching an HTML page and letting an extractor registered for that page's host
 * find the image URL in it. Each public call gets one web client from ProxyConfigurator and
 * disposes it afterwards. The HTML route uses that same client for both the page and the image.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using Annotate.Core.Util;
using Annotate.WinForms.Configuration;

namespace Annotate.WinForms.OnlineAccess
{
    public class Downloader
    {
        private Dictionary<string, UrlExtractor> wrappers = new Dictionary<string, UrlExtractor>();

        public Downloader()
        {
        }

        public void RegisterWrapper(string host, UrlExtractor wrapper)
        {
            // Keyed by the exact host string, so registering the same host again replaces the
            // earlier extractor.
            this.wrappers[host] = wrapper;
        }

        public string LoadPictureFromUrl(Uri url)
        {
            using (var wc = ProxyConfigurator.GetWebClient())
            {
                return DownloadImageFromUrl(wc, url);
            }
        }

        public string LoadPictureFromHtml(string htmlUrl, out Uri imageUrl)
        {
            var url = new Uri(htmlUrl);
            var host = url.Host;

            UrlExtractor extractor;
            // A host with no extractor downloads nothing and gives null for both the path and
            // imageUrl.
            if (wrappers.TryGetValue(host, out extractor))
            {
                using (var wc = ProxyConfigurator.GetWebClient())
                {
                    return DownloadImageFromHtmlSource(htmlUrl, extractor, wc, out imageUrl);
                }
            }
            else
            {
                imageUrl = null;
                return null;
            }
        }

        private string DownloadImageFromHtmlSource(string htmlUrl, UrlExtractor extractor, WebClient wc, out Uri imageUrl)
        {
            var htmlSource = wc.DownloadString(htmlUrl);
            var imageUrlString = extractor(htmlSource);

            // The extractor must return an absolute URL, or this constructor throws.
            imageUrl = new Uri(imageUrlString);
            return DownloadImageFromUrl(wc, imageUrl);
        }

        private string DownloadImageFromUrl(WebClient wc, Uri uri)
        {
            var lastSegment = uri.Segments[uri.Segments.Length - 1];
            var tf = TemporaryFile.Create(lastSegment);
            wc.DownloadFile(uri, tf.FullPath);

            return tf.FullPath;
        }
    }
}
