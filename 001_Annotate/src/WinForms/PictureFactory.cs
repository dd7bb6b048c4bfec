/*
 * Maps file extensions to loaders that build Picture objects and answers which extensions are
 * supported. CreatePictureRepresentation picks a loader by the file's extension, runs it and
 * raises BeforePictureLoaded with the result. PSD, PDF and raw loaders return null unless expert
 * features are available, and the PDF loader asks PdfRendererNotReady handlers when renderer
 * prerequisites are missing. JPEG-family files with a URL may open as a web picture after a source
 * dialog; PNG files and bitmaps are stored as temporary JPEGs opened read-only.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;

namespace Annotate.WinForms {
    using Set = Annotate.Core.Util.Set<string>;

    public class PictureFactory : IPictureFactory {
        private readonly Annotate.Core.Util.Func<string, Uri, Dialogs.Source?> showSourceSelectionDialog;
        private Set supportedExtensions;
        public event EventHandler<TEventArgs<Annotate.Core.Domain.Picture>> BeforePictureLoaded;
        public event System.ComponentModel.CancelEventHandler PdfRendererNotReady;

        private IEnumerable<string> LoaderExtensions {
            get { return loaders.Keys; }
        }

        public Annotate.Core.Util.Set<string> SupportedExtensions {
            get {
                if (supportedExtensions == null) {
                    supportedExtensions = new Annotate.Core.Util.Set<string>(StringComparer.InvariantCultureIgnoreCase);
                    // Filled once from the loader keys, which are all set in the constructor, and
                    // compared ignoring case, so ".JPG" counts as supported.
                    supportedExtensions.AddMany(LoaderExtensions);
                }

                return supportedExtensions;
            }
        }

        /// <summary>
        /// Keys carry the leading dot, as Path.GetExtension returns extensions, and match ignoring
        /// case.
        /// </summary>
        private readonly Dictionary<string, Annotate.Core.Util.Func<string, Uri, Picture>> loaders = new Dictionary<string, Annotate.Core.Util.Func<string, Uri, Picture>>(StringComparer.InvariantCultureIgnoreCase);
        public PictureFactory(Annotate.Core.Util.Func<string, Uri, Dialogs.Source?> showSourceSelectionDialog) {
            this.showSourceSelectionDialog = showSourceSelectionDialog;
            InitLoaders();
        }

        private void OnPdfRendererNotReady(System.ComponentModel.CancelEventArgs e) {
            var h = PdfRendererNotReady;
            if (h != null) h(this, e);
        }

        private void OnBeforePictureLoaded(Picture p) {
            var h = BeforePictureLoaded;
            if (h != null) h(this, new TEventArgs<Annotate.Core.Domain.Picture>(p));
        }

        /// <summary>
        /// Its dialog delegate always answers Local, so a URL never yields a web picture through
        /// this instance.
        /// </summary>
        private static readonly IPictureFactory @default = new PictureFactory(delegate { return Dialogs.Source.Local; });

        /// <summary>
        /// Default PictureFactory, assuming all paths supplied as parameters
        /// to CreatePictureRepresentation are local to the machine.
        /// </summary>
        public static IPictureFactory Default { get { return @default; } }

        public bool IsSupportedFileType(FileInfo fi) {
            return IsSupportedFileType(fi.Extension);
        }

        public bool IsSupportedFileType(string @extension) {
            return SupportedExtensions.Contains(@extension);
        }

        #region Loaders
        private void InitLoaders() {
            loaders[".jpg"] = GetJpeg;
            loaders[".jpeg"] = GetJpeg;
            // PNG and TIFF share the JPEG loader; GetJpeg converts local PNG files first.
            loaders[".png"] = GetJpeg;
            loaders[".tif"] = GetJpeg;
            loaders[".tiff"] = GetJpeg;
            loaders[".psd"] = GetPsd;
            loaders[".pdf"] = GetPdf;

            // Raw extensions are added last, so a raw format equal to an earlier key would replace
            // that loader.
            foreach (string rawext in ImageLoading.FileFormats.RawConfiguration.SupportedRawFormats) {
                loaders[rawext] = GetRaw;
            }
        }

        private Picture GetPdf(string path, Uri url) {
            if (Activation.UI.TrialController.Instance.CheckExpertFeaturesAvailable()) {
                if (!ImageLoading.FileFormats.PDF.PdfRendererFactory.Instance.CheckPrerequisites()) {
                    var e = new System.ComponentModel.CancelEventArgs(false);
                    OnPdfRendererNotReady(e); //Sets e.Cancel
                    // Cancel works in reverse here: a handler that sets it to true lets loading go
                    // on despite missing prerequisites, while leaving it false makes the loader
                    // return null.
                    if (!e.Cancel) {
                        return null;
                    }
                }
                return new ImageLoading.FileFormats.PDF.PdfImage(path);
            } else {
                return null;
            }
        }

        private Picture GetPsd(string path, Uri url) {
            if (Activation.UI.TrialController.Instance.CheckExpertFeaturesAvailable()) {
                return new PsdImage(path);
            } else {
                return null;
            }
        }

        private Picture GetRaw(string fileName, Uri uri) {
            if (fileName == null) {
                return null;
            }
            if (Activation.UI.TrialController.Instance.CheckExpertFeaturesAvailable()) {
                return new FileFormats.RawImage(fileName);
            } else {
                return null;
            }
        }

        private Annotate.Core.Util.Func<string, Uri, Picture> GetLoader(string extension) {
            Annotate.Core.Util.Func<string, Uri, Picture> loader;
            // TryGetValue leaves the loader null for unknown extensions.
            loaders.TryGetValue(extension, out loader);
            return loader;
        }
        #endregion

        /// <summary>
        /// Creates a suitable Picture representation for a given file.
        /// Uses the file extension to figure out what type of Picture
        /// representation to provide.
        /// </summary>
        /// <param name="file">The file (with path) to open.</param>
        /// <returns>A Picture to work with.</returns>
        public Picture CreatePictureRepresentation(string file) {
            return CreatePictureRepresentation(file, null);
        }

        public Picture CreatePictureRepresentationFromClipboard(Bitmap pictureContents) {
            return CreatePictureRepresentationCropped(pictureContents, Properties.Resources.ClipboardImageName);
        }

        public Picture CreatePictureRepresentationCropped(Bitmap pictureContents, string fileName) {
            if (pictureContents == null) {
                return null;
            }
            // The bitmap is written to a temporary JPEG, passing quality 100, and the picture is
            // opened read-only over that temporary file.
            var tempFile = TemporaryFile.Create(fileName);
            JpegRenderer.SaveJpeg(pictureContents, tempFile.FullPath, 100);
            return new JpegImageXmp(tempFile.FullPath) { IsReadOnly = true };
        }

        public Picture CreatePictureRepresentation(string file, Uri url) {          
            if (file == null) {
                return null;
            }
            var extension = Path.GetExtension(file);
            var loader = GetLoader(extension);
            if (loader != null) {
                // The loader may return null when features are unavailable or the source choice is
                // cancelled; BeforePictureLoaded is still raised with that null.
                var result = loader(file, url);
                OnBeforePictureLoaded(result);
                return result;
            }
            // Any extension without a loader, including a file with no extension, throws here
            // instead of returning null.
            throw new ApplicationException(string.Format("Loader not found for extension '{0}'", extension));
        }

        public Picture CreatePictureRepresentationReadOnly(string path) {
            return new JpegImageXmp(path, FileAccess.Read);
        }

        private Picture GetJpeg(string file, Uri url) {
            if (url == null) {
                // Only local paths, with url null, get the PNG conversion; a PNG with a URL goes
                // through the source choice like a JPEG.
                if (Path.GetExtension(file).Equals(".png", StringComparison.InvariantCultureIgnoreCase)) {
                    //For faster loading, store as jpeg.
                    var name = Path.GetFileNameWithoutExtension(file);
                    var tempFile = TemporaryFile.Create(name + ".jpg");
                    // The source bitmap is disposed after saving; the returned picture uses only
                    // the temporary JPEG.
                    using (var b = new Bitmap(file)) {
                        JpegRenderer.SaveJpeg(b, tempFile.FullPath, 100);
                        return new JpegImageXmp(tempFile.FullPath) { IsReadOnly = true };
                    }

                } else {
                    return new JpegImageXmp(file);
                }
            } else {
                bool cancel;
                bool shouldAnnotateOnline = ShouldAnnotateOnline(file, url, showSourceSelectionDialog, out cancel);
                if (cancel) {
                    return null;
                } else if (shouldAnnotateOnline) {
                    return new JpegImageWeb(file, url);
                } else {
                    return new JpegImageXmp(file);
                }
            }
        }

        private static bool ShouldAnnotateOnline(string file, Uri url, Annotate.Core.Util.Func<string, Uri, Dialogs.Source?> showSourceSelectionDialog, out bool cancel) {
            cancel = false;
            // When online annotation is unavailable, no dialog is shown and the file opens
            // locally.
            if (!Core.Instrumentation.ApplicationCapabilities.OnlineAnnotation.Available) {
                return false;
            }
            var result = showSourceSelectionDialog(file, url);
            // A null dialog result sets cancel, which makes GetJpeg return null.
            if (result.HasValue) {
                if (result == Dialogs.Source.Web) {
                    return true;
                } else {
                    return false;
                }
            } else {
                cancel = true;
                return false;
            }
        }

        public List<string> GetSupportedFiles(string folderPath) {
            // Directory.GetFiles lists only the folder's top level, and the result keeps its
            // order.
            var filesInFolder = Directory.GetFiles(folderPath);
            var result = new List<string>(filesInFolder.Length);
            foreach (var file in filesInFolder) {
                if (IsSupportedFileType(Path.GetExtension(file))) {
                    result.Add(file);
                }
            }
            return result;
        }
    }
}
