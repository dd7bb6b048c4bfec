/*
 * Process-wide singleton wrapping an Indexer and its AsyncIndexer for the search index. Init must
 * run once before Run, Update or Restart; it loads the indexed folders and registers the instance
 * with AsyncOperations. Keyword lists and the keyword cloud come from the index's "keyword" terms
 * and are cached under one lock; the update and finished callbacks clear both caches, so the next
 * read rebuilds them. PurgeIndex stops indexing, deletes the index folder and can restart from the
 * saved folder list, raising events before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Search;
using Annotate.WinForms.Controllers.AutoCompletion;
using Annotate.WinForms.Content;
using Annotate.WinForms.Content.Thumbnails.Async;
using Annotate.WinForms.Search.Settings;
using Annotate.Core.Util;
using Action = Annotate.Core.Util.Action;

namespace Annotate.WinForms.Search
{
    public class FileIndexer : IStop
    {
        public event EventHandler Finished;
        public event EventHandler BeforeIndexPurged;
        public event EventHandler AfterIndexPurged;
        public event EventHandler IndexUpdated;

        private AsyncIndexer indexer;
        private bool isFinished;
        private Indexer idx;

        private readonly object keywordsLock = new object();
        private KeywordList keywords;

        public IKeywordList Keywords {
            get {
                lock (keywordsLock) {
                    if (keywords == null) {
                        // Built from the index terms and cached until OnIndexUpdated or OnFinished clears it.
                        // With no index, it caches an empty list.
                        keywords = new KeywordList(GetAllKeywords());
                    }
                    return keywords;
                }
            }
        }

        private KeywordCloud cloud;

        public KeywordCloud Cloud {
            get {
                lock (keywordsLock) {
                    if (cloud == null) {
                        // When no index exists GetFreqs returns null, which stays uncached, so
                        // each access tries again.
                        cloud = GetFreqs();
                    }
                    return cloud;
                }
            }
        }

        public bool IsFinished
        {
            get
            {
                return isFinished;
            }
        }

        public event EventHandler<TEventArgs<IndexingProgress>> Progress;

        public bool IsRunning {
            get {
                // Before Init there is no indexer, so it reports not running.
                if (indexer == null) {
                    return false;
                } else {
                    return indexer.IsRunning;
                }
            }
        }

        public bool IndexExists
        {
            get { 
                return idx.IndexExists;
            }
        }

        public bool Enabled {
            get;
            set;
        }

        private void OnBeforeIndexPurged() {
            var h = BeforeIndexPurged;
            if (h != null) h(this, EventArgs.Empty);
        }

        private void OnAfterIndexPurged() {
            var h = AfterIndexPurged;
            if (h != null) h(this, EventArgs.Empty);
        }

        private void OnProgress(IndexingProgress value) {
            var h = Progress;
            if (h != null) h(this, new TEventArgs<IndexingProgress>(value));
        }

        private void OnIndexUpdated() {
            lock (keywordsLock) {
                // invalidate cached keywords
                keywords = null;
                cloud = null;
            }
            // Caches are cleared before handlers run, so a handler reading Keywords or Cloud gets
            // them rebuilt from the updated index.
            var h = IndexUpdated;
            if (h != null) h(this, EventArgs.Empty);
        }


        private void OnFinished() {
            // Set before handlers run, so they see IsFinished as true.
            isFinished = true;
            lock (keywordsLock) {
                keywords = null;
                cloud = null;
            }
            var h = Finished;
            if (h != null) h(this, new EventArgs());
        }

        public void Init(IPictureFactory pf, IFieldParser fieldParser) {
            if (Initialized) {
                // A second Init throws MethodAccessException, so the indexer and its registration
                // are created only once.
                throw new MethodAccessException("Already initialized");
            }
            var dir = LocalFolders.GetAndCreateIndexDir();
            var files = IndexedFolders.Load().Files;
            // The picture factory supplies both loading and the set of extensions to index.
            idx = new Indexer(dir, files, pf, pf.SupportedExtensions);
            idx.FieldParser = fieldParser;
            indexer = new AsyncIndexer(idx);
            AsyncOperations.Register(this);
            // Enabled stays false on the singleton until Init sets it.
            Enabled = true;
        }

        public bool Initialized
        {
            get
            {
                return indexer != null;
            }
        }

        public void Run() {
            indexer.Run(OnProgress, OnFinished);
        }

        [Obsolete("not implemented", true)]
        public IndexingProgress QueryIndexingStatus() {
            return idx.QueryIndexingStatus();
        }

        public void Update(Picture picture) {
            if (!Enabled) {
                return;
            }
            if (IndexExists) {
                // OnIndexUpdated is passed as the callback, and it clears the keyword caches;
                // updates are dropped while disabled or when no index exists.
                indexer.Update(picture, OnIndexUpdated);
            }
        }

        public void Restart() {
            // The folder list is reloaded here, so folders saved since Init are picked up.
            var files = IndexedFolders.Load().Files;
            indexer.Restart(files, OnProgress, OnFinished);
        }

        public void PurgeIndex(bool restart) {
            // Indexing is stopped before the index directory is deleted recursively and the
            // in-memory index cleared.
            Stop();
            var dir = LocalFolders.GetAndCreateIndexDir();
            OnBeforeIndexPurged();
            Directory.Delete(dir, true);
            if (idx != null) {
                idx.Clear();
            }
            if (restart) {
                // Restart is called before AfterIndexPurged, so that event's handlers run after
                // indexing has been restarted.
                Restart();
            }
            OnAfterIndexPurged();
        }

        public void Stop() {
            if (indexer != null) {
                indexer.Stop();
            }
        }

        private IEnumerable<string> GetAllKeywords() {
            var source = GetFreqs();
            if (source == null) {
                return new string[] { };
            }
            return source.Keywords;
        }

        private KeywordCloud GetFreqs() {
            // Terms are read only after Init and when an index exists; otherwise null is returned.
            if (idx != null && IndexExists && indexer != null) {
                return idx.GetAllTerms("keyword");
            }
            return null;
        }

        private FileIndexer()
        {
        }

        public static FileIndexer Instance
        {
            get
            {
                return NestedFileIndexer.instance;
            }
        }

        private class NestedFileIndexer
        {
            /// <summary>
            /// The private constructor makes this field, reached through Instance, the only
            /// FileIndexer.
            /// </summary>
            internal static readonly FileIndexer instance = new FileIndexer();
        }
    }
}
