/*
 * Runs tethered shooting against a camera whose pictures come from a folder named in
 * ANNOTATE_CAMERA_PICTURES. Each test class instance gets a fresh temporary root holding that
 * camera folder with one picture, plus a drop box. The constructor sets the variable, and Dispose
 * clears it and deletes the root. The tests cover capture through a gateway and through the
 * dialog, a connection lost and regained, the folder watcher, and Eye-Fi folders read from a
 * settings file, with the XDG folders redirected into the root where needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Annotate.PTP;
using Annotate.PTP.WIA;
using Annotate.WinForms.TetheredShooting;
using Annotate.WinForms.Workflow.TetheredShooting.UI;
using Manina.Windows.Forms;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Tethered shooting through the gateways and sources as TetheredController joins them: the
    /// stand-in camera takes its pictures from the folder in ANNOTATE_CAMERA_PICTURES.
    /// </summary>
    public class TetheredShootingTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "tethered-" + Guid.NewGuid().ToString("N"));
        private readonly string pictures;
        private readonly string dropBox;
        private readonly byte[] picture = { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };

        public TetheredShootingTests()
        {
            // FullName yields absolute paths, which later assertions compare with the paths
            // reported for arrived files.
            pictures = Directory.CreateDirectory(Path.Combine(root, "camera")).FullName;
            dropBox = Directory.CreateDirectory(Path.Combine(root, "Tethered Dropbox")).FullName;
            File.WriteAllBytes(Path.Combine(pictures, "DSC_0001.jpg"), picture);
            Environment.SetEnvironmentVariable("ANNOTATE_CAMERA_PICTURES", pictures);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ANNOTATE_CAMERA_PICTURES", null);
            Directory.Delete(root, true);
        }

        /// <summary>One poll of TetheredController.GetSources: the available cameras.</summary>
        private List<ISourceView> Cameras(IGateway gw)
        {
            // Devices are enumerated under the gateway's SyncLock. Only devices that are both
            // available and cameras become views, each sharing the one drop box.
            lock (gw.SyncLock)
                return gw.EnumDevices().Where(d => d.IsAvailable && d.IsCamera)
                    .Select(d => (ISourceView)new CameraSourceView(d, dropBox)).ToList();
        }

        private void CaptureArrivesInDropBox(IGateway gw)
        {
            var camera = Assert.Single(Cameras(gw));
            Assert.Equal("Stand-in Camera", camera.Description);
            var arrived = new List<string>();
            // NextPicture is subscribed and the source enabled before the capture. The assertions
            // after the block expect the picture to have arrived by the time the source is
            // disposed.
            using (var source = camera.CreateSource())
            {
                source.NextPicture += (s, e) => arrived.Add(e.Value);
                source.Enabled = true;
                // The Capture button uses the view of a later poll.
                Cameras(gw).Single().Capture();
            }
            var file = Assert.Single(arrived);
            Assert.Equal(dropBox, Path.GetDirectoryName(file));
            // A byte-for-byte match shows the drop box file came from the camera folder.
            Assert.Equal(picture, File.ReadAllBytes(file));
        }

        [Fact]
        public void CaptureButtonBringsTheCameraPictureIntoTheDropBoxAndTheList()
        {
            // The drop box is %LOCALAPPDATA%/Annotate/Tethered Dropbox; no Eye-Fi folder there.
            var local = Path.Combine(root, "local");
            var oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Points the local data folder at the test root, so the drop box is created there; the
            // old value is restored in finally.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            var dialog = new TetheredShootingDialog();
            var controller = new TetheredController(null);
            try
            {
                dialog.Show();
                controller.Show(dialog);
                var combo = dialog.Controls.OfType<ComboBox>().Single();
                var deadline = DateTime.UtcNow.AddSeconds(10);
                // The controller fills the combo box as it polls. DoEvents pumps the messages that
                // deliver this, and the loop gives up after ten seconds so the next assertion
                // reports the failure.
                while (combo.Items.Count == 0 && DateTime.UtcNow < deadline)
                    Application.DoEvents();
                Assert.Equal("Stand-in Camera", Assert.Single(combo.Items).ToString());

                dialog.Controls.OfType<Button>().Single(b => b.Name == "buttonCapture").PerformClick();

                // The capture must be the only file in the drop box, read-only and listed once in
                // the dialog's image list.
                var file = Assert.Single(Directory.GetFiles(Path.Combine(local, "Annotate", "Tethered Dropbox")));
                Assert.Equal(picture, File.ReadAllBytes(file));
                Assert.True(new FileInfo(file).IsReadOnly);
                Assert.Equal(file, Assert.Single(dialog.Controls.OfType<ImageListView>().Single().Items).FileName);
            }
            finally
            {
                // The controller is stopped and disposed before the dialog it was shown on.
                controller.Stop();
                controller.Dispose();
                dialog.Dispose();
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
            }
        }

        [Fact]
        public void CapturedPictureArrivesInTheDropBoxThroughWia()
        {
            // Where WIA is installed its prerequisites pass and the controller initialises it.
            var gw = PtpGateway.Create(PtpLibrary.Wia);
            gw.Initialize();
            try
            {
                CaptureArrivesInDropBox(gw);
            }
            finally
            {
                ((IDisposable)gw).Dispose();
            }
        }

        [Fact]
        public void UnpluggedCameraLosesItsConnectionAndIsNoLongerListed()
        {
            var gw = PtpGateway.Create(PtpLibrary.Wpd);
            var camera = Assert.Single(Cameras(gw));
            // Moving the camera folder away makes the view already held report no connection, and
            // a fresh poll lists no camera. Moving it back restores the connection on that same
            // view.
            Directory.Move(pictures, pictures + ".away");
            Assert.False(camera.CheckConnection());
            Assert.Empty(Cameras(gw));
            Directory.Move(pictures + ".away", pictures);
            Assert.True(camera.CheckConnection());
        }

        [Fact]
        public void FileCopiedIntoWatchedFolderIsANewPicture()
        {
            // Paths arrive on the watcher's thread, so they go into a locked collection the test
            // thread can wait on.
            var arrived = new BlockingCollectionLite();
            using (var source = new ImageHarvester(dropBox) { Enabled = true })
            {
                source.NextPicture += (s, e) => arrived.Add(e.Value);
                var sub = Directory.CreateDirectory(Path.Combine(dropBox, "sub")).FullName;
                // The pause gives the watcher time to see the new subfolder before a file is
                // written into it; a file inside a subfolder is expected to be reported.
                Thread.Sleep(200);
                var file = Path.Combine(sub, "new.jpg");
                File.WriteAllBytes(file, picture);
                Assert.Contains(file, arrived.WaitFor(file));
            }
        }

        [Fact]
        public void EyeFiSettingsFileGivesItsPictureFolders()
        {
            var local = Path.Combine(root, "local");
            var config = Path.Combine(root, "config");
            // Eye-Fi folders exist under both redirected roots, and the settings file goes under
            // the config root.
            Directory.CreateDirectory(Path.Combine(local, "Eye-Fi"));
            Directory.CreateDirectory(Path.Combine(config, "Eye-Fi"));
            var jpegs = Directory.CreateDirectory(Path.Combine(root, "eyefi-jpegs")).FullName;
            var raws = Directory.CreateDirectory(Path.Combine(root, "eyefi-raws")).FullName;
            var videos = Directory.CreateDirectory(Path.Combine(root, "eyefi-videos")).FullName;
            File.WriteAllText(Path.Combine(config, "Eye-Fi", "Settings.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Config version=\"1.0\"><Cards><Card MacAddress=\"00-18-56-00-00-01\"><MediaTypes>" +
                "<Media Type=\"4\"><Folder>" + jpegs + "</Folder></Media>" +
                "<Media Type=\"1\"><Folder>" + raws + "</Folder></Media>" +
                "<Media Type=\"2\"><Folder>" + videos + "</Folder></Media>" +
                "<Media Type=\"4\"><Folder>" + Path.Combine(root, "gone") + "</Folder></Media>" +
                "</MediaTypes></Card></Cards></Config>");

            var oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            var oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", local);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            try
            {
                var folders = new EyeFiGateway().EnumFolders().ToList();
                // Only the JPEG and RAW folders are expected, in that order. The video folder and
                // the listed folder that does not exist are absent.
                Assert.Equal(new[] { "Eye-Fi - JPEGs", "Eye-Fi - RAWs" }, folders.Select(f => f.Description));
                Assert.Equal(new EyeFiSourceView(jpegs, MediaType.Jpeg), folders[0]);
                Assert.Equal(new EyeFiSourceView(raws, MediaType.Raw), folders[1]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            }
        }

        /// <summary>Collects paths from the watcher's thread.</summary>
        private class BlockingCollectionLite
        {
            private readonly List<string> items = new List<string>();

            public void Add(string item)
            {
                lock (items)
                {
                    items.Add(item);
                    // PulseAll wakes any waiting WaitFor so it checks again for its path.
                    Monitor.PulseAll(items);
                }
            }

            /// <summary>
            /// Waits in 200 ms slices, releasing the lock each time, until the path has arrived or
            /// ten seconds have passed. It then returns a copy of everything collected, so the
            /// caller can assert on it outside the lock; after a timeout the copy simply lacks the
            /// path.
            /// </summary>
            public List<string> WaitFor(string item)
            {
                var deadline = DateTime.UtcNow.AddSeconds(10);
                lock (items)
                {
                    while (!items.Contains(item) && DateTime.UtcNow < deadline)
                        Monitor.Wait(items, 200);
                    return new List<string>(items);
                }
            }
        }
    }
}
