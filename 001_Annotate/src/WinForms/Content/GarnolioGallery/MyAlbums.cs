/*
 * Lists albums from a web gallery and turns each album's thumbnails into local temporary files.
 * MyAlbums yields two AlbumContent entries with fixed ids. AlbumContent.GetFileNames asks a shared
 * ThumbnailUrlExtractor for thumbnail URLs and downloads each one in turn. The extractor fetches
 * gallery index pages under the base URL from application settings, pulls image links out of the
 * HTML with regular expressions, and follows the next-page link until none remains.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Net;
using Annotate.Core.Util;

namespace Annotate.WinForms.Content.GarnolioGallery {
    public class MyAlbums : PictureListBase {


        public override bool HasSubFolders {
            get {
                return true;
            }
        }

        public override IEnumerable<IPictureList> SubFolders {
            get {
                yield return new AlbumContent("Fake album", 9128);
                yield return new AlbumContent("Fake album 2", 9290);
            }
        }

        public override List<string> GetFileNames() {
            return new List<string>();
        }

        public MyAlbums(string description)
            : base(description) {
        }

    }

    public class AlbumContent : PictureListBase {
        int albumId;

        public AlbumContent(string description, int albumId)
            : base(description) {
            this.albumId = albumId;
        }

        /// <summary>
        /// Downloads one thumbnail at a time as the extractor yields it, so index pages are fetched
        /// while this loop runs. A failed request throws out of the method, and the temporary files
        /// already made are not returned.
        /// </summary>
        public override List<string> GetFileNames() {
            List<string> list = new List<string>();
            IEnumerable<string> urls = extractor.ListThumbnailUrls(albumId);
            using (WebClient client = new WebClient()) {
                foreach (string uri in urls) {
                    byte[] data = client.DownloadData(uri);
                    TemporaryFile tempFile = TemporaryFile.Create(data);
                    list.Add(tempFile.FullPath);
                }
            }
            return list;
        }

        /// <summary>
        /// Shared by all AlbumContent instances, so they reuse its single WebClient for the index
        /// pages.
        /// </summary>
        static ThumbnailUrlExtractor extractor = new ThumbnailUrlExtractor();
    }
}

public class ThumbnailUrlExtractor {
    WebClient client = new WebClient();

    static string baseUrl = Annotate.WinForms.Properties.Settings.Default.GalleriesBaseUrl;

    /// <summary>
    /// Matches the exact img markup of a gallery thumbnail, including the two spaces before src.
    /// The base URL is escaped so its dots and slashes match literally.
    /// </summary>
    static Regex indexItemRegex = new Regex(
        @"<img border=""0""  src=""(?<link>" + Regex.Escape(baseUrl) + @"/galleries/data/\d+/thumbs/[^""]+)"" alt=""(?<alt>[^""]+)"" />"
        , RegexOptions.Compiled | RegexOptions.Singleline
        );

    static Regex indexNextPageRegex = new Regex(
        @"<a href=""(?<link>" + Regex.Escape(baseUrl) + @"/galleries/showgallery\.php/cat/(?<catId>\d+)/page/(?<pageIndex>\d+))"">&raquo;</a>"
        , RegexOptions.Compiled | RegexOptions.Singleline
        );

    /// <summary>
    /// Lazy iterator: nothing is downloaded until enumeration starts, and each page is fetched only
    /// after the links of the previous one have been consumed. Example: album 9128 starts at
    /// baseUrl/galleries/showgallery.php/cat/9128. If that page has a » link to
    /// .../cat/9128/page/2, the loop fetches that page next, and it stops at the first page without
    /// such a link.
    /// </summary>
    public IEnumerable<string> ListThumbnailUrls(int albumId) {
        string indexUrlFormat = baseUrl + "/galleries/showgallery.php/cat/{0}";
        string navigationUrl = string.Format(indexUrlFormat, albumId);

        while (true) {
            string pageContent = client.DownloadString(navigationUrl);
            Match indexItemMatch = indexItemRegex.Match(pageContent);
            while (indexItemMatch.Success) {
                string link = indexItemMatch.Groups["link"].Value;

                yield return link;

                indexItemMatch = indexItemMatch.NextMatch();
            }
            Match indexNextPageMatch = indexNextPageRegex.Match(pageContent);

            if (!indexNextPageMatch.Success) {
                break;
            }

            navigationUrl = indexNextPageMatch.Groups["link"].Value;
        }
    }
}
