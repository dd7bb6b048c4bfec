using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.WinForms;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The program started as its user starts it, with paths on the command line: in a domain of
    /// its own, whose entry is the program, so its settings, trial and windows are its own too.
    /// Its data go to a folder of this test's own.
    /// </summary>
    public class StartTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "annotate-start-" + Guid.NewGuid().ToString("N"));
        readonly string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public StartTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(dir, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dir, "config"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(dir, true);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Runs in the program's domain before its Main: a user who has started it before (no
        /// question of who they are, nor of what closing the window does), and a look at the
        /// window until the picture shows or half a minute has passed; then the window closes.
        /// </summary>
        static void WatchStart()
        {
            AnnotateSettings.Default.Converted = true;
            AnnotateSettings.Default.Credentials = new Credentials("anna", "Anna", "anna@example.org");
            AnnotateSettings.Default.CloseBehavior = CloseBehavior.Close;
            var jpeg = (string)AppDomain.CurrentDomain.GetData("jpeg");
            var deadline = DateTime.Now.AddSeconds(30);
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            bool done = false;
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
                var display = form == null ? null : Field<MainDisplay>(form, "mainDisplay");
                bool shows = display != null && display.Picture != null;
                if (!done && !shows && DateTime.Now < deadline)
                    return;
                if (!done && shows)
                {
                    AppDomain.CurrentDomain.SetData("inBatch", Field<BatchController>(form, "batchController").ContainsFile(jpeg));
                    AppDomain.CurrentDomain.SetData("shown", display.Picture.Location);
                }
                done = true;
                // Dialogs first (a splash screen or a notice waits for its button), then the program.
                foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    f.Close();
                if (form != null)
                    form.Close();
            };
            timer.Start();
        }

        [Fact]
        public void JpegGivenAtStartOpensInTheBatchAndShows()
        {
            var jpeg = Path.Combine(dir, "harbour.jpg");
            using (var bitmap = new Bitmap(320, 240))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SeaGreen);
                bitmap.Save(jpeg, ImageFormat.Jpeg);
            }
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            var domain = AppDomain.CreateDomain("Annotate", null, new AppDomainSetup { ApplicationBase = bin });
            domain.SetData("jpeg", jpeg);
            var run = new Thread(() =>
            {
                domain.DoCallBack(WatchStart);
                // As the program is started: the picture and a path that is no file.
                domain.ExecuteAssembly(Path.Combine(bin, "Annotate.exe"), new[] { jpeg, Path.Combine(dir, "missing.jpg") });
            }) { IsBackground = true };
            run.SetApartmentState(ApartmentState.STA);
            run.Start();

            Assert.True(run.Join(TimeSpan.FromSeconds(90)));
            Assert.Equal(true, domain.GetData("inBatch"));
            Assert.Equal(jpeg, domain.GetData("shown"));
        }
    }
}
