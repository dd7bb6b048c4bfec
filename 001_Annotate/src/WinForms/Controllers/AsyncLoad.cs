/*
 * Tracks one asynchronous picture load for a loader view. Finish and both Failed overloads mark
 * the load finished, and ShowLoadProgress shows progress only while it is unfinished. The flag
 * check and the progress call share one lock, so progress is never shown after the flag is set.
 */
using System;
using Annotate.Core;
using Annotate.Core.Domain;

namespace Annotate.WinForms.Controllers {
  public class AsyncLoad : IAsyncLoad {
    private readonly object fLock = new object();
    private readonly ILoaderView view;
    private Action<Picture> finish;
    private volatile bool finished;

    private bool Finished {
      get {
        bool value;
        lock(fLock) {
          value = finished;
        }
        return value;
      }
      set {
        lock(fLock) {
          finished = value;
        }
      }
    }

    public AsyncLoad(ILoaderView view, Action<Picture> finish) {
      this.view = view;
      this.finish = finish;
    }
     
    public void Finish(Picture picture) {
      // The callback runs before the flag is set, so a ShowLoadProgress call made during the
      // callback still shows progress.
      finish(picture);
      lock(fLock) {
        finished = true;
      }
    }

    public void ShowLoadProgress() {
      lock (fLock) {
        if (!this.finished) {
          view.ShowLoadProgress();
        }
      }
    }

    public void Failed(string location) {
      Finished = true;
      this.view.ShowLoadFailed(location);
    }

    public void Failed(string location, Exception exception) {
      Finished = true;
      this.view.ShowLoadFailed(location, exception);
    }
  }
}
