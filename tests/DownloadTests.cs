using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Annotate.WinForms.Drop.Garnolio;
using Annotate.WinForms.OnlineAccess;
using Xunit;

namespace Annotate.Tests
{
    public class DownloadTests
    {
        [Fact]
        public void DownloaderFindsThePictureInAPageThroughItsHostsExtractorAndDownloadsIt()
        {
            int port = 20000 + new Random().Next(20000);
            string root = "http://127.0.0.1:" + port + "/";
            byte[] picture = { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
            string page = "<script>window.clipboardData.setData(\"Text\", \"" + root + "full/pic.jpg\")</script>";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(root);
                listener.Start();
                new Thread(() =>
                {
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

                Assert.Equal(new Uri(root + "full/pic.jpg"), imageUrl);
                Assert.Equal("pic.jpg", Path.GetFileName(path));
                Assert.Equal(picture, File.ReadAllBytes(path));
            }
        }
    }
}
