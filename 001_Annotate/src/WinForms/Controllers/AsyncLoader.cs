/*
 * Runs picture-creation work on a background thread, one queued item at a time. LoadAsync wraps
 * the factory, its location and a finish callback into an Item that carries an AsyncLoad. It
 * starts the worker thread if it is not running and enqueues the item under syncLock. Loop polls
 * NextItem and hands each item to ProcessItem, which creates and preloads the picture and reports
 * success or failure through the AsyncLoad. The queue is shared by callers and the worker and is
 * only touched under syncLock. Stop ends the loop by clearing run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.WinForms.Content.Thumbnails.Async;

namespace Annotate.WinForms.Controllers
{
    using Annotate.Core.Util;
    internal class AsyncLoader : IStop
    {
        #region Nested type: Item

        /// <summary>
        /// Holds a deferred picture factory, its location and the AsyncLoad that receives the
        /// result; both Fail overloads report failure by location.
        /// </summary>
        private class Item
        {
            private readonly Func<Picture> createPicture;
            private readonly string location;
            private readonly IAsyncLoad load;


            public Func<Picture> CreatePicture
            {
                get { return createPicture; }
            }

            public string Location
            {
                get { return location; }
            }

            public IAsyncLoad Load
            {
                get { return load; }
            }

            public Item(Func<Picture> createPicture, string location, IAsyncLoad load)
            {
                this.createPicture = createPicture;
                this.location = location;
                this.load = load;
            }

            public void Finish(Picture picture)
            {
                load.Finish(picture);
            }

            public void Fail()
            {
                load.Failed(Location);
            }

            public void Fail(Exception exception)
            {
                load.Failed(Location, exception);
            }
        }

        #endregion

        private readonly ILoaderView view;
        private Queue<Item> items = new Queue<Item>();
        private Thread runner;
        /// <summary>
        /// Written by Start and Stop on the calling thread and read by Loop on every pass, so it is
        /// volatile for the worker to see the change.
        /// </summary>
        private volatile bool run;
        private bool syncMode;
        private readonly object syncLock = new object();

        public AsyncLoader(ILoaderView view)
        {
            this.view = view;
        }

        public IAsyncLoad LoadAsync(Func<Picture> createPicture, string location, Action<Picture> finish)
        {
            // Inline path: the item is processed on the caller's thread, so the returned load has
            // already finished or failed.
            if (syncMode)
            {
                AsyncLoad load = new AsyncLoad(view, finish);
                var item = new Item(createPicture, location, load);
                ProcessItem(item);
                return load;
            }
            else
            {
                // Checking run and calling Start inside the same lock that guards the queue keeps
                // two concurrent callers from both starting a thread; after Stop, the next call
                // starts a fresh one.
                lock (syncLock)
                {
                    if (!run)
                        Start();
                    var load = new AsyncLoad(view, finish);
                    items.Enqueue(new Item(createPicture, location, load));
                    return load;
                }
            }
        }

        #region Lifecycle

        public void Start()
        {
            runner = new Thread(Loop);
            // run is set before the thread starts so the first check in Loop does not see false
            // and exit at once.
            run = true;
            runner.Start();
        }

        public void Stop()
        {
            run = false;
            // Gives the loop up to 500 ms to notice run is false and finish its current item
            // before the thread is aborted; items still in the queue stay there.
            if (!runner.Join(500))
            {
                runner.Abort();
            }
        }

        private void Loop()
        {
            try
            {
                AsyncOperations.Register(this);
                while (run)
                {
                    Item item = NextItem();
                    if (item != null)
                    {
                        try
                        {
                            ProcessItem(item);
                        }
                        catch (ThreadAbortException)
                        {
                            // Rethrown so an abort is not reported through the error dialog like
                            // an ordinary processing failure.
                            throw;
                        }
                        catch (Exception exception)
                        {
                            Trace.WriteLine("Error processing item: " + exception);
                            ApplicationWorkflow.ShowErrorReportingDialog(exception);
                        }
                    }
                    // The 1 ms sleep runs on every pass, including when the queue is empty, so an
                    // idle worker yields instead of spinning.
                    Thread.Sleep(1);
                }
            }
            catch (ThreadAbortException exception)
            {
                Trace.WriteLine("Thread was being aborted: " + exception);
                throw;
            }
        }

        private void ProcessItem(Item item)
        {
            Picture picture = null;
            try
            {
                picture = item.CreatePicture();
                // A null picture counts as a failure without an exception, and Finish is not
                // called.
                if (picture == null)
                    item.Fail();
                else
                {
                    picture.PreLoad();
                    item.Finish(picture);
                }
            }
            catch (Exception exception)
            {
                // A picture that was created but failed in PreLoad or Finish is disposed. Fail
                // sits in finally, so the failure is still reported if Dispose itself throws.
                try
                {
                    if (picture != null) picture.Dispose();
                }
                finally
                {
                    item.Fail(exception);
                }
            }
        }


        private Item NextItem()
        {
            lock (syncLock)
            {
                // Returns null when the queue is empty, which Loop treats as nothing to do.
                return items.Count > 0 ? items.Dequeue() : null;
            }
        }

        #endregion
    }
}
