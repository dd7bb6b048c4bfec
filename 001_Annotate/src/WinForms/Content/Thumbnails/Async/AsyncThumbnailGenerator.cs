/*
 * Spreads thumbnail requests round-robin over a pool of lowest-priority workers. A preview's
 * ForcedLoad event is routed to one highest-priority worker. The generator registers with
 * AsyncOperations, so a global stop halts every worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Content.Thumbnails.Async {
  public class AsyncThumbnailGenerator : IStop {
    

    public AsyncThumbnailGenerator() : this(2) {
    }

    private ThumbnailWorker highPrioWorker = new ThumbnailWorker();
    private List<ThumbnailWorker> workers = new List<ThumbnailWorker>();
    public AsyncThumbnailGenerator(int workerCount) {
      for(int i = 0; i < workerCount; i++) {
        var worker = new ThumbnailWorker();
        workers.Add(worker);
        worker.Start();
      }
      highPrioWorker.Start(ThreadPriority.Highest);
      AsyncOperations.Register(this);
    }

    public void Stop() {
      foreach (ThumbnailWorker worker in workers) {
        worker.Stop();
      }
      highPrioWorker.Stop();
    }


    public void Reset() {
      foreach (ThumbnailWorker worker in workers) {
        worker.Reset();
      }
      highPrioWorker.Reset();
    }

    public void GetThumbnailAsync(IImagePreview preview) {
      // Each call adds another handler, so a preview requested twice raises one high-priority
      // request per subscription.
      preview.ForcedLoad += preview_ForcedLoad;
      ThumbnailWorker thumbnailWorker = GetNextWorker();
      thumbnailWorker.Enqueue(new WorkItem(preview));
    }

    private void preview_ForcedLoad(object sender, EventArgs e) {
      var imagePreview = (IImagePreview) sender;
      // This adds a second item for the same preview. WorkItem's completion check lets whichever
      // worker loads it first win, and the other one skips it.
      highPrioWorker.EnqueueHighPrio(new WorkItem(imagePreview));
    }

    private int workerIdx;
    private ThumbnailWorker GetNextWorker() {
      // The index is incremented before use, so with 2 workers requests go to index 1, then 0,
      // then 1. A pool of zero workers throws on the modulo.
      return workers[++workerIdx%workers.Count];
    }

  }
}
