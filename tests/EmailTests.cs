/*
 * Sends mail through the mail window with its controller and through the error report dialog, to
 * an aiosmtpd process, and then reads back what the process stored. The constructor starts that
 * process on a free loopback port, points the SmtpPort setting at it and waits until the port
 * accepts connections. Dispose restores the old port, stops the process and deletes its maildir.
 * ShowDialog and ShowErrorReportingDialog block until their dialog closes, so each test drives its
 * dialog from inside the UI loop, through Shown or a WinForms timer. The assertions read
 * ReceivedMails' files as raw message text.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Annotate.WinForms;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Email;
using Annotate.WinForms.Properties;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Mail through the mail window and its controller, as the e-mail export joins them, to
    /// Debian's aiosmtpd on a free loopback port; it stores each mail it receives in a maildir.
    /// </summary>
    public class EmailTests : IDisposable
    {
        readonly Process server;
        /// <summary>
        /// A new GUID for each instance, and xunit builds one instance per test, so ReceivedMails
        /// counts only the mails of the current test.
        /// </summary>
        readonly string mailDir = Path.Combine(Path.GetTempPath(), "annotate-mail-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// A field initializer, so it is read before the constructor changes the setting; Dispose
        /// puts this value back.
        /// </summary>
        readonly int previousPort = Settings.Default.SmtpPort;

        public EmailTests()
        {
            int port = GalleryTests.FreePort();
            // The Mailbox handler stores each message as a file under mailDir. Without the shell,
            // the Process handle is the server itself, which Dispose kills.
            server = Process.Start(new ProcessStartInfo("/usr/bin/aiosmtpd",
                "-n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + mailDir) { UseShellExecute = false });
            // AReportThatCannotBeSentSaysSo overrides this again with a port that nothing listens
            // on.
            Settings.Default["SmtpPort"] = port;
            // Tries up to 100 times, 100 ms apart (about 10 seconds). A refused connection throws
            // SocketException and sleeps before the next try.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // The first connection that opens ends the loop. The client is disposed at
                    // once, since the connection only proves that the server listens.
                    using (new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            Settings.Default["SmtpPort"] = previousPort;
            // WaitForExit makes sure the process has ended before its folder is deleted.
            server.Kill();
            server.WaitForExit();
            // Guarded, since the folder may be absent.
            if (Directory.Exists(mailDir)) Directory.Delete(mailDir, true);
        }

        static string MakeJpeg()
        {
            // A unique name, because the first test looks for this file name inside the mail.
            string path = Path.Combine(Path.GetTempPath(), "mailed-" + Guid.NewGuid().ToString("N") + ".jpg");
            using (var bmp = new Bitmap(64, 48))
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.OrangeRed);
                bmp.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches every nested child. Single throws when the name matches no control or more
            // than one, so a renamed control fails the test at once.
            return (T)form.Controls.Find(name, true).Single();
        }

        string[] ReceivedMails()
        {
            string dir = Path.Combine(mailDir, "new");
            // In a maildir, delivered messages land in new. A missing folder is returned as an
            // empty array, so Assert.Empty can pass.
            return Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
        }

        [Fact]
        public void ExportedPictureReachesTheServerWithTheSignature()
        {
            string jpeg = MakeJpeg();
            using (var dlg = new EmailDialog())
            {
                // The delegate supplies the file to attach. The test later finds its name and its
                // base64 bytes in the mail.
                var controller = new EmailController(() => jpeg, dlg, MailServiceFactory.Mail);
                // The boxes are filled and Send is pressed from Shown, because the ShowDialog call
                // below blocks. A successful send must leave the dialog with DialogResult OK.
                dlg.Shown += (s, e) =>
                {
                    Find<TextBox>(dlg, "textBoxFrom").Text = "anna@example.org";
                    Find<TextBox>(dlg, "textBoxTo").Text = "ben@example.org";
                    Find<Button>(dlg, "leftPaneButtonSend").PerformClick();
                };
                controller.ShowDialog(Resources.MailTitleExported, Resources.MailBodyExported);
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }

            string[] mails = ReceivedMails();
            Assert.Single(mails);
            string mail = File.ReadAllText(mails[0]);
            Assert.Contains("ben@example.org", mail);
            Assert.Contains(Resources.MailSignature, mail);
            Assert.Contains(Path.GetFileName(jpeg), mail);
            // The attachment's base64 lines, joined, are the JPEG's bytes.
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(jpeg)), mail.Replace("\r", "").Replace("\n", ""));
        }

        /// <summary>
        /// An error reaches the report dialog as the program's error handlers hand it on: its
        /// details are shown, Details opens them wider, and Send mails them.
        /// </summary>
        [Fact]
        public void ErrorReportShowsItsDetailsAndIsMailed()
        {
            var error = new Exception("The settings could not be loaded", new FormatException("Unexpected end of file"));
            string details = null;
            int heightBefore = 0, heightAfter = 0;
            // A WinForms timer ticks on the UI thread inside the dialog's own message loop, so it
            // reaches the dialog while ShowErrorReportingDialog blocks.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                // The workflow creates the dialog itself, so it is found through
                // Application.OpenForms; ticks before it appears do nothing.
                var dialog = Application.OpenForms.OfType<ErrorReportingDialog>().FirstOrDefault();
                // The first tick that sees the dialog reads it, clicks Details and then Send.
                // Since details is set by then, later ticks only count.
                if (dialog != null && details == null)
                {
                    details = Find<TextBox>(dialog, "textBoxErrorDetails").Text;
                    heightBefore = dialog.Height;
                    Find<Button>(dialog, "leftPaneButtonShowReport").PerformClick();
                    heightAfter = dialog.Height;
                    Find<Button>(dialog, "leftPaneButtonSend").PerformClick();
                }
                // After 200 ticks (about 20 seconds) the dialog is closed, so a hanging send
                // cannot hold the test.
                if (++ticks > 200 && dialog != null)
                    dialog.Close();
            };
            timer.Start();
            ApplicationWorkflow.ShowErrorReportingDialog(error);
            timer.Dispose();

            // Exception.ToString includes the inner FormatException and its message, so the
            // details box must show the whole chain.
            Assert.Equal(error.ToString(), details);
            Assert.True(heightAfter > heightBefore);
            // The mail may arrive after the dialog has closed, so the maildir is polled for up to
            // 5 seconds (50 × 100 ms).
            for (int i = 0; i < 50 && ReceivedMails().Length == 0; i++) Thread.Sleep(100);
            string mail = File.ReadAllText(Assert.Single(ReceivedMails()));
            Assert.Contains("To: " + Resources.ErrorReportRecipient, mail);
            Assert.Contains("FormatException: Unexpected end of file", mail);
        }

        /// <summary>
        /// With no mail server at the port, the report dialog says so, and its Cancel closes it.
        /// </summary>
        [Fact]
        public void AReportThatCannotBeSentSaysSo()
        {
            // A fresh port with nothing listening, so sending fails. Dispose still restores the
            // port saved before the constructor.
            Settings.Default["SmtpPort"] = GalleryTests.FreePort();
            string shown = null;
            bool sent = false;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<ErrorReportingDialog>().FirstOrDefault();
                if (dialog == null)
                    return;
                var send = Find<Button>(dialog, "leftPaneButtonSend");
                string label = Find<Label>(dialog, "labelSending").Text;
                // The first tick that finds the dialog clicks Send. Later ticks wait for the label
                // to start with Sorry, then press the same button once more.
                if (!sent)
                {
                    sent = true;
                    send.PerformClick();
                }
                else if (shown == null && label.StartsWith("Sorry"))
                {
                    shown = label;
                    send.PerformClick(); // by now the Cancel button
                }
                if (++ticks > 200)
                    dialog.Close();
            };
            timer.Start();
            ApplicationWorkflow.ShowErrorReportingDialog(new Exception("The picture could not be read"));
            timer.Dispose();

            Assert.Equal("Sorry, report could not be sent", shown);
        }

        [Fact]
        public void AnEmptyRecipientIsRefusedAndNothingIsSent()
        {
            string status = null;
            bool stillOpen = false;
            using (var dlg = new EmailDialog())
            {
                // The method group is passed, so a JPEG is made only if the controller asks for
                // one.
                var controller = new EmailController(MakeJpeg, dlg, MailServiceFactory.Mail);
                dlg.Shown += (s, e) =>
                {
                    Find<TextBox>(dlg, "textBoxFrom").Text = "anna@example.org";
                    // To stays empty.
                    Find<Button>(dlg, "leftPaneButtonSend").PerformClick();
                    status = Find<Label>(dlg, "labelStatus").Text;
                    // Read right after the click. The dialog must still be visible with Send
                    // enabled, so the refusal happened without closing it.
                    stillOpen = dlg.Visible && Find<Button>(dlg, "leftPaneButtonSend").Enabled;
                    dlg.Close();
                };
                controller.ShowDialog(Resources.MailTitleExported, Resources.MailBodyExported);
            }

            Assert.True(stillOpen);
            Assert.False(string.IsNullOrEmpty(status));
            // Gives any mail sent despite the refusal half a second to arrive before the maildir
            // is checked.
            Thread.Sleep(500);
            Assert.Empty(ReceivedMails());
        }
    }
}
