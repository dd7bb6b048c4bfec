/*
 * Runs an Indexer on a low-priority background thread. Start stores the callbacks and launches
 * RunIndexer, which runs the indexer and then calls finished, while the indexer's Progress events
 * go to the stored progress callback. IsRunning, guarded by runLock, decides whether Update queues
 * a picture with the running indexer or indexes it at once. AsyncQueryParams carries a query's
 * text and callbacks through one thread-pool state object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Annotate.Core.Domain;

namespace Annotate.Search
{
    using Annotate.Core.Util;
    public class AsyncIndexer
    {
        private readonly object runLock = new object();
        private Thread runner;
        private Indexer indexer;
        private Action<IndexingProgress> progress;
        private Action finished;
        private volatile bool isRunning;
        /// <summary>
        /// Set in RunIndexer's finally block after IsRunning goes false, so Stop can wait until the
        /// runner has left the indexer; auto-reset, so each Set releases one wait.
        /// </summary>
        private AutoResetEvent isRunningSignal = new AutoResetEvent(false);
        public bool IsRunning
        {
            get
            {
                lock (runLock)
                {
                    return isRunning;
                }
            }
            private set
            {
                lock (runLock)
                {
                    isRunning = value;
                }

            }
        }
        public AsyncIndexer(Indexer indexer)
        {
            this.indexer = indexer;
            this.indexer.Progress += indexer_Progress;
        }

        /// <summary>
        /// Runs on the thread that raises Progress, and needs a progress callback already stored by
        /// Start.
        /// </summary>
        void indexer_Progress(object sender, TEventArgs<IndexingProgress> e)
        {
            progress(e.Value);
        }

        public void Run(Action<IndexingProgress> progress, Action finished)
        {
            Start(progress, finished);
        }

        private void RunIndexer()
        {
            try
            {
                IsRunning = true;
                indexer.Run();
                finished();
            }
            catch (ThreadAbortException ex)
            {
                Trace.WriteLine("Thread was being aborted: " + ex);
            }
            finally
            {
                // Runs whether Run completes, throws or is aborted, so Stop and Update see the
                // thread as done; finished is skipped when Run throws.
                IsRunning = false;
                isRunningSignal.Set();
            }
        }
        public void Restart(IEnumerable<string> indexedLocations, Action<IndexingProgress> progress, Action finished) 
        {
            Stop();
            indexer.SetIndexedLocations(indexedLocations);
            Start(progress, finished);
        }
        private void Start(Action<IndexingProgress> progress, Action finished)
        {
            if(progress==null)
            {
                throw new ArgumentNullException("progress");
            }
            if(finished==null)
            {
                throw new ArgumentNullException("finished");
            }
            this.finished = finished;
            this.progress = progress;

            runner = new Thread(RunIndexer);
            runner.Priority = ThreadPriority.Lowest;
            // Set before the thread starts, so a Stop or Update right after Start already treats
            // the indexer as running.
            IsRunning = true;
            runner.Start();
        }
        public void Stop()
        {
            if(IsRunning)
            {
                indexer.Stop();
                // The indexer is asked to stop, then the thread gets 1.5 seconds to exit before
                // being aborted; the later wait covers its finally block.
                if (!runner.Join(1500))
                {
                    runner.Abort();
                }

                isRunningSignal.WaitOne(1500, false);
            }
        }
        public void Update(Picture picture, Action continuation)
        {
            lock (runLock)
            {
                // The lock keeps RunIndexer's finally from clearing IsRunning between this check
                // and the enqueue; when idle, the picture is indexed synchronously and the
                // continuation runs on the caller's thread.
                if (IsRunning)
                {
                    indexer.EnqueueForUpdate(picture, continuation);
                }
                else
                {
                    indexer.Update(picture);
                    continuation();
                }
            }
            
        }
    }
    class AsyncQueryParams
    {
        private readonly string text;
        private readonly Action<IndexedEntity> nextHit;
        private readonly Action<List<IndexedEntity>> complete;

        public string Text
        {
            get { return text; }
        }

        public Action<IndexedEntity> NextHit
        {
            get { return nextHit; }
        }

        public Action<List<IndexedEntity>> Complete
        {
            get { return complete; }
        }

        public AsyncQueryParams(string text, Action<IndexedEntity> nextHit, Action<List<IndexedEntity>> complete)
        {
            this.text = text;
            this.nextHit = nextHit;
            this.complete = complete;
        }
    }
}
