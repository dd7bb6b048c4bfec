/*
 * Ties the tethered view to its image sources. Show wires the view's events once and starts a
 * thread that, every 500 ms, lists cameras under the gateway's SyncLock plus folder sources, and
 * hands the list to the view on the UI thread when it changed or a listed source lost its
 * connection. Picking a source disposes the old one and builds the new one. Each new supported
 * file it reports is moved to the UI thread, made read-only, shown, and optionally sent for
 * annotation. Stop ends the loop; Dispose releases the current source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.PTP;
using Annotate.PTP.WIA;
using Annotate.WinForms.Content;
using Annotate.WinForms.Content.Thumbnails.Async;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;
using Annotate.WinForms.TetheredShooting.PTP;
using Annotate.WinForms.Workflow.TetheredShooting;
using Annotate.WinForms.Workflow.TetheredShooting.UI;

namespace Annotate.WinForms.TetheredShooting
{
    public class TetheredController : IDisposable, IStop
    {
        private readonly BatchController viewController;
        private IImageSource source;
        private ITetheredView view;
        private bool enabled = false;
        private Form parent;
        /// <summary>
        /// hotFolder is where camera sources built by the refresh loop put their files.
        /// </summary>
        public TetheredController(BatchController viewController)
        {
            this.viewController = viewController;
            hotFolder = LocalFolders.GetAndCreateTetheredDir();
        }

        /// <summary>
        /// Runs before the constructor body, with the library named in settings.
        /// </summary>
        private IGateway gw = PtpGateway.Create(AnnotateSettings.Default.PtpLibrary);
        private readonly string hotFolder;
        /// <summary>
        /// Replaced only in DisplaySources on the UI thread, but read by the refresh thread on each
        /// pass.
        /// </summary>
        private Set<ISourceView> lastSources = new Set<ISourceView>();
        /// <summary>
        /// Volatile so the refresh thread sees the value Stop sets from another thread.
        /// </summary>
        private volatile bool run=true;
        private EyeFiGateway eyeFiGw = new EyeFiGateway();

        public void Show(ITetheredView view)
        {
            // When the check fails the gateway stays uninitialized, but the view is still wired
            // and the loop still starts.
            if (gw.CheckPrerequisites(view))
            {
                gw.Initialize();
            }

            // A later call with another view re-runs the gateway check but keeps the first view
            // and starts no second loop.
            if (this.view == null)
            {
                // The view must be a Form: parent is used for every hop to the UI thread.
                parent = view as Form;
                this.view = view;
                this.view.EnabledChanged += view_EnabledChanged;
                this.view.SourceChanged += ViewSourceChanged;
                this.view.ItemActivated += view_ItemActivated;
                this.view.ItemRemoved += view_ItemRemoved;
                this.view.Capture += view_Capture;
                StartRefresh();
            }
        }

        void view_Capture(object sender, TEventArgs<ISourceView> e)
        {
            e.Value.Capture();
        }

        void DisplaySources(IEnumerable<ISourceView> current)
        {
            // BeginInvoke does not wait, so lastSources changes only when the UI thread runs this,
            // and a pass in between may post the same list again.
            if (parent.InvokeRequired)
            {
                FormInvoke.SafeBeginInvoke(parent, (Action<IEnumerable<ISourceView>>) DisplaySources, current);
                return;
            }
            view.SetSources(current);
            lastSources = new Set<ISourceView>(current);
        }

        private void StartRefresh()
        {
            var refreshThread = new Thread(() =>
                                               {
                                                   while (run)
                                                   {
                                                       try
                                                       {
                                                           bool refresh = false;
                                                           IEnumerable<ISourceView> sources;
                                                           lock (gw.SyncLock)
                                                           {
                                                               sources = GetSources();
                                                           }
                                                           var current = new Set<ISourceView>(sources);

                                                           // A camera shown last pass whose CheckConnection now
                                                           // returns false forces a redisplay even when the
                                                           // same set comes back; folder sources never do.
                                                           if (!current.IsEqualTo(lastSources) || Erred(lastSources))
                                                               refresh = true;
                                                           if (refresh)
                                                           {
                                                               DisplaySources(current);
                                                           }
                                                       }
                                                       catch(COMException)
                                                       {
                                                           //ignored
                                                       }
                                                       catch(Exception ex)
                                                       {
                                                           // Any other error would end the program from this thread.
                                                           System.Diagnostics.Trace.WriteLine("Tethered refresh failed: " + ex);
                                                       }
                                                       // Also after an error, so a lasting one does not spin the loop.
                                                       Thread.Sleep(500);
                                                   }
                                               });
            // A new thread is foreground by default, so the process keeps running until run turns
            // false.
            refreshThread.Priority = ThreadPriority.Lowest;
            // Registered as IStop before the thread starts.
            AsyncOperations.Register(this);
            refreshThread.Start();
        }

        /// <summary>
        /// Stops at the first source that fails its check; an empty list gives false.
        /// </summary>
        private bool Erred(IEnumerable<ISourceView> sourceViews)
        {
            foreach (var source in sourceViews)
                if(!source.CheckConnection())
                    return true;
            return false;
        }

        private IEnumerable<ISourceView> GetSources()
        {
            var sources = new List<ISourceView>();

            foreach (var device in gw.EnumDevices())
            {
                if(device.IsAvailable && device.IsCamera)
                    sources.Add(new CameraSourceView(device, hotFolder));
            }

            // The settings file is read again on every pass.
            foreach (var view in eyeFiGw.EnumFolders())
                sources.Add(view);
            return sources;
        }

        void view_ItemRemoved(object sender, TEventArgs<string> e)
        {
            if (ShouldDelete())
            {
                // ProcessPicture made the file read-only, and File.Delete throws on read-only
                // files, so the flag is cleared first; a missing file is left alone and
                // File.Delete does not throw for it.
                if (File.Exists(e.Value))
                    FileUtil.SetReadOnly(e.Value, false);
                File.Delete(e.Value);
            }
        }

        void view_ItemActivated(object sender, TEventArgs<string> e)
        {
            // An activated item is sent for annotation whatever the Annotate option says.
            viewController.AddFileAnnotate(e.Value);
        }

        void ViewSourceChanged(object sender, TEventArgs<Annotate.Core.Util.Func<IImageSource>> e)
        {
            SetSource(e.Value);
        }

        void view_EnabledChanged(object sender, TEventArgs<bool> e)
        {
            // Kept so ProcessPicture can drop pictures while disabled.
            enabled = e.Value;
            if (source != null)
                source.Enabled = e.Value;
        }

        private void SetSource(Annotate.Core.Util.Func<IImageSource> createSource)
        {
            Clear();
            source = createSource();
            source.NextPicture += SourceNextPicture;
            // A new source always starts enabled; pictures are still filtered by the controller's
            // own flag.
            source.Enabled = true;
            var cameraSource = source as CameraSource;
            if (cameraSource != null)
            {
                // For other sources the view's Capabilities are left as they were.
                view.Capabilities = new TetheredCapabilities(cameraSource.SupportsCapture);
            }
        }

        private void Clear()
        {
            if (source != null)
            {
                // The handler is detached before Dispose so no late event reaches the controller.
                source.NextPicture -= SourceNextPicture;
                source.Dispose();
                source = null;
            }
        }

        private void SourceNextPicture(object sender, TEventArgs<string> e)
        {
            var file = e.Value;
            // File.Exists drops directories the watcher reports and files gone before this point.
            if (File.Exists(file) && PictureFactory.Default.IsSupportedFileType(new FileInfo(file)))
                ProcessPicture(file);
        }

        private void ProcessPicture(string path)
        {
            if (parent.InvokeRequired)
            {
                // Invoke waits, so the source's thread blocks until the UI thread has handled the
                // picture.
                FormInvoke.SafeInvoke(parent, (Action<string>) ProcessPicture, path);
                return;
            }

            if (enabled)
            {
                // Only view_ItemRemoved clears this flag again, just before deleting.
                FileUtil.SetReadOnly(path, true);
                if (view != null)
                    view.AddPicture(path);
                if (ShouldAnnotate())
                    viewController.AddFileAnnotate(path);
            }
        }

        /// <summary>
        /// Without a view, new pictures are not annotated.
        /// </summary>
        private bool ShouldAnnotate()
        {
            bool annotate = false;
            if (view != null)
                annotate = view.Options.Annotate;

            return annotate;
        }

        /// <summary>
        /// Without a view, removed items stay on disk.
        /// </summary>
        private bool ShouldDelete()
        {
            bool delete = false;
            if (view != null)
                delete = view.Options.PhysicallyDelete;

            return delete;
        }

        public void Dispose()
        {
            Clear();
        }

        public void Stop()
        {
            // The loop ends after its current sleep, within about half a second.
            run = false;
        }
    }
}
