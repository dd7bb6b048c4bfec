using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Export mode as the main window joins it: the export dialog in a window, the export
    /// controller with its modules, the module chooser on an icon list, and the file name asked in
    /// the save dialog.
    /// </summary>
    public class ExportTests : IClassFixture<ExportTests.ExportMode>, IDisposable
    {
        /// <summary>
        /// Made once, as the window makes them once: the controller registers its modules in the
        /// program-wide list that the module chooser offers.
        /// </summary>
        public class ExportMode : IDisposable
        {
            public readonly Form Window = new Form { ClientSize = new Size(1000, 700) };
            public readonly ExportDialog Dialog = new ExportDialog { Dock = DockStyle.Fill };
            public readonly ExportController Controller;

            public ExportMode()
            {
                // As MainForm's constructor does at every start: keywords are exported while
                // expert features are available.
                TrialController.Instance.StartTrial();
                Window.Controls.Add(Dialog);
                // The window lends the export dialog its annotation list on entering export mode.
                Dialog.AnnotationList = new AnnotationList();
                Controller = new ExportController(Dialog, new PreferencesControl());
                // Saving as a file was the module picked last; of the modules registered in the
                // program-wide list (other tests' windows register theirs too) the chooser takes
                // the latest with that ID, this controller's.
                AnnotateSettings.Default.RecentExportModuleID = "ExportJPEG";
                Dialog.Init(() => new IconListExportSelection(new IconList()));
                Window.Show();
            }

            public void Dispose()
            {
                Window.Dispose();
            }
        }

        readonly string dir = Path.Combine(Path.GetTempPath(), "annotate-export-" + Guid.NewGuid().ToString("N"));
        readonly PictureFactory factory = new PictureFactory((file, uri) => null);
        readonly Form window;
        readonly ExportDialog dialog;
        readonly ExportController controller;

        public ExportTests(ExportMode mode)
        {
            Directory.CreateDirectory(dir);
            window = mode.Window;
            dialog = mode.Dialog;
            controller = mode.Controller;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>A picture of noise (so JPEG quality shows in the size) with one note.</summary>
        Picture OpenAnnotatedPicture()
        {
            string path = Path.Combine(dir, "meadow.jpg");
            var random = new Random(1);
            using (var bitmap = new Bitmap(800, 600))
            {
                for (int y = 0; y < 600; y++)
                    for (int x = 0; x < 800; x++)
                        bitmap.SetPixel(x, y, Color.FromArgb(random.Next(256), 100, 60));
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            var picture = factory.CreatePictureRepresentation(path);
            picture.PreLoad();
            picture.Metadata.Layers[0].Add(new Annotation
            {
                RelativeX = 0.4, RelativeY = 0.4, RelativeWidth = 0.2, RelativeHeight = 0.2,
                Type = AnnotationType.NoteWithCoordinates, Text = "Old Oak"
            });
            return picture;
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Presses the export button; the save dialog that the file export opens is answered with
        /// the path.
        /// </summary>
        void Export(string path)
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    var name = form.Controls.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
                    var save = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Contains("Save"));
                    // Tried on each tick: the button takes the click once the dialog is on screen.
                    if (form != window && name != null && save != null)
                    {
                        name.Text = path;
                        save.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
            try
            {
                Find<Button>(dialog, "buttonExport").PerformClick();
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void PictureExportedInsideTheLayoutShowsItsNoteAndCarriesTheExportInformation()
        {
            var picture = OpenAnnotatedPicture();
            controller.LoadPicture(picture);
            Find<ComboBox>(dialog, "comboBoxLayouts").SelectedIndex = 1;
            Find<CheckBox>(dialog, "checkBoxLimitSize").Checked = false;
            string path = Path.Combine(dir, "inset.jpg");
            Export(path);

            using (var exported = new Bitmap(path))
            {
                // The inset layout draws the note's box inside the picture, at the note (a line of
                // credits may follow below the picture).
                int x = (int)(exported.Width * 0.4), y = (int)(exported.Width * 0.75 * 0.5);
                var boxEdge = Enumerable.Range(x - 8, 16).Select(i => exported.GetPixel(i, y))
                    .Count(c => c.GetBrightness() > 0.9);
                Assert.True(boxEdge > 0);
            }
            var metadata = factory.CreatePictureRepresentationReadOnly(path).Metadata;
            Assert.Equal("meadow.jpg", metadata.ExportInfo.OriginalFileName);
            Assert.NotNull(metadata.ExportInfo.ExportedOn);
            Assert.Equal("Old Oak", metadata.Layers[0].NotesWithCoordinates.Single().Text.Trim());
            Assert.Contains("<rdf:li>Old Oak</rdf:li>", Encoding.UTF8.GetString(File.ReadAllBytes(path)));
        }

        [Fact]
        public void SizeLimitLowersTheQualityUntilThePictureFits()
        {
            controller.LoadPicture(OpenAnnotatedPicture());
            Find<Button>(dialog, "buttonOriginalSize").PerformClick();
            Find<CheckBox>(dialog, "checkBoxLimitSize").Checked = false;
            string unlimited = Path.Combine(dir, "unlimited.jpg");
            Export(unlimited);
            Find<CheckBox>(dialog, "checkBoxLimitSize").Checked = true;
            Find<TextBox>(dialog, "textBoxSizeLimit").Text = "60";
            string limited = Path.Combine(dir, "limited.jpg");
            Export(limited);

            // The XMP packet is written into the file after the size is checked.
            byte[] bytes = File.ReadAllBytes(limited);
            string text = Encoding.ASCII.GetString(bytes);
            int packet = text.IndexOf("<?xpacket end") - text.IndexOf("<?xpacket begin");
            Assert.True(bytes.Length - packet < 60 * 1024);
            Assert.True(new FileInfo(unlimited).Length > 2 * bytes.Length);
        }
    }
}
