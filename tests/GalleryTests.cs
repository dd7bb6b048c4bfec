/*
 * Runs EvmeLio's LoginController and UploadController against a GalleryServer that the constructor
 * starts on a free loopback port with one user and one category. The controllers answer their
 * views through callbacks that may come on another thread. LoginView and UploadView therefore
 * record each answer and set a ManualResetEventSlim, and the test waits on it for up to 20 seconds
 * before asserting. The views raise the controllers' events themselves: Login from ShowDialog,
 * Upload and CreateAlbum through the Raise methods. The other test classes also use FreePort to
 * place their own servers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using EvmeLio;
using EvmeLio.UI;
using Stubs.Servers;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The gallery jobs through EvmeLio's controllers, joined as UploadForm joins them, against
    /// the gallery stand-in on a free loopback port.
    /// </summary>
    public class GalleryTests : IDisposable
    {
        readonly GalleryServer server;
        readonly string baseUrl;
        readonly GalleryServer.Category landscapes;
        /// <summary>
        /// The same name and password that the constructor registers with AddUser.
        /// </summary>
        readonly GarnolioCredentials credentials = new GarnolioCredentials("anna", "secret");

        public GalleryTests()
        {
            server = new GalleryServer(FreePort());
            server.AddUser("anna", "secret");
            landscapes = server.AddCategory("Landscapes & sea");
            server.Start();
            // Built after Start, from the port the server reports.
            baseUrl = "http://127.0.0.1:" + server.Port;
        }

        public void Dispose()
        {
            server.Dispose();
        }

        /// <summary>
        /// Binding port 0 lets the operating system pick an unused loopback port. The listener is
        /// stopped so that the caller's server can bind that port itself.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void LoginIsAcceptedAndTheCredentialsAreRemembered()
        {
            GarnolioCredentials saved = null;
            var view = new LoginView(credentials);
            // The third delegate returns null. The fourth records whatever the controller hands it
            // to keep, and LoginView answers true to RememberCredentials.
            var controller = new LoginController(new CookieLogin(baseUrl), view, () => null, c => saved = c);

            // Assert.Same demands the very object the view returned, not an equal copy.
            Assert.Same(credentials, controller.GetGalleryCredentials());
            Assert.Equal(LoginStatus.OK, view.Status);
            Assert.Same(credentials, saved);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            GarnolioCredentials saved = null;
            var view = new LoginView(new GarnolioCredentials("anna", "wrong"));
            var controller = new LoginController(new CookieLogin(baseUrl), view, () => null, c => saved = c);

            // A refused login gives null and passes nothing to the save delegate.
            Assert.Null(controller.GetGalleryCredentials());
            Assert.Equal(LoginStatus.Failed, view.Status);
            Assert.Null(saved);
        }

        [Fact]
        public void TargetsAreReadFromTheUploadPage()
        {
            var view = new UploadView();
            var controller = new UploadController(view, () => credentials, baseUrl);

            // Returns at once. WaitForTargets then blocks until SetTargets or DisplayError is
            // called.
            controller.LoadTargetsAsync();

            var targets = view.WaitForTargets();
            var category = Assert.Single(targets.Categories);
            // Target IDs are strings, so the server's numeric ID is compared through ToString.
            Assert.Equal(landscapes.ID.ToString(), category.ID);
            Assert.Equal("Landscapes & sea", category.Label);
            Assert.Equal(TargetType.Category, category.Type);
            // The server holds no album, yet one entry with ID "0" is offered.
            // CreatedAlbumIsOfferedAsTarget counts it as the first of two.
            Assert.Equal("0", Assert.Single(targets.Albums).ID);
        }

        [Fact]
        public void UploadedPictureIsStoredInTheChosenCategory()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            // Compared byte for byte after the upload, both as stored and as downloaded again.
            var contents = new byte[] { 0xFF, 0xD8, 13, 10, 0x2D, 0x2D, 0x00, 0x80, 0xFF, 0xD9 };
            File.WriteAllBytes(file, contents);
            try
            {
                var view = new UploadView();
                view.Files.Add(new Photo(file));
                view.Options.Target = new UploadTarget { Type = TargetType.Category, ID = landscapes.ID.ToString() };
                // The controller must subscribe to the view's events here, since RaiseUpload
                // invokes Upload directly. So the instance needs no variable.
                new UploadController(view, () => credentials, baseUrl);

                // Raised on the test thread. The controller answers through IndicateUploadComplete
                // or DisplayError.
                view.RaiseUpload();

                var complete = view.WaitForUpload();
                var picture = Assert.Single(server.Pictures);
                Assert.Equal(contents, picture.Contents);
                Assert.Equal(Path.GetFileName(file), picture.FileName);
                Assert.Same(landscapes, picture.Category);
                Assert.Equal("anna", picture.Owner.Name);
                Assert.Equal(contents.Length, complete.UploadedBytes);
                // The continuation URL must serve the stored bytes back unchanged.
                Assert.Equal(contents, new WebClient().DownloadData(complete.ContinuationUrl));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CreatedAlbumIsOfferedAsTarget()
        {
            var view = new UploadView();
            new UploadController(view, () => credentials, baseUrl);

            // Creating the album is expected to end in a new SetTargets call that lists it.
            view.RaiseCreateAlbum(new AlbumInfo("Summer", "By the sea", true));

            var albums = view.WaitForTargets().Albums;
            Assert.Equal(2, albums.Count);
            // Index 1, because the new album follows the "0" entry.
            var album = albums[1];
            Assert.Equal("Summer", album.Label);
            Assert.Equal(TargetType.Album, album.Type);
            var stored = Assert.Single(server.Albums);
            Assert.Equal(stored.ID.ToString(), album.ID);
            Assert.Equal("anna", stored.Owner.Name);
            Assert.Equal("By the sea", stored.Description);
            Assert.True(stored.Private);

            // With no gallery to reach, the failure is shown instead of ending the program.
            var unreached = new UploadView();
            new UploadController(unreached, () => credentials, "http://127.0.0.1:" + FreePort());
            unreached.RaiseCreateAlbum(new AlbumInfo("Winter", "", false));
            // WaitForError, unlike Wait, does not require the error to be null, so it can return
            // the exception.
            Assert.IsAssignableFrom<WebException>(unreached.WaitForError());
        }

        /// <summary>
        /// Behaves as GalleryLoginForm: the user types the credentials, showing it raises Login,
        /// and it closes with OK once the status is OK.
        /// </summary>
        class LoginView : ILoginView
        {
            /// <summary>
            /// Set by IndicateLoginStatus or IndicateError and never reset, so each view answers a
            /// single login.
            /// </summary>
            readonly ManualResetEventSlim answered = new ManualResetEventSlim();
            readonly GarnolioCredentials typed;
            public LoginStatus? Status;
            public string Error;

            public LoginView(GarnolioCredentials typed)
            {
                this.typed = typed;
            }

            /// <summary>
            /// The setter ignores assignments, so the credentials stay what the test typed.
            /// </summary>
            public GarnolioCredentials Credentials { get { return typed; } set { } }
            public bool RememberCredentials { get { return true; } }
            public event EventHandler Login;

            public void IndicateLoginInProgress() { }

            public void IndicateLoginStatus(LoginStatus status)
            {
                Status = status;
                answered.Set();
            }

            /// <summary>
            /// Raises Login on the calling thread and waits up to 20 seconds for a status or an
            /// error. An error fails the test with its text as the message. The return value tells
            /// the controller whether the login succeeded.
            /// </summary>
            public bool ShowDialog()
            {
                Login(this, EventArgs.Empty);
                Assert.True(answered.Wait(TimeSpan.FromSeconds(20)), "no login answer");
                Assert.True(Error == null, Error);
                return Status == LoginStatus.OK;
            }

            public void IndicateError(string error)
            {
                Error = error;
                answered.Set();
            }
        }

        class UploadView : IUploadView
        {
            /// <summary>
            /// One event serves every kind of answer; the Wait methods differ only in which
            /// recorded value they check.
            /// </summary>
            readonly ManualResetEventSlim answered = new ManualResetEventSlim();
            UploadTargets targets;
            UploadComplete complete;
            Exception error;

            public event EventHandler Upload;
            public event EventHandler CancelUpload;
            public event EventHandler<AlbumInfoEventArgs> CreateAlbum;

            public List<Photo> Files { get; } = new List<Photo>();
            public UploadOptions Options { get; } = new UploadOptions();

            /// <summary>
            /// These invoke the events without a null check, so they throw NullReferenceException
            /// unless the controller has subscribed.
            /// </summary>
            public void RaiseUpload() { Upload(this, EventArgs.Empty); }
            public void RaiseCreateAlbum(AlbumInfo info) { CreateAlbum(this, new AlbumInfoEventArgs(info)); }

            public UploadTargets WaitForTargets()
            {
                Wait();
                Assert.NotNull(targets);
                return targets;
            }

            public UploadComplete WaitForUpload()
            {
                Wait();
                Assert.NotNull(complete);
                return complete;
            }

            public Exception WaitForError()
            {
                Assert.True(answered.Wait(TimeSpan.FromSeconds(20)), "no answer from the controller");
                return error;
            }

            /// <summary>
            /// Fails the test if nothing answers within 20 seconds or if the answer was an error.
            /// </summary>
            void Wait()
            {
                Assert.True(answered.Wait(TimeSpan.FromSeconds(20)), "no answer from the controller");
                Assert.Null(error);
            }

            public void SetTargets(UploadTargets value) { targets = value; answered.Set(); }
            public void IndicateUploadComplete(UploadComplete value) { complete = value; answered.Set(); }
            public void DisplayError(Exception exception) { error = exception; answered.Set(); }
            /// <summary>
            /// Progress and status callbacks are ignored; the tests look only at the final results.
            /// </summary>
            public void IndicateUploadInProgress() { }
            public void IndicateTargetsLoadingInProgress() { }
            public void IndicateProgress(UploadProgress uploaded) { }
            public void IndicatePhotoExceedsSize(Photo photo) { }
            public void SetProgressInfo(int value, int maxValue) { }
            public void ShowDialog() { }
        }
    }
}
