using System;
using System.Linq;
using System.Windows.Forms;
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
            server.AddCategory(server.AddProject("Website"), "Layout");
            server.Start();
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

        [Fact]
        public void WrongPasswordIsRefusedInTheLoginWindowAndTheRightOneIsRemembered()
        {
            GarnolioCredentials remembered = null;
            string refusal = null;
            bool refusedAndOpen = false;
            GarnolioCredentials result;
            using (var form = new GalleryLoginForm { HeaderText = string.Format(Resources.LoginTo, "Mantis") })
            {
                var controller = new LoginController(Login.GetMantisLogin(() => baseUrl), form, () => null, c => remembered = c);
                var timer = new Timer { Interval = 100 };
                int step = 0, ticks = 0;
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
                    if (++ticks > 200)
                        form.Close();
                };
                result = controller.GetGalleryCredentials();
                timer.Dispose();
            }

            Assert.True(refusedAndOpen);
            Assert.Equal("The login or the password is wrong.", refusal);
            Assert.Equal("secret", result.Password);
            Assert.Equal("reporter", remembered.LoginName);
            Assert.Equal("secret", remembered.Password);
        }
    }
}
