/*
 * Walks the configured folders recursively and turns each supported, not-yet-indexed picture into
 * an image entry plus the entries parsed from its annotation metadata, writing them to a Lucene
 * index through one IndexWriter per Run. The walk is lazy: ProcessDocuments writes each entry
 * before asking for the next, so per-file bookkeeping and progress events fire as the writer
 * advances. Pictures changed during a run are queued by EnqueueForUpdate and written between
 * entries, while outside a run they are updated at once through LuceneIndex. runLock guards
 * isRunning and stop, toUpdateLock guards the queue, and indexedFilesLock guards the set of
 * indexed paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;

namespace Annotate.Search
{
	public class Indexer
	{
		private string indexLocation;
		private List<string> indexedLocations;
		readonly IPictureFactory pictureFactory;
		private int annotationsIndexed;
		private int filesIndexed;
		/// <summary>
		/// Paths already in the index, loaded at construction and grown during a run; IsFileIndexed
		/// may read it from other threads, so every later access takes indexedFilesLock.
		/// </summary>
		private Set<string> indexedFiles;
		private IndexWriter indexWriter;

		public event EventHandler<TEventArgs<IndexingProgress>> Progress;

        private readonly Object toUpdateLock   = new Object();
        /// <summary>
        /// Pictures changed while a run is in progress, each paired with the continuation to call
        /// once it has been re-indexed; guarded by toUpdateLock.
        /// </summary>
        private readonly Queue<UpdateItem> toUpdate = new Queue<UpdateItem>();

	    private readonly Object runLock = new Object();

        private readonly Object indexedFilesLock = new Object();

        private Set<string> supportedExtensions = new Set<string>();

	    private LuceneIndex luceneIndex;
	    /// <summary>
	    /// Written only under runLock, but volatile so SetIndexedLocations can read it without the
	    /// lock.
	    /// </summary>
	    private volatile bool isRunning;
        /// <summary>
        /// Set by Stop and cleared at the start of each Run, so a Stop issued before Run starts has
        /// no effect.
        /// </summary>
        private bool stop;

	    private IFieldParser fieldParser;

        public Indexer(string indexLocation, IEnumerable<string> indexedLocations, IPictureFactory pictureFactory, IEnumerable<string> extensions)
        {
            this.SupportedExtensions = extensions;

            this.indexLocation = indexLocation;

            // The LuceneIndex property builds its wrapper from indexLocation, so that field must
            // be assigned first; this call also leaves the luceneIndex field set for
            // QueryIndexingStatus.
            var indexedFileList = LuceneIndex.GetListOfIndexedFiles();

            // inefficient, but ok for small enough sets
            this.indexedFiles = new Set<string>(indexedFileList);
		    
            this.indexedLocations = new List<string>(indexedLocations);
		    this.pictureFactory = pictureFactory;

		}

        public IFieldParser FieldParser
        {
            get { return fieldParser; }
            set { fieldParser = value; }
        }

		private void OnProgress(IndexingProgress progress)
		{
			var handler = this.Progress;
			if (handler != null)
				handler(this, new TEventArgs<IndexingProgress>(progress));
		}
		
		public void Run()
        {
            lock(runLock)
            {
                isRunning = true;
                stop = false;
            }

            try
            {
                if (indexWriter != null)
                    indexWriter.Dispose();

                indexWriter = GetIndexWriter();
                annotationsIndexed = 0;
                filesIndexed = 0;
                
                // Nothing is read from disk yet, because the sequence is only driven by the loop
                // in ProcessDocuments.
                var documents = IterateDocuments();

                ProcessDocuments(documents, indexWriter);
            }
            finally
            {
                if (indexWriter != null)
                {
                    // Merges the index down to one segment before closing, even when the walk
                    // threw or was stopped.
                    indexWriter.ForceMerge(1);
                    indexWriter.Dispose();
                }

                lock (runLock)
                {
                    // isRunning is cleared under runLock before draining, so from here on
                    // EnqueueForUpdate goes straight to Update and only items queued earlier
                    // remain.
                    isRunning = false;
                }

                // in case we are done, and still have documents queued, just index them; each is
                // taken off the queue and its continuation runs, as in ProcessDocuments
                while (toUpdate.Count > 0)
                {
                    UpdateItem item;
                    lock (toUpdateLock) item = toUpdate.Dequeue();
                    Update(item.Picture);
                    item.Continue();
                }
            }
        }

        private void ProcessDocuments(IEnumerable<IndexedEntity> documents, IndexWriter writer)
        {
            foreach (var document in documents)
            {
                WriteSingleIndexEntry(document, writer);

                /************ check for updated image ***************************/
                UpdateItem updateWork = NextQueuedItem();
                if (updateWork != null)
                {
                    foreach (var doc in ProcessFileWithMetadata(updateWork.Picture))
                    {
                        WriteSingleIndexEntry(doc, writer);
                    }
                    updateWork.Continue();
                }
                /***************** check for stop *******************************/
                lock (runLock)
                {
                    // Breaking disposes the iterator chain, which disposes the open picture
                    // through the using block in ProcessPicture. The file in progress keeps the
                    // entries already written, but it is neither counted nor recorded as indexed.
                    if (stop)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The picture's old entries are removed while the lock is still held, so the same item
        /// cannot be dequeued and removed twice. They are removed through the open writer, since the
        /// write lock refuses a second one.
        /// </summary>
        private UpdateItem NextQueuedItem()
        {
            UpdateItem updateWork;
            lock (toUpdateLock)
            {
                if (toUpdate.Count > 0)
                {
                    updateWork = toUpdate.Dequeue();
                    // Uses the indexWriter field, which is the writer Run passed to
                    // ProcessDocuments.
                    indexWriter.DeleteDocuments(IndexedEntity.GetSearchByParentDocumentTerm(updateWork.Picture.Location));
                }
                else
                {
                    updateWork = null;
                }
            }
            return updateWork;
        }

        private void WriteSingleIndexEntry(IndexedEntity doc, IndexWriter writer)
        {
            doc.Index(writer);
            // Only annotation entries are counted here; image entries are tallied per file through
            // filesIndexed.
            if (doc is IndexedAnnotation)
                annotationsIndexed ++;
        }

	    private IEnumerable<IndexedEntity> IterateDocuments()
		{
			foreach (var indexedFolder in indexedLocations)
			{    
				foreach (var fileDoc in RecurseFolder(indexedFolder))
				{
					yield return fileDoc;
				}
			}
		}
		
        private IEnumerable<IndexedEntity> RecurseFolder(string indexedFolder)
		{
			// Lists only this folder's own files, and subfolders are walked afterwards, so the
			// traversal is depth-first with files before subfolders. An unreadable folder gives an
			// empty list.
			var localFiles = SafeDirectory.GetFiles(indexedFolder);
				
			foreach (var path in localFiles)
			{
                if (IsSupportedFileType(path) && !IsFileIndexed(path))
				{
					foreach (var fileDoc in ProcessPicture(path))
					{
						yield return fileDoc;
					}

					// Runs only when the consumer asks for the entry after this file's last one,
					// so the progress below already counts this file's annotations. A picture that
					// could not be opened yields no entries but is still counted and recorded, so
					// later runs skip it.
					filesIndexed++;

                    lock (indexedFilesLock)
                    {
                        indexedFiles.AddIfNotFound(path);
                    }

					OnProgress(new IndexingProgress(null, annotationsIndexed, filesIndexed));
				}    
			}
            
            /* iterate subdirectories */
			var subfolders = SafeDirectory.GetDirectories(indexedFolder);

			foreach (var subfolder in subfolders)
			{
				foreach (var fileDoc in RecurseFolder(subfolder))
				{
					yield return fileDoc;
				}
			}
		}

		private bool IsSupportedFileType(string path)
		{
		    // Path.GetExtension keeps the dot, e.g. "photo.JPG" gives ".JPG", so configured
		    // extensions need the dot; case is ignored through the comparer set in
		    // SupportedExtensions.
		    return supportedExtensions.Contains(Path.GetExtension(path));
		}

        private IEnumerable<IndexedEntity> ProcessPicture(string path)
		{
			Picture picture = null;

			try
			{
				// A failure to open is logged, and the file then produces no entries instead of
				// ending the run.
				picture = pictureFactory.CreatePictureRepresentationReadOnly(path);
			}
			catch(Exception ex)
			{
				Trace.WriteLine(string.Format("could not process picture: '{0}': {1}", path, ex.ToString()));
			}

			if (picture != null)
				using (picture)
				{
					foreach(var doc in ProcessFileWithMetadata(picture))
						yield return doc;
				}
				
		}
        
		private IEnumerable<IndexedEntity> ProcessFileWithMetadata(Picture picture)
        {
            Metadata metadata = null;
            
            try
            {
                // A failed metadata read is logged, and the image entry is still produced, marked
                // as not annotated.
                metadata = picture.Metadata;
            }
            catch(Exception x)
            {
                Trace.WriteLine("Error while indexing: " + x.ToString());
            }

            bool isAnnotated = false;
            if (metadata != null) isAnnotated = metadata.ContainsAnnotations;

            // The image entry always comes first and receives GetAdditionalFields as a callback;
            // without a parser, that callback yields null.
            yield return IndexedImage.Create(picture, isAnnotated, GetAdditionalFields);

			if (metadata != null)
			{
                foreach (var doc in IndexedAnnotation.ParseMetadata(picture, metadata))
				{
					yield return doc;
				}
			}
        }

        private IEnumerable<FieldEntry> GetAdditionalFields(Picture picture)
	    {
	        if (fieldParser != null)
	            return fieldParser.ParseFields(picture);
	        return null;
	    }

	    private IndexWriter GetIndexWriter()
		{
			// A new index is created only when none exists yet. Otherwise, entries are appended.
			// The folder is created when it is missing.
			return LuceneIndex.OpenWriter(indexLocation, OpenMode.CREATE_OR_APPEND);
		}       
        
		public void SetIndexedLocations(IEnumerable<string> enumerable)
        {
            if(isRunning)
            {
                throw new ApplicationException("Can not reset indexed locations while indexing is in progress");
            }
			indexedLocations = new List<string>(enumerable);
		}
        
        /// <summary>
        /// For exceptional cases: causes indexing to stop on next loop iteration
        /// </summary>
        public void Stop()
        {
            lock(runLock)
            {
                stop = true;
            }
        }
        
        /// <summary>
        /// Not optimized yet, so use only for smaller indexes
        /// </summary>
		public KeywordCloud GetAllTerms(string termName)
		{
			return LuceneIndex.GetAllTerms(termName);
		}

	    public bool IsFileIndexed(string location)
	    {
            lock(indexedFilesLock)
	        {
                return indexedFiles.Contains(location);
            }
	    }

        public void Clear()
        {
            lock(indexedFilesLock)
            {
                // Only the in-memory set is emptied and the index is untouched, so the next Run
                // treats every file under the indexed folders as new.
                indexedFiles.Clear();
            }
        }

	    public bool IndexExists
	    {
	        get
	        {
	            return DirectoryReader.IndexExists(FSDirectory.Open(indexLocation));
	        }
	    }

        private LuceneIndex LuceneIndex
        {
            get
            {
                // Created on first use, which the constructor's call makes happen during
                // construction.
                if (luceneIndex == null)
                {
                    luceneIndex = new LuceneIndex(indexLocation);
                }
                return luceneIndex;
            }
        }

        public void Update(Picture picture)
        {
            lock(runLock)
            {
                // Holding runLock across the whole update keeps Run from starting until the old
                // entries are removed and the new ones added.
                if (isRunning)
                {
                    throw new ApplicationException("Can not update picture while indexer is running");
                }
                
                LuceneIndex.RemoveFromIndex(picture.Location);
                // Lazy: the entries are built while AddToIndex enumerates them, still under
                // runLock.
                var updatedBits = ProcessFileWithMetadata(picture);
                LuceneIndex.AddToIndex(updatedBits);
            }
        }

        public void EnqueueForUpdate(Picture picture, Annotate.Core.Util.Action continuation)
        {
            lock(runLock)
            {
                // Update takes runLock again, which Monitor allows on the same thread. Checking
                // and enqueuing under one lock means an item is either updated now or queued
                // before Run's final drain.
                if (!isRunning)
                {
                    Update(picture);
                    continuation();
                }
                else
                {
                    lock (toUpdateLock)
                    {
                        toUpdate.Enqueue(new UpdateItem(picture, continuation));
                    }
                }
            }
        }

        public IEnumerable<string> SupportedExtensions
	    {
            get { return supportedExtensions; }
            // Copies the extensions into a set that compares without regard to case, e.g. ".jpg"
            // matches ".JPG".
            set { supportedExtensions = new Set<string>(value, StringComparer.InvariantCultureIgnoreCase); }
	    }

        public IndexingProgress QueryIndexingStatus()
        {
            int fileCount;
            int annotationCount;
            // The counts come from the index itself, not from the counters of a run in progress.
            luceneIndex.GetNumberOfIndexedFiles(out fileCount, out annotationCount);
            return new IndexingProgress(null, annotationCount, fileCount);
        }
    }

    /// <summary>
    /// Snapshot of counters carried by Progress events; every construction in this file passes null
    /// for the last document.
    /// </summary>
    public class IndexingProgress
	{
		private IndexedEntity lastDocument;
		private int annotationsIndexed;
		private int filesIndexed;

		public IndexedEntity LastDocument { get { return lastDocument; } }
		public int AnnotationsIndexed { get {return annotationsIndexed; } }
        public int FilesIndexed { get { return filesIndexed; } }

		public IndexingProgress(IndexedEntity lastDocument, int annotationsIndexed, int filesIndexed)
		{
			this.lastDocument = lastDocument;
			this.annotationsIndexed = annotationsIndexed;
			this.filesIndexed = filesIndexed;
		}
	}

    /// <summary>
    /// Each listing call logs any exception and returns an empty array, so the walk skips a missing
    /// or unreadable folder instead of failing; the listings are not recursive.
    /// </summary>
    public static class SafeDirectory
    {
        public static string[] GetFiles(string indexedFolder)
        {
            try
            {
                return System.IO.Directory.GetFiles(indexedFolder);
            }
            catch (Exception x)
            {
                Trace.WriteLine("Error while getting file list: " + x.ToString());
                return new string[0];
            }
        }

        public static string[] GetFiles(string indexedFolder, string pattern)
        {
            try
            {
                return System.IO.Directory.GetFiles(indexedFolder, pattern);
            }
            catch (Exception x)
            {
                Trace.WriteLine("Error while getting file list: " + x.ToString());
                return new string[0];
            }
        }

        public static string[] GetDirectories(string indexedFolder)
        {
            try
            {
                return System.IO.Directory.GetDirectories(indexedFolder);
            }
            catch (Exception x)
            {
                Trace.WriteLine("Error while getting directory list: " + x.ToString());
                return new string[0];
            }
        }
    }
}
