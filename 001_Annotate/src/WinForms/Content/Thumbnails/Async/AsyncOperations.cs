/*
 * Global registry of background workers that StopAll halts in one pass, swallowing any exception a
 * Stop throws. After StopAll, Register stops each newly registered worker at once and still adds
 * it to the list.
 */
using System;
using System.Collections.Generic;

namespace Annotate.WinForms.Content.Thumbnails.Async {
  public static class AsyncOperations {
    private static readonly object syncLock = new object();
    private static List<IStop> stoppables = new List<IStop>();
    private static bool disposed;
    public static void StopAll() {
      lock (syncLock) {
        foreach (var stopable in stoppables) {
          try {
            stopable.Stop();
          } catch(Exception) {
          }
        }
        stoppables.Clear();
        disposed = true;
        
      }
    }


    public static void Register(IStop stop) {
      lock (syncLock)
      {
        if(disposed)
          stop.Stop();
        stoppables.Add(stop);
      }
    }
  }
}
