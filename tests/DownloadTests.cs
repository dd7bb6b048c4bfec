/*
 * Tests getting pictures from the web against local HTTP listeners, each answering a fixed number
 * of requests on a background thread. A gallery page must lead, through the extractor registered
 * for its host, to the picture's address and a download. Dropped data is checked twice: a link to
 * download and store under its host's folder, and bytes that come with their address. Notes saved
 * through a web-backed picture must be read back by a second representation from a local metadata
 * server; a save to an unreachable service must throw. Settings and files that the tests change
 * are restored or deleted afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms;
using Annotate.WinForms.Content;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Drop.Garnolio;
using Annotate.WinForms.OnlineAccess;
using Annotate.WinForms.Properties;
using Stubs.Servers;
using Xunit;

namespace Annotate.Tests
{
    public class DownloadTests
    {
        [Fact]
        public void DownloaderFindsThePictureInAPageThroughItsHostsExtractorAndDownloadsIt()
        {
            // Random.Next(20000) gives 0 to 19999, so the port lies between 20000 and 39999.
            int port = 20000 + new Random().Next(20000);
            string root = "http://127.0.0.1:" + port + "/";
            byte[] picture = { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
            // The picture's address appears only inside a script call, so the extractor has to
            // pull it out of the HTML.
            string page = "<script>window.clipboardData.setData(\"Text\", \"" + root + "full/pic.jpg\")</script>";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(root);
                listener.Start();
                new Thread(() =>
                {
                    // Two requests are served, the page and then the picture; any path other than
                    // /full/pic.jpg gets the page.
                    for (int i = 0; i < 2; i++)
                    {
                        var context = listener.GetContext();
                        byte[] body = context.Request.Url.AbsolutePath == "/full/pic.jpg" ? picture : Encoding.UTF8.GetBytes(page);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();

                var downloader = new Downloader();
                downloader.RegisterWrapper("127.0.0.1", GarnolioGalleries.ExtractFromHtmlSource);
                Uri imageUrl;
                string path = downloader.LoadPictureFromHtml(root + "gallery/page.php", out imageUrl);

                // imageUrl is the extracted address, and the saved file keeps the name from the
                // end of that URL.
                Assert.Equal(new Uri(root + "full/pic.jpg"), imageUrl);
                Assert.Equal("pic.jpg", Path.GetFileName(path));
                Assert.Equal(picture, File.ReadAllBytes(path));
            }
        }

        [Fact]
        public void DroppedLinkIsDownloadedStoredUnderItsDomainAndOpenedAsTheUserChooses()
        {
            int port = GalleryTests.FreePort();
            // A fresh Guid in the name keeps this drop from meeting a file stored by an earlier
            // run.
            string url = "http://localhost:" + port + "/pics/drop-" + Guid.NewGuid().ToString("N") + ".jpg";
            byte[] picture = { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://localhost:" + port + "/");
                listener.Start();
                new Thread(() =>
                {
                    // Only one request is answered, for the first drop; the second drop's address
                    // gives no port, so it never reaches this listener.
                    var context = listener.GetContext();
                    context.Response.OutputStream.Write(picture, 0, picture.Length);
                    context.Response.Close();
                }) { IsBackground = true }.Start();

                // A link dropped from a browser on Windows.
                var data = new DataObject();
                // The address is UTF-16 with a terminating null character, as this clipboard
                // format holds it.
                data.SetData("UniformResourceLocatorW", new MemoryStream(Encoding.Unicode.GetBytes(url + "\0")));
                Uri asked = null;
                // The callback records the link the factory asks about and answers Source.Local,
                // so the stored file opens as the JpegImageXmp checked below.
                var fileDrop = new FileDrop(new PictureFactory((file, link) => { asked = link; return Source.Local; }));
                var dropped = Assert.Single(fileDrop.HandleDrop(new DragEventArgs(data, 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link)));

                // Downloads land in the local web content folder, in a subfolder named after the
                // host, under the URL's file name.
                string stored = Path.Combine(LocalFolders.GetAndCreateLocalWebContentDir(), "localhost", Path.GetFileName(url));
                Assert.Equal(stored, dropped.Location);
                Assert.Equal(picture, File.ReadAllBytes(stored));
                Assert.IsType<JpegImageXmp>(dropped.CreatePicture());
                Assert.Equal(new Uri(url), asked);
                File.Delete(stored);

                // The picture's bytes dropped with their address but no HTML, as Firefox hands them over.
                var bytes = new DataObject();
                bytes.SetData("FileContents", new MemoryStream(picture));
                // The address format here is ASCII, again ending in a null character.
                bytes.SetData("UniformResourceLocator", new MemoryStream(Encoding.ASCII.GetBytes("http://localhost/pics/cat.jpg\0")));
                var raw = Assert.Single(fileDrop.HandleDrop(new DragEventArgs(bytes, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
                Assert.Equal(picture, File.ReadAllBytes(raw.Location));
            }
        }

        [Fact]
        public void PictureAnnotatedOnlineKeepsItsNotesInTheWebService()
        {
            // A Guid name lets the final search for .temp copies match only this picture's files.
            string jpeg = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            using (var bitmap = new Bitmap(80, 60))
                bitmap.Save(jpeg, ImageFormat.Jpeg);
            var imageUrl = new Uri("http://photos.example.org/album/" + Path.GetFileName(jpeg));
            using (var server = new MetadataServer(GalleryTests.FreePort()))
            {
                server.Start();
                // The service address is read when saving, so changing it here redirects the
                // saves; the finally block reloads the settings to undo it.
                Settings.Default["WebServiceUrl"] = "http://127.0.0.1:" + server.Port + "/annotations/";
                try
                {
                    // Source.Web makes the factory give a JpegImageWeb, whose notes are kept by
                    // the service.
                    var factory = new PictureFactory((file, link) => Source.Web);
                    var picture = factory.CreatePictureRepresentation(jpeg, imageUrl);
                    Assert.IsType<JpegImageWeb>(picture);
                    Assert.NotNull(picture.Contents);
                    var layer = new Layer { ID = "layer-1", Author = new Credentials("ann", "Ann Smith", "ann@example.org") };
                    layer.Add(new Annotation { Type = AnnotationType.Box, Text = "seen online", RelativeX = 0.5, RelativeY = 0.5, RelativeWidth = 0.1, RelativeHeight = 0.1 });
                    picture.Metadata.AddLayer(layer);
                    picture.Save();

                    // One save makes exactly one server entry, and a new representation of the
                    // same file and URL reads the note back from it.
                    Assert.Single(server.Entries);
                    var again = factory.CreatePictureRepresentation(jpeg, imageUrl);
                    Assert.Contains("seen online", again.Metadata.Layers.Single(l => l.ID == "layer-1").Annotations.Select(a => a.Text));

                    // With the service out of reach, a save fails aloud instead of passing for done.
                    Settings.Default["WebServiceUrl"] = "http://127.0.0.1:" + GalleryTests.FreePort() + "/annotations/";
                    Assert.ThrowsAny<WebException>(() => picture.Save());

                    // Disposed, the pictures delete the editing copies of the file.
                    again.Dispose();
                    picture.Dispose();
                    // Each representation made an editing copy named after the file with a .temp
                    // ending; once both are disposed, none may remain.
                    Assert.Empty(Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(jpeg) + "*.temp"));
                }
                finally
                {
                    // Reload drops the changed WebServiceUrl, so tests that run later see the
                    // saved settings again.
                    Settings.Default.Reload();
                    File.Delete(jpeg);
                }
            }
        }
    }
}
