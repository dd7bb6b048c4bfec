using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using Annotate.WinForms.Content.Local;
using Annotate.WinForms.Content.Thumbnails.Persistence;
using Annotate.WinForms.Controllers.ViewMode;
using Xunit;

namespace Annotate.Tests
{
    public class BrowseTests
    {
        internal static string MakeJpeg(string folder, string name, int width, int height)
        {
            string path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        internal static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "browse-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void NavigatorStepsForwardAndBackWithWrapAndFollowsTheShownFile()
        {
            var n = new Navigator(new[] { "a.jpg", "b.jpg", "c.jpg" });
            Assert.Equal("a.jpg", n.CurrentFile);
            Assert.Equal("b.jpg", n.Next());
            Assert.Equal("c.jpg", n.Next());
            Assert.Equal("a.jpg", n.Next());
            Assert.Equal("c.jpg", n.Previous());
            Assert.Equal("b.jpg", n.Previous());

            // The view sets the file shown before it steps; an unknown file keeps the position.
            n.CurrentFile = "c.jpg";
            n.CurrentFile = "elsewhere.jpg";
            Assert.Equal("a.jpg", n.Next());
            Assert.Null(new Navigator(new string[0]).Next());
        }

        [Fact]
        public void ThumbnailsAre128PixelsAndKeptOnDisk()
        {
            // The cache is the program's own thumbnail folder: the data folder is left as it is,
            // since other tests point the process's data folder elsewhere while they run.
            string folder = MakeFolder();
            ThumbnailGenerator generator = null;
            try
            {
                string wide = MakeJpeg(folder, "wide.jpg", 400, 300);
                string tall = MakeJpeg(folder, "tall.jpg", 300, 400);
                generator = new ThumbnailGenerator();
                Assert.Equal(new Size(128, 96), generator.GetThumbnail(wide).Size);
                Assert.Equal(new Size(96, 128), generator.GetThumbnail(tall).Size);

                // The persistence worker writes both into the thumbnail cache; another storage
                // then finds them there.
                var storage = new PersistentStorage();
                Image kept = null;
                for (int i = 0; i < 100 && !storage.TryGetThumbnail(tall, out kept); i++)
                    Thread.Sleep(50);
                Assert.NotNull(kept);
                Assert.Equal(new Size(96, 128), kept.Size);
                kept.Dispose();
            }
            finally
            {
                if (generator != null)
                {
                    var worker = (ThumbPersistenceWorker)typeof(ThumbnailGenerator)
                        .GetField("persistence", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
                    worker.Stop();
                }
            }
        }
    }
}
