/*
 * Runs one background thread that takes work items and fills each preview with a thumbnail from
 * the shared ThumbnailGenerator. High-priority items sit on a stack and are taken before the FIFO
 * queue, so the latest forced request is served first. The loop polls every 3 ms instead of
 * waiting on a signal. Stop clears the run flag and aborts the thread if it has not ended within
 * 500 ms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Annotate.WinForms.Content.Local;

namespace Annotate.WinForms.Content.Thumbnails.Async {
  public class ThumbnailWorker: IStop {
    private ThumbnailGenerator generator = ThumbnailGeneratorFactory.GetThumbnailGenerator();
    private readonly object syncLock = new object();
    private Queue<WorkItem> workItems = new Queue<WorkItem>();
    private Stack<WorkItem> prioItems = new Stack<WorkItem>();
    private Thread thread;
    private volatile bool run;

    public void Start() {
      Start(ThreadPriority.Lowest);
    }
    public void Start(ThreadPriority priority) {
      thread = new Thread(Loop);
      thread.Priority = priority;
      run = true;
      thread.Start();
    }

    public void Stop() {
      run = false;
      // Start must have run before Stop; until then the thread field is null.
      if (!thread.Join(500)) {
        thread.Abort();
      }
    }

    public void Enqueue(WorkItem item) {
      lock (syncLock) {
        workItems.Enqueue(item);
      }
    }

    private void Loop() {
      try {
        while (run) {
          var nextItem = GetNextItem();
          if (nextItem != null) {
            ProcessWorkItem(nextItem);
          }
          Thread.Sleep(3);
        }
      } catch (ThreadAbortException tae) {
        Trace.WriteLine("Thread is being aborted: " + tae);
      }
    }

    private WorkItem GetNextItem() {
      WorkItem item = null;
      lock (syncLock) {
        if (prioItems.Count > 0) {
          item = prioItems.Pop();
        } else if (workItems.Count > 0) {
          item = workItems.Dequeue();
        }
      }
      return item;
    }

    private void ProcessWorkItem(WorkItem item) {
      try {
        // Items whose preview is already loaded, for example by the high-priority worker, are
        // skipped.
        if (item.IsComplete)
          return;
        string filePath = item.FilePath;
        // For raw files the generator returns null, and a JpegThumbnail with no image is still
        // handed to the preview.
        var thumbnail = generator.GetThumbnail(filePath);
        var jpegThumb = new JpegThumbnail(thumbnail, filePath);
        item.LoadImage(jpegThumb);
      } catch (ThreadAbortException) {
        throw;
      } catch(Exception ex) {
        // Any other failure, such as an unreadable file, opens the error dialog, and the loop goes
        // on with the next item.
        ApplicationWorkflow.ShowErrorReportingDialog(ex);
      }
    }

    public void EnqueueHighPrio(WorkItem item) {
      lock (syncLock) {
        prioItems.Push(item);
      }
    }

    public void Reset() {
      lock (syncLock)
      {
        prioItems.Clear();
        workItems.Clear();
      }
    }
  }
}
