/*
 * Drives the windows of the Mantis export against a MantisServer started on a free loopback port
 * with one user, one project and one category. A test makes a blocking call, Export or
 * GetGalleryCredentials. It answers the windows that call opens from a WinForms timer ticking in
 * their message loop, with one action per tick, and closes them after a time limit. The export
 * test replaces the module's options file, the plug-in list and the browser setting, and puts them
 * back in finally.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Content;
using Annotate.WinForms.Export.Modules;
using Annotate.WinForms.Export.Modules.Mantis;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Uploader;
using EvmeLio;
using EvmeLio.UI;
using Stubs.Servers;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The Mantis export's windows against the Mantis stand-in on a free loopback port: the login
    /// window with MantisLogin, joined by LoginController as UploadToMantisBase joins them.
    /// </summary>
    public class MantisExportTests : IDisposable
    {
        readonly MantisServer server;
        readonly string baseUrl;

        public MantisExportTests()
        {
            server = new MantisServer(GalleryTests.FreePort());
            server.AddUser("reporter", "secret");
            // The only project and category, so index 0 in the upload window's lists selects them.
            server.AddCategory(server.AddProject("Website"), "Layout");
            server.Start();
            // The trailing slash matters, because the expected issue page is this URL followed
            // directly by view.php.
            baseUrl = "http://127.0.0.1:" + server.Port + "/";
        }

        public void Dispose()
        {
            server.Dispose();
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A picture whose title holds the enabling code, loaded through the factory with the
        /// main window's plug-in loader, turns the Mantis export on; its export files a report
        /// with the rendered JPEG in the project and category chosen in the upload window, and
        /// the new issue's page goes to the browser chosen in the preferences.
        /// </summary>
        [Fact]
        public void EnablingPictureExportsAReportWithItsJpegAndOpensTheIssuePage()
        {
            string data = LocalFolders.GetAndCreateMantisDir();
            string optionsFile = Path.Combine(data, "options.xml");
            string modulesFile = Path.Combine(LocalFolders.GetPluginsDir(), "exportmodules.xml");
            // Keeps null for a file that does not exist, so finally can rewrite or delete each
            // file exactly as it was found.
            var saved = new[] { optionsFile, modulesFile }.ToDictionary(f => f, f => File.Exists(f) ? File.ReadAllBytes(f) : null);
            string browserBefore = AnnotateSettings.Default.BrowserPath;
            string opened = Path.GetTempFileName(), browser = Path.GetTempFileName();
            // The browser set below is this shell script. It writes its first argument, the URL to
            // open, into the opened file, which the test reads at the end.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            // The test waits for chmod to finish so the script is executable before anything runs
            // it.
            Process.Start("chmod", "+x " + browser).WaitForExit();
            string jpeg = Path.Combine(Path.GetTempPath(), "bug-" + Guid.NewGuid().ToString("N") + ".jpg");
            using (var bmp = new Bitmap(64, 48))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.SkyBlue);
                bmp.Save(jpeg, ImageFormat.Jpeg);
            }
            try
            {
                // The run starts without stored options and without a stored module list.
                File.Delete(optionsFile);
                File.Delete(modulesFile);
                AnnotateSettings.Default.BrowserPath = browser;
                TrialController.Instance.StartTrial();
                var written = PictureFactory.Default.CreatePictureRepresentation(jpeg);
                written.PreLoad();
                var first = written.Metadata.Layers[0];
                // The enabling code goes into the title annotation, and Save writes it into the
                // file for the second factory to read.
                first.GetAnnotationByType(AnnotationType.TitleAnnotation).Text = MantisModule.EnablingCode;
                first.Add(new Annotation { Type = AnnotationType.Note, Text = "Cut off", RelativeWidth = 0.2, RelativeHeight = 0.2 });
                written.Save();
                new MantisOptions { BaseUrl = baseUrl }.Save();

                // A separate factory with the module's inspector added. IsEnabled turns true only
                // when this factory reads the saved picture.
                var factory = new PictureFactory(null);
                new PluginLoader(factory).Add(MantisModule.InspectPicture);
                Assert.False(MantisModule.IsEnabled);
                var picture = factory.CreatePictureRepresentation(jpeg);
                Assert.True(MantisModule.IsEnabled);

                picture.PreLoad();
                var options = RenderOptions.Create(SystemFonts.DefaultFont, 14, picture);
                options.LoadedFileName = Path.GetFileName(jpeg);
                options.FileSizeLimit = -1;
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                int ticks = 0;
                bool loggedIn = false, projectChosen = false, categoryChosen = false, sent = false;
                // Takes one action per tick, in order: log in once, then pick project 0 once its
                // list is enabled and filled, then category 0, then press upload, and finally
                // press the same button again once it shows the OK text. The else-if chain keeps
                // each step on a later tick than the one before.
                timer.Tick += (s, e) =>
                {
                    var login = Application.OpenForms.OfType<GalleryLoginForm>().FirstOrDefault();
                    var upload = Application.OpenForms.OfType<MantisUploadForm>().FirstOrDefault();
                    if (login != null && !loggedIn)
                    {
                        Find<TextBox>(login, "textBoxLogin").Text = "reporter";
                        Find<TextBox>(login, "textBoxPass").Text = "secret";
                        Find<Button>(login, "buttonLogin").PerformClick();
                        loggedIn = true;
                    }
                    else if (upload != null)
                    {
                        var projects = Find<ComboBox>(upload, "comboBoxProjects");
                        var categories = Find<ComboBox>(upload, "comboBoxCategories");
                        var button = Find<Button>(upload, "buttonUpload");
                        if (!projectChosen && projects.Enabled && projects.Items.Count > 0)
                        {
                            projects.SelectedIndex = 0;
                            projectChosen = true;
                        }
                        else if (projectChosen && !categoryChosen && categories.Enabled && categories.Items.Count > 0)
                        {
                            categories.SelectedIndex = 0;
                            categoryChosen = true;
                        }
                        else if (categoryChosen && !sent && button.Enabled)
                        {
                            button.PerformClick();
                            sent = true;
                        }
                        else if (sent && button.Enabled && button.Text == Resources.OKText)
                            button.PerformClick();
                    }
                    // After 300 ticks (about 30 seconds) every open form is closed. ToList copies
                    // the collection first, because closing forms changes Application.OpenForms.
                    if (++ticks > 300)
                        foreach (var f in Application.OpenForms.OfType<Form>().ToList()) f.Close();
                };
                timer.Start();
                // Blocks until the windows close; the delegate hands back the loaded picture.
                new UploadExportedJpegToMantis(o => picture).Export(picture, options);
                timer.Dispose();

                var issue = Assert.Single(server.Issues);
                Assert.Equal("Website", issue.Project.Name);
                Assert.Equal("Layout", issue.Category.Name);
                Assert.Equal(MantisModule.EnablingCode, issue.Summary);
                // The note's text must appear as a single dash-led line.
                Assert.Equal("- Cut off", issue.Description.Trim());
                var attachment = Assert.Single(issue.Attachments);
                Assert.Equal(Path.GetFileName(jpeg), attachment.FileName);
                // The attachment is decoded as an image and must keep the 64×48 size drawn above.
                using (var received = new Bitmap(new MemoryStream(attachment.Contents)))
                    Assert.Equal(new Size(64, 48), received.Size);
                // The browser runs as a separate process, so the file is polled for up to 5
                // seconds until it has content.
                for (int i = 0; i < 50 && new FileInfo(opened).Length == 0; i++) Thread.Sleep(100);
                Assert.Equal(baseUrl + "view.php?id=" + issue.ID, File.ReadAllText(opened).Trim());
            }
            finally
            {
                AnnotateSettings.Default.BrowserPath = browserBefore;
                foreach (var f in saved)
                    if (f.Value != null) File.WriteAllBytes(f.Key, f.Value); else File.Delete(f.Key);
                File.Delete(jpeg);
                File.Delete(browser);
                File.Delete(opened);
            }
        }

        /// <summary>
        /// Gives the test a public way to call the base class's GetFileToUpload, with null as its
        /// second argument.
        /// </summary>
        class PictureReport : UploadJpegToMantis
        {
            public string FileToUpload(Picture picture)
            {
                return GetFileToUpload(picture, null);
            }
        }

        /// <summary>
        /// The report of the picture itself sends a copy under the picture's name in a temporary
        /// folder; removing the copy, as the program does at exit, leaves the original as it was.
        /// </summary>
        [Fact]
        public void ReportingThePictureCopiesItAndLeavesTheOriginal()
        {
            string jpeg = TestProgram.MakeJpeg(Path.Combine(Path.GetTempPath(), "bug-" + Guid.NewGuid().ToString("N") + ".jpg"));
            byte[] original = File.ReadAllBytes(jpeg);
            try
            {
                var picture = PictureFactory.Default.CreatePictureRepresentation(jpeg);
                picture.PreLoad();
                // The copy must lie elsewhere under the same file name, and it must open as a
                // 400×200 image.
                string copy = new PictureReport().FileToUpload(picture);
                Assert.NotEqual(jpeg, copy);
                Assert.Equal(Path.GetFileName(jpeg), Path.GetFileName(copy));
                using (var sent = new Bitmap(copy))
                    Assert.Equal(new Size(400, 200), sent.Size);
                // The copy is handed to a TemporaryFile and disposed. The original's bytes must
                // not change.
                new Annotate.Core.Util.TemporaryFile(copy).Dispose();
                Assert.Equal(original, File.ReadAllBytes(jpeg));
            }
            finally
            {
                File.Delete(jpeg);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedInTheLoginWindowAndTheRightOneIsRemembered()
        {
            GarnolioCredentials remembered = null;
            string refusal = null;
            bool refusedAndOpen = false;
            GarnolioCredentials result;
            using (var form = new GalleryLoginForm { HeaderText = string.Format(Resources.LoginTo, "Mantis") })
            {
                // The base URL reaches GetMantisLogin through a delegate. The stored-credentials
                // delegate returns null, and remembered records what the controller hands over to
                // keep.
                var controller = new LoginController(Login.GetMantisLogin(() => baseUrl), form, () => null, c => remembered = c);
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                int step = 0, ticks = 0;
                // The wrong attempt is made from Shown, and only then does the timer start, so
                // ticks begin once the form is on screen.
                form.Shown += (s, e) =>
                {
                    Find<TextBox>(form, "textBoxLogin").Text = "reporter";
                    Find<TextBox>(form, "textBoxPass").Text = "wrong";
                    Find<CheckBox>(form, "checkBoxRemember").Checked = true;
                    Find<Button>(form, "buttonLogin").PerformClick();
                    timer.Start();
                };
                timer.Tick += (s, e) =>
                {
                    var label = Find<Label>(form, "labelFail");
                    // The login runs on the pool; the button comes back when it is refused.
                    if (step == 0 && Find<Button>(form, "buttonLogin").Enabled && label.Visible)
                    {
                        refusal = label.Text;
                        refusedAndOpen = form.Visible;
                        Find<TextBox>(form, "textBoxPass").Text = "secret";
                        Find<Button>(form, "buttonLogin").PerformClick();
                        step = 1;
                    }
                    // After 200 ticks (about 20 seconds) the form is closed, so a login that never
                    // answers cannot hold the test.
                    if (++ticks > 200)
                        form.Close();
                };
                // Blocks in the form's message loop until the right login closes it; result holds
                // the accepted credentials.
                result = controller.GetGalleryCredentials();
                timer.Dispose();
            }

            Assert.True(refusedAndOpen);
            // The refusal text is compared word for word.
            Assert.Equal("The login or the password is wrong.", refusal);
            Assert.Equal("secret", result.Password);
            // Remembered only after the right password, with the check box ticked before the first
            // attempt.
            Assert.Equal("reporter", remembered.LoginName);
            Assert.Equal("secret", remembered.Password);
        }
    }
}
