/*
 * Tests pictures entering the program from outside: a JPEG with EXIF and XMP keywords shown in the
 * info window, files dropped into the batch strip, a picture pasted from the X11 clipboard, and
 * stored web pictures that clash by name. The JPEG builder assembles a TIFF-structured EXIF block
 * by hand and splices it in right after the JPEG start marker. ShownTexts walks a control tree to
 * collect what its labels display, and two tests assert against that list. MakeFile gives each
 * source file its own temporary folder, so several sources can share one name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.View;
using Annotate.WinForms;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.OnlineAccess;
using Annotate.WinForms.Drop;
using Annotate.WinForms.Exif;
using SE.Halligang.CsXmpToolkit;
using SE.Halligang.CsXmpToolkit.Schemas;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Pictures that come in from outside (a JPEG with EXIF, dropped files) and what the window
    /// tells about them.
    /// </summary>
    public class PictureInTests
    {
        /// <summary>
        /// A small JPEG whose EXIF APP1 segment holds camera model, copyright, exposure time 1/250,
        /// f/2.8, ISO 400, focal length 50 mm and the copyright again as an ASCII user comment. libgdiplus writes no EXIF when it saves, so the
        /// segment is put together here, little-endian.
        /// </summary>
        internal static string MakeJpegWithExif(string model, string copyright)
        {
            // Offsets are counted from the start of this TIFF block, which is how EXIF offsets are
            // measured inside APP1.
            var tiff = new MemoryStream();
            var w = new BinaryWriter(tiff);
            byte[] modelBytes = Encoding.ASCII.GetBytes(model + "\0");
            byte[] copyrightBytes = Encoding.ASCII.GetBytes(copyright + "\0");
            // IFD0: model, copyright and the pointer to the EXIF IFD, then the two strings.
            uint strings = 8 + 2 + 3 * 12 + 4;
            uint exifIfd = strings + (uint)modelBytes.Length + (uint)copyrightBytes.Length;
            // Little-endian TIFF header; the first IFD starts at offset 8.
            w.Write(new byte[] { 0x49, 0x49, 0x2A, 0 });
            w.Write(8u);
            w.Write((ushort)3);
            WriteEntry(w, 0x0110, 2, (uint)modelBytes.Length, strings);
            WriteEntry(w, 0x8298, 2, (uint)copyrightBytes.Length, strings + (uint)modelBytes.Length);
            // A type 4 entry whose value is the EXIF IFD's offset.
            WriteEntry(w, 0x8769, 4, 1, exifIfd);
            w.Write(0u);
            w.Write(modelBytes);
            w.Write(copyrightBytes);
            // EXIF IFD: exposure time, f-number, ISO, focal length, user comment; the rationals
            // and the comment follow it.
            byte[] comment = Encoding.ASCII.GetBytes("ASCII\0\0\0" + copyright);
            // Rationals start after the 2-byte count, five 12-byte entries and the 4-byte next-IFD
            // offset: 73 + 66 = 139 in the example above.
            uint rationals = exifIfd + 2 + 5 * 12 + 4;
            w.Write((ushort)5);
            WriteEntry(w, 0x829A, 5, 1, rationals);
            WriteEntry(w, 0x829D, 5, 1, rationals + 8);
            // ISO fits inline: type 3, count 1, stored in the 4-byte field whose first two
            // little-endian bytes hold 400.
            WriteEntry(w, 0x8827, 3, 1, 400);
            WriteEntry(w, 0x920A, 5, 1, rationals + 16);
            WriteEntry(w, 0x9286, 7, (uint)comment.Length, rationals + 24);
            w.Write(0u);
            // Three 8-byte rationals at +0, +8 and +16: 1/250 s, 28/10 = f/2.8 and 50/1 = 50 mm;
            // the comment follows at +24.
            foreach (uint v in new uint[] { 1, 250, 28, 10, 50, 1 })
                w.Write(v);
            w.Write(comment);

            var jpeg = new MemoryStream();
            // A blank bitmap saved through System.Drawing supplies a valid JPEG to wrap.
            using (var bitmap = new Bitmap(32, 24))
                bitmap.Save(jpeg, ImageFormat.Jpeg);
            byte[] image = jpeg.ToArray();
            // The APP1 length counts its own 2 bytes, the 6-byte "Exif\0\0" header and the TIFF
            // block, but not the FF E1 marker; it is written big-endian as JPEG requires.
            int length = 2 + 6 + (int)tiff.Length;
            var file = new MemoryStream();
            // Only the 2-byte start-of-image marker comes before APP1; the rest of the original
            // JPEG follows unchanged.
            file.Write(image, 0, 2);
            file.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
            file.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
            tiff.WriteTo(file);
            file.Write(image, 2, image.Length - 2);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>
        /// Writes one 12-byte IFD entry: tag, type, count and a 4-byte value or offset, all
        /// little-endian.
        /// </summary>
        private static void WriteEntry(BinaryWriter w, ushort tag, ushort type, uint count, uint value)
        {
            w.Write(tag);
            w.Write(type);
            w.Write(count);
            w.Write(value);
        }

        /// <summary>
        /// Depth-first: each child's own text comes before its descendants' texts, and only Labels
        /// with non-empty text are yielded.
        /// </summary>
        private static IEnumerable<string> ShownTexts(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is Label && child.Text != "")
                    yield return child.Text;
                foreach (string text in ShownTexts(child))
                    yield return text;
            }
        }

        [Fact]
        public void InfoWindowShowsTheExifAndKeywordsOfAJpeg()
        {
            string path = MakeJpegWithExif("NIKON D70", "(c) Jane Roe");
            try
            {
                // The keywords go into the file's XMP before JpegImage opens it, so the window
                // reads them from disk.
                using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
                {
                    var keywords = new Iptc(xmp).Keywords;
                    keywords.Add("harbour");
                    keywords.Add("boats");
                    xmp.Save();
                }
                using (var picture = new JpegImage(path))
                using (var form = new ImageInfoForm())
                using (var pictureBox = new SmartPictureBox())
                {
                    var controller = new ImageInfoController(null, () => picture, () => form, pictureBox);
                    var author = new List<Credentials> { new Credentials("jane", "Jane Roe", "jane@example.org") };
                    // The author list supplies the "Annotated by" line checked below.
                    controller.SetPictureInfo(new PictureInfo(author, true, null), true);

                    var shown = new List<string>(ShownTexts(form));
                    // The model is written in capitals but expected in mixed case, so the display
                    // reformats it.
                    Assert.Contains("Nikon D70", shown);
                    // The exposure line joins ISO, focal length, f-number and shutter time from
                    // the EXIF IFD, separated by two spaces.
                    Assert.Contains("ISO 400  50 mm  f/2.8  1/250 s", shown);
                    Assert.Contains("(c) Jane Roe", shown);
                    Assert.Contains("Keywords: harbour, boats", shown);
                    Assert.Contains("Annotated by Jane Roe", shown);
                    Assert.Equal("(c) Jane Roe", ExifProvider.Instance.GetPictureMetadata(picture).Exif.Copyright);

                    // The next picture keeps the open window open.
                    controller.InfoFormVisible = true;
                    Assert.True(form.Visible);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Three files dropped as the window's DragDrop hands them on (MainForm.AddDroppedFiles):
        /// all three join the batch strip and the last one opens for annotation.
        /// </summary>
        [Fact]
        public void DroppedFilesJoinTheBatchAndTheLastOpens()
        {
            var files = new[] { MakeJpegWithExif("A", "a"), MakeJpegWithExif("B", "b"), MakeJpegWithExif("C", "c") };
            using (var program = new TestProgram())
            using (var strip = new PictureBrowser())
            {
                program.Window.Controls.Add(strip);
                strip.SetControlCreator(ControlFactory.CreateThumbnail);
                // A strip with a window handle, as in the shown window, takes the loaded pictures
                // on this thread.
                var handle = strip.Handle;
                var controller = program.Controller;
                var batch = new BatchController(strip, controller, program.Factory, program.Workflow, new ExportController(new ExportDialog(), new PreferencesControl()), program.Window);
                var fileDrop = new FileDrop(program.Factory);

                // The drop carries the paths under the FileDrop format, as a drag from a file
                // manager would.
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 10, 10, DragDropEffects.All, DragDropEffects.None);
                var dropped = new List<DroppedPicture>(fileDrop.HandleDrop(drop));
                // This mirrors the window: each file but the last is only added, and the last is
                // added and opened for annotation.
                for (int i = 0; i < dropped.Count; i++)
                {
                    if (i + 1 == dropped.Count)
                        batch.AddFileAnnotate(dropped[i].CreatePicture, dropped[i].Location);
                    else
                        batch.AddFile(dropped[i].CreatePicture, dropped[i].Location);
                }
                // Loading is asynchronous; pumping messages with DoEvents for up to 20 seconds
                // lets the results reach the strip and the controller on this thread.
                var until = DateTime.Now.AddSeconds(20);
                while ((batch.GetOpenedFiles().Length < 3 || !controller.IsPictureLoaded()) && DateTime.Now < until)
                    Application.DoEvents();

                // Order is ignored because the asynchronous loads may finish in any order.
                Assert.Equal(files.OrderBy(f => f), batch.GetOpenedFiles().OrderBy(f => f));
                // The strip's first child holds one thumbnail per dropped file.
                Assert.Equal(3, strip.Controls[0].Controls.Count);
                Assert.Equal(files[2], controller.LoadedFilePath);
                Assert.False(batch.CloseAllFiles());
                // Its loader stops, as the closing window stops it (AsyncOperations.StopAll).
                ((Annotate.WinForms.Content.Thumbnails.Async.IStop)typeof(BatchController).GetField("asyncLoader", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(batch)).Stop();
            }
            foreach (string file in files)
                File.Delete(file);
        }

        /// <summary>
        /// Ctrl+V in the window: the picture another program put on the X11 clipboard becomes a
        /// temporary JPEG; once that program has gone, the clipboard holds no picture.
        /// </summary>
        [Fact]
        public void PastedPictureComesFromTheClipboardOfAnotherProgram()
        {
            // A 40 × 30 PNG becomes the picture another process owns on the clipboard.
            string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bitmap = new Bitmap(40, 30))
                bitmap.Save(png, ImageFormat.Png);
            // With -quiet, xclip stays in the foreground serving the selection until it is killed,
            // so it holds the clipboard for the test.
            var owner = System.Diagnostics.Process.Start("xclip", "-quiet -selection clipboard -t image/png -i " + png);
            try
            {
                var clipboard = new WinClipboard();
                // The other process takes ownership asynchronously; polling for up to 5 seconds
                // waits until a bitmap is offered.
                var until = DateTime.Now.AddSeconds(5);
                while (!clipboard.HasBitmap && DateTime.Now < until)
                    System.Threading.Thread.Sleep(100);
                // The factory's creator returns null; only its clipboard method is handed on, and
                // the pasted picture's Location is the file written from the clipboard.
                Picture picture = ClipboardHelper.GetClipboardPicture(new PictureFactory((file, uri) => null).CreatePictureRepresentationFromClipboard, clipboard);
                using (var pasted = new Bitmap(picture.Location))
                    Assert.Equal(new Size(40, 30), pasted.Size);
            }
            finally
            {
                // Killing the owner and waiting for it to exit leaves the clipboard without an
                // owner, which the final assert checks.
                owner.Kill();
                owner.WaitForExit();
                File.Delete(png);
            }
            Assert.False(new WinClipboard().HasBitmap);
        }

        [Fact]
        public void NameClashOfAStoredWebPictureAppliesTheChoice()
        {
            string host = Guid.NewGuid().ToString("N") + ".example.org";
            var store = new WebContent(host);
            // The first store meets no clash, so no conflict handler is passed; its folder is
            // where every later copy of pic.jpg lands.
            string folder = Path.GetDirectoryName(store.StoreFile(MakeFile("pic.jpg", "old"), null));
            try
            {
                string stored = Path.Combine(folder, "pic.jpg");
                string askedFor = null;
                // Builds a conflict handler that records the path and host it was asked about and
                // answers with the given action.
                FileNameConflict choose(OverwriteAction action)
                {
                    return (file, hostName) => { askedFor = file + " " + hostName; return action; };
                }

                // KeepAndOpenOriginal returns the existing path and leaves its contents untouched.
                Assert.Equal(stored, store.StoreFile(MakeFile("pic.jpg", "new"), choose(OverwriteAction.KeepAndOpenOriginal)));
                Assert.Equal(stored + " " + host, askedFor);
                Assert.Equal("old", File.ReadAllText(stored));

                // KeepBoth stores the newcomer under the numbered name "pic (2).jpg" beside the
                // original.
                string second = store.StoreFile(MakeFile("pic.jpg", "new"), choose(OverwriteAction.KeepBoth));
                Assert.Equal(Path.Combine(folder, "pic (2).jpg"), second);
                Assert.Equal("old", File.ReadAllText(stored));
                Assert.Equal("new", File.ReadAllText(second));

                // Overwrite reuses the stored path and replaces its contents.
                Assert.Equal(stored, store.StoreFile(MakeFile("pic.jpg", "newer"), choose(OverwriteAction.Overwrite)));
                Assert.Equal("newer", File.ReadAllText(stored));
            }
            finally
            {
                // Deleting the store folder recursively removes both stored copies.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void NameClashDialogNamesTheSiteOverTheStoredPicture()
        {
            string path = MakeJpegWithExif("X", "Y");
            try
            {
                using (var dialog = new FileNameConflictDialog(path, "example.org"))
                {
                    // The dialog's text must name the host with its {0} placeholder filled in.
                    Assert.Contains(ShownTexts(dialog), text => text.Contains("example.org") && !text.Contains("{0}"));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Each call makes a fresh folder, so several source files can share the name pic.jpg
        /// without clashing before they reach the store.
        /// </summary>
        private static string MakeFile(string name, string contents)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, contents);
            return path;
        }
    }
}
