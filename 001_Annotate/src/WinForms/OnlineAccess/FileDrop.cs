/*
 * Turns Windows Forms drag-and-drop data into picture files the application can open. HandleDrop
 * treats the drop either as several files or as one item. For each item, GetDroppedFile finds a
 * local path and, where the data reveals one, a source Uri. That path comes from a dropped file
 * (copied to a temporary file or converted from .bmp), from raw FileContents bytes, or from a
 * download of an HTML fragment or URL. CreateFileRepresentation then stores any file that has a
 * source Uri in the WebContent folder for its shortened host name, deletes the file at the dropped
 * path and wraps the result in a DroppedPicture with a deferred loader.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Drop;
using Path = System.IO.Path;
using Annotate.WinForms.Drop.Garnolio;
using Annotate.Core.Util;
using Annotate.WinForms.ImageLoading.FileFormats;
using Annotate.Core.Export;
using Annotate.WinForms.FileFormats.RAW;
using System.Text.RegularExpressions;

namespace Annotate.WinForms.OnlineAccess
{
	public class FileDrop
	{
        private Downloader downloader = new Downloader();

        /// <summary>
        /// Host-keyed extractors consulted before falling back to genericFragmentExtractor in
        /// DownloadPictureFromHtmlFragmentUrl.
        /// </summary>
        private Dictionary<string, UrlExtractor> fragmentExtractors = new Dictionary<string, UrlExtractor>();

        private UrlExtractor genericFragmentExtractor;
        private PictureFactory pictureFactory;

        /// <summary>
        /// Delegate returning what user wants to do in case of file name conflict.
        /// </summary>
        public FileNameConflict FileNameConflict { get; set; }

        public FileDrop(PictureFactory pictureFactory)
        {
            this.pictureFactory = pictureFactory;
            genericFragmentExtractor = FragmentExtractor.ExtractImageSource;

            // Registers page extractors with the downloader for two hosts, each given as a
            // UrlExtractor.
            downloader.RegisterWrapper("images.garnolio.org", GarnolioGalleries.ExtractFromHtmlSource);
            downloader.RegisterWrapper("images.google.com", GoogleImageSearch.ExtractFromFragment);
        }

        private void RegisterFragmentWrapper(string host, UrlExtractor wrapper)
        {
            fragmentExtractors[host] = wrapper;
        }

	    /// <summary>
	    /// Accepts only plain file drops without "HTML Format". Returns the supported files in drop
	    /// order, an empty list if none are supported, or null for any other drop, so callers must
	    /// handle null.
	    /// </summary>
	    public List<string> GetDroppedFiles(DragEventArgs e)
	    {
	        if (e.Data.GetDataPresent(DataFormats.FileDrop) && e.Data.GetDataPresent("HTML Format") == false)
	        {
	            List<string> files = new List<string>();

	            string[] fileArray = (string[]) e.Data.GetData(DataFormats.FileDrop);
	            foreach (string filepath in fileArray)
	                if (IsSupportedFileType(filepath))
	                    files.Add(filepath);

	            return files;
	        }

	        return null;
	    }


        /// <summary>
        /// The index selects an entry only in the FileDrop array; the other sources ignore it. The
        /// result is null when nothing usable is found, and url stays null for local files.
        /// </summary>
        public string GetDroppedFile(DragEventArgs e, out Uri url, int index)
        {
            url = null;
            string path = null;

            // Firefox Web Browsers
            if (e.Data.GetDataPresent("application/x-moz-file-promise-url"))
            {
                // The URL is read as UTF-16 with trailing nulls trimmed and the ";annotated!"
                // marker removed. A later HTML branch may replace this url with the one from
                // GetSourceUri.
                string uri = Util.ExtractString(e, "application/x-moz-file-promise-url", Encoding.Unicode, '\0');
                uri = uri.Replace(";annotated!", "");

                url = new Uri(uri);
            }

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileArray = (string[]) e.Data.GetData(DataFormats.FileDrop);
                // Only emptiness is checked here; the index comes from HandleDrop, which passes 0
                // or a position inside this same array.
                if (fileArray.Length > 0 && IsSupportedFileType(fileArray[index]))
                {
                    path = fileArray[index];

                    // A RAW file without an installed WIC codec throws RawCodecNotFoundException
                    // before anything is copied.
                    if (RawConfiguration.HasSupportedExtension(path))
                    {
                        string extension = Path.GetExtension(path);
                        if (!WicCodecs.IsCodecAvailable(extension))
                        {
                            throw new RawCodecNotFoundException("WIC Codec for specified file extension is not installed", extension);
                        }
                    }

                    // A file that arrives together with HTML is a browser drag of its cached copy,
                    // and a browser may add a bracketed number to the name. It is copied to a
                    // temporary file so that the File.Delete in CreateFileRepresentation removes
                    // the copy rather than the browser's file.
                    if (e.Data.GetDataPresent("HTML Format"))
                    {
                        string fileName = RemoveIEBrackets(path);
                        url = GetSourceUri(e);
                        string tempFileName = Path.GetFileName(fileName);

                        TemporaryFile temporaryFile = TemporaryFile.Create(tempFileName);
                        File.Copy(path, temporaryFile.FullPath);
                        path = temporaryFile.FullPath;
                    }
                }
                else if (fileArray.Length > 0 && IsConvertibleFileType(fileArray[index]))
                {
                    // The converted file is named after the path of url, e.g. "/img/cat.bmp" gives
                    // "cat.jpg", or after the file itself when url is null.
                    path = ConvertToJpeg(fileArray[index], url);
                }
            }
            else
            {
                // Without a file list, raw FileContents bytes are tried first; a null result falls
                // through to the HTML and URL branches.
                string imagePath = e.Data.GetDataPresent("FileContents") ? StoreTemporaryFileAndGetPath(e) : null;
                if (imagePath != null)
                {
                    path = imagePath;
                    // The fragment is read as UTF-16, as in DownloadPictureFromHtmlFragmentUrl.
                    string fragment = e.Data.GetDataPresent("text/html") ? Util.ExtractString(e, "text/html", Encoding.Unicode) : null;
                    // The image source from the fragment, when present, becomes the url so the
                    // stored file is filed under that host.
                    string imageUrl = fragment != null ? FragmentExtractor.ExtractImageSource(fragment) : null;
                    if (!string.IsNullOrEmpty(imageUrl))
                        url = new Uri(imageUrl);
                }
                else if (e.Data.GetDataPresent("text/html"))
                {
                    // Downloads the picture named in the dropped HTML; path and url stay null when
                    // no image address is found.
                    path = DownloadPictureFromHtmlFragmentUrl(e, out url);
                }
                else if (e.Data.GetDataPresent("UniformResourceLocatorW"))
                {
                    path = DownloadPictureFromUrl(e, out url);
                }
            }
            return path;
        }

		
        private string ConvertToJpeg(string fileName, Uri uri)
        {
            Bitmap bitmap = new Bitmap(fileName); // `using` throws exception later

            string originalFileName = Path.GetFileNameWithoutExtension(uri != null ? uri.PathAndQuery : fileName);

            TemporaryFile temporaryFile = TemporaryFile.Create(originalFileName + ".jpg");
            string conversionPath = temporaryFile.FullPath;
            // Saved at quality 100 to keep as much of the bitmap's detail as possible.
            JpegRenderer.SaveJpeg(bitmap, conversionPath, quality: 100);
            return conversionPath;
        }

        private bool IsConvertibleFileType(string fileName)
        {
            // The ".bmp" comparison is exact and case-sensitive, so "pic.BMP" passes only if
            // pictureFactory supports it.
            return IsSupportedFileType(fileName) || Path.GetExtension(fileName) == ".bmp";
        }

        private string RemoveIEBrackets(string fileName)
        {
            // Strips a bracketed number before ".jpg", e.g. "cat[1].jpg" becomes "cat.jpg"; other
            // extensions are left unchanged.
            string s = Regex.Replace(fileName, @"\[[0-9]+\].jpg", ".jpg");
            return s;
        }

        private string DownloadPictureFromHtmlFragmentUrl(DragEventArgs e, out Uri uri)
        {
            string url = GetDroppedUrl(e);
            // new Uri throws on a malformed dropped URL, before any HTML is read.
            string hostName = new Uri(url).Host;
            string html = Util.ExtractString(e, "text/html", Encoding.Unicode);
            
            UrlExtractor extractor;
            if (!fragmentExtractors.TryGetValue(hostName, out extractor))
            {
                extractor = genericFragmentExtractor;
            }
            // An extractor that finds nothing returns "", which leads to null for both the path
            // and the uri.
            string imageUrl = extractor.Invoke(html);

            if (!string.IsNullOrEmpty(imageUrl))
		    {
		        uri = new Uri(imageUrl);
		        return downloader.LoadPictureFromUrl(uri);
		    } 

            uri = null;
		    return null;
        }

        private string DownloadPictureFromUrl(DragEventArgs e, out Uri url)
        {
            string uri = GetDroppedUrl(e);
            // The URL is first treated as a page. When the downloader returns null, the URL itself
            // is downloaded as the picture and becomes the reported url.
            string temp = downloader.LoadPictureFromHtml(uri, out url);
            if (temp == null)
            {
                url = new Uri(uri);
                return downloader.LoadPictureFromUrl(url);
            }
            return temp;
        }

        private string GetDroppedUrl(DragEventArgs e)
        {
            const string URL_W = "UniformResourceLocatorW";
            string imageUrl = Util.ExtractString(e, URL_W, Encoding.Unicode, '\0');
            return imageUrl;
        }

        /// <summary>
        /// In some cases (downloading picture from reddit preview) picture is stored in bytes and has no URL and file extension associated.
        /// 
        /// Method copies bytes to temporary file and tries to guess the extension.
        /// Unfortunately image extension is is available only when dragging one file.
        /// </summary>
        private string StoreTemporaryFileAndGetPath(DragEventArgs e)
        {
            // The cast requires the data to be a MemoryStream. A null stream, or a drop without a
            // recognizable ".jpg" name, returns null.
            using (var stream = (MemoryStream) e.Data.GetData("FileContents"))
			{
			    if (stream != null)
			    {
			        string targetFileName = GetTargetFileName(e);
			        if (targetFileName != null && targetFileName != "")
			        {
			            TemporaryFile temporaryFile = TemporaryFile.Create(targetFileName);
                        File.WriteAllBytes(temporaryFile.FullPath, stream.ToArray());
                        return temporaryFile.FullPath;
			        }
			    }
			}

            return null;
        }

        /// <summary>
        /// Tries to extract image extension as it's only 100% reliable way to guess it.
        /// </summary>
        private string GetTargetFileName(DragEventArgs e)
        {
            // firefox
            if (e.Data.GetDataPresent("UniformResourceLocator"))
            {
                // Read with Encoding.Default, since this overload passes no encoding, with
                // trailing nulls trimmed.
                var url = Util.ExtractString(e, "UniformResourceLocator", '\0');
                var filename = Path.GetFileName(url);

                if (filename != null && filename != "" && Path.GetExtension(filename).Equals(".jpg", StringComparison.InvariantCultureIgnoreCase))
                {
                    return filename;
                }
            }

            // chrome
			if (e.Data.GetDataPresent("HTML Format"))
			{
			    // Unlike the streamed formats, "HTML Format" is fetched directly as a string.
			    string fragment = (string) e.Data.GetData("HTML Format");
			    string url = FragmentExtractor.ExtractImageSource(fragment);
			    string filename = Path.GetFileName(url);

			    if (!string.IsNullOrEmpty(filename) && Path.GetExtension(filename).Equals(".jpg", StringComparison.InvariantCultureIgnoreCase))
			    {
			        return filename;
			    }
			}

            // IE
            if (e.Data.GetDataPresent("FileGroupDescriptorW"))
            {
                using (var stream = (MemoryStream) e.Data.GetData("FileGroupDescriptorW"))
                {
                    var descriptor = new FILEGROUPDESCRIPTORW(stream);
                    // Only the first descriptor entry is examined, which is why multi-file drops
                    // from this source cannot be named.
                    string name = descriptor.Names[0];
                    if (Path.GetExtension(name).Equals(".jpg", StringComparison.InvariantCultureIgnoreCase))
                        return name;
                }
            }

			return null;
        }

        // Gets the dragged item's source address, most commonly `http://images.garnolio.org/image.jpg`
        private Uri GetSourceUri(DragEventArgs args)
        {
            // The ANSI URL takes precedence over the wide one. The placeholder means callers never
            // receive null, so CreateFileRepresentation files such drops under "unknown.host".
            if (args.Data.GetDataPresent("UniformResourceLocator"))
            {
                var url = Util.ExtractString(args, "UniformResourceLocator", '\0');
                var uri = new Uri(url);
                return uri;
            }
            if (args.Data.GetDataPresent("UniformResourceLocatorW"))
            {
                var url = Util.ExtractString(args, "UniformResourceLocatorW", Encoding.Unicode, '\0');
                var uri = new Uri(url);
                return uri;
            }

            return new Uri("http://www.unknown.host/unknown-file");
        }

        #region validations

        public static bool HasExtension(string fileName, string[] extensions)
        {
            // Plain suffix match ignoring case: "a.JPG" matches {".jpg"}.
            return Array.Exists(extensions, ext => fileName.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase));
        }

        public bool IsSupportedFileType(string fileName)
        {
            string extension = Path.GetExtension(fileName);
            // The extension includes its dot, e.g. ".png", and may be empty for names without one.
            return pictureFactory.IsSupportedFileType(extension);
        }

        private bool IsSupportedFileType(string[] strings)
        {
            // Every file must be supported. An empty array yields true, which HandleDragEnter
            // avoids by checking the length first.
            return Array.TrueForAll(strings, IsSupportedFileType);
        }

        public bool IsSupportedFileType(DragEventArgs e)
        {
            // True only when the first entry of the file descriptor has a ".jpg" name; every other
            // drag returns false.
            if (e.Data.GetDataPresent("FileGroupDescriptorW"))
            {
				using (var stream = (MemoryStream) e.Data.GetData("FileGroupDescriptorW"))
				{
					var descriptor = new FILEGROUPDESCRIPTORW(stream);
					string name = descriptor.Names[0];
					if (Path.GetExtension(name).Equals(".jpg", StringComparison.InvariantCultureIgnoreCase))
						return true;
				}
            }

            return false;
        }

        #endregion

        /// <summary>
        /// This is an iterator, so each DroppedPicture is built only as the caller enumerates. For
        /// multiple files, the loop walks the full FileDrop array so that each index passed on
        /// matches that array; unsupported entries are skipped.
        /// </summary>
        public IEnumerable<DroppedPicture> HandleDrop(DragEventArgs args)
        {
            if (IsMultiFileDrop(args))
            {
                List<string> files = GetDroppedFiles(args);
                string[] fileArray = (string[]) args.Data.GetData(DataFormats.FileDrop);
                for (int i = 0; i < fileArray.Length; i++)
                {
                    if (files.Contains(fileArray[i]))
                        yield return CreateFileRepresentation(args, i);
                }
            }
            else
            {
                // Every other drop, including a single file, is handled as one item at index 0.
                yield return CreateFileRepresentation( args, 0);
            }
        }

        private bool IsMultiFileDrop(DragEventArgs args)
        {
            // Needs more than one file and no "HTML Format"; a browser drag carrying one cached
            // file goes through the single-item path.
            bool isMultiFileDrop = args.Data.GetDataPresent(DataFormats.FileDrop) && !args.Data.GetDataPresent("HTML Format");
            if (isMultiFileDrop)
            {
                var fileArray = (string[])args.Data.GetData(DataFormats.FileDrop);
                return fileArray.Length > 1;
            }

            return false;
        }

        private DroppedPicture CreateFileRepresentation(DragEventArgs args, int index)
        {
            Uri url;
            string filePath = GetDroppedFile(args, out url, index);

            if (url != null)
            {
                // The hostname is shortened by ExtractTLD, e.g. "images.garnolio.org" becomes
                // "garnolio.org", which names the WebContent folder.
                string hostname = Util.ExtractTLD(url);
                var webContent = new WebContent(hostname);
                string storedPath = webContent.StoreFile(filePath, ResolveFileNameConflict);
                // The dropped path is deleted after storing, so it must be a file this class may
                // remove, such as a temporary or downloaded copy.
                File.Delete(filePath);

                // The picture is created only when the delegate is invoked; the lambda captures
                // the stored path and source url.
                Core.Util.Func<Core.Domain.Picture> loadPicture = () => pictureFactory.CreatePictureRepresentation(storedPath, url);
                return new DroppedPicture(storedPath, loadPicture);
            }
            else
            {
                Core.Util.Func<Core.Domain.Picture> loadPicture = () => pictureFactory.CreatePictureRepresentation(filePath);
                return new DroppedPicture(filePath, loadPicture);
            }
        }

        /// <summary>
        /// When no handler is set this falls back to KeepBoth, so WebContent never reaches its
        /// no-copy path for a missing delegate.
        /// </summary>
        private OverwriteAction ResolveFileNameConflict(string filename, string hostname)
        {
            if (FileNameConflict != null)
                return FileNameConflict(filename, hostname);

            return OverwriteAction.KeepBoth;
        }
        
        public void HandleDragEnter(DragEventArgs e)
        {
            // Copy is offered only when every dropped file is supported; URL or raw-content drags
            // get Link, and any other drag leaves e.Effect unchanged.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var fileArray = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (fileArray.Length > 0 && IsSupportedFileType(fileArray))
                {
                    e.Effect = DragDropEffects.Copy;
                    return;
                }
            }

            if (e.Data.GetDataPresent("UniformResourceLocator") || e.Data.GetDataPresent("FileContents"))
            {
                e.Effect = DragDropEffects.Link;
            }
        }
	}
}
