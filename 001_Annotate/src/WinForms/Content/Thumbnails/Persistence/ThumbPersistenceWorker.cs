/*
 * Lowest-priority background thread that moves thumbnails from the generator's new-thumbnail queue
 * into the disk cache. It polls every 100 ms and also pauses 100 ms after each saved file, so
 * saving never runs in a tight loop. It registers with AsyncOperations from its own thread, so a
 * global stop reaches it.
 */
using System.Diagnostics;
using System.Threading;
using Annotate.WinForms.Content.Local;
using Annotate.WinForms.Content.Thumbnails.Async;

namespace Annotate.WinForms.Content.Thumbnails.Persistence {
  public class ThumbPersistenceWorker : IStop
  {
    private readonly ThumbnailGenerator generator;
    private Thread thread;
    private volatile bool run;

    public ThumbPersistenceWorker(ThumbnailGenerator generator) {
      this.generator = generator;
    }

    public void Start() {
      thread = new Thread(Loop);
      run = true;
      thread.Priority = ThreadPriority.Lowest;
      thread.Start();
    }

    public void Stop() {
      run = false;
      // Waits up to 500 ms for the loop to see the cleared flag, then aborts the thread.
      if (!thread.Join(500)) {
        thread.Abort();
      }
    }

    private void Loop() {
      try {
        AsyncOperations.Register(this);
        while (run) {
          var list = generator.GetNewThumbs();
          foreach (var pair in list) {
            generator.Persistence.PersistThumbnail(pair);
            Thread.Sleep(100);
          }
          Thread.Sleep(100);
        }
      } catch (ThreadAbortException tae) {
        Trace.WriteLine("Thread was being aborted: " + tae);
      }
    }
  }
}
