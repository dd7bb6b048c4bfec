/*
 * Reads and writes the Lucene index kept in one folder. Each call opens its own reader or writer
 * and disposes it before returning, so nothing is held between calls. GetAllTerms lists a field's
 * distinct terms with document counts, and the indexed file list is that listing over
 * parentDocument. Writes open a writer in append mode, add or delete documents, then dispose it.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Analysis;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Store;
using Lucene.Net.Search;
using Lucene.Net.Util;
using Term = Lucene.Net.Index.Term;
using Annotate.Core.Util;

namespace Annotate.Search
{
    public class LuceneIndex
    {
        private readonly string indexLocation;

        public LuceneIndex(string indexLocation)
        {
            this.indexLocation = indexLocation;
        }
        public IEnumerable<string> GetListOfIndexedFiles()
        {
            // int.MaxValue removes the limit, so every distinct path is listed.
            return GetListOfIndexedFiles(int.MaxValue);
        }

        public IEnumerable<string> GetListOfIndexedFiles(int maxCount)
        {
            // Image and annotation documents both carry parentDocument, but each path appears only
            // once as a term.
            return GetAllTerms("parentDocument", maxCount).Keywords;
        }

        public KeywordCloud GetAllTerms(string termName)
        {
            return GetAllTerms(termName, 100);
        }
        
        public KeywordCloud GetAllTerms(string termName, int count)
        {
            var directory = FSDirectory.Open(indexLocation);
            if (!DirectoryReader.IndexExists(directory))
            {
                // A missing index gives an empty cloud instead of an error.
                return new KeywordCloud(new List<KeywordFreq>());
            }

            var reader = DirectoryReader.Open(directory);
            var result = new List<KeywordFreq>();
            try
            {
                var terms = MultiFields.GetTerms(reader, termName);
                if (terms != null)
                {
                    var n = 0;
                    var seen = new Set<string>();
                    // The terms of one field only, in sorted order.
                    var fieldTerms = terms.GetEnumerator();
                    // Stops after count distinct terms; with the default of 100, a field with 250
                    // terms yields its first 100 in sorted order.
                    while (n < count && fieldTerms.MoveNext())
                    {
                        var termText = fieldTerms.Term.Utf8ToString();
                        if (!seen.Contains(termText))
                        {
                            ++n;
                            seen.Add(termText);
                            // Counts documents containing the term, including deleted ones not yet
                            // merged away; an image with two annotations gives its path 3.
                            var df = fieldTerms.DocFreq;
                            result.Add(new KeywordFreq(termText, df));
                        }
                    }
                }
                return new KeywordCloud(result);

            }
            finally
            {
                reader.Dispose();
            }
        }

        /// <summary>
        /// Deletes through a writer of its own; the deletions take effect when it is closed.
        /// </summary>
        public void RemoveFromIndex(string imagePath)
        {
            if (!DirectoryReader.IndexExists(FSDirectory.Open(indexLocation)))
            {
                return;
            }
            var writer = OpenWriter(indexLocation, OpenMode.APPEND);
            try
            {

                // Matches every document, image and annotation alike, whose parentDocument equals
                // the path exactly.
                writer.DeleteDocuments(IndexedEntity.GetSearchByParentDocumentTerm(imagePath));
            }
            finally
            {
                writer.Dispose();
            }

        }
        public void AddToIndex(IEnumerable<IndexedEntity> enumerable)
        {
            // Append mode needs an existing index; entities are added in enumeration order, and a
            // failure part-way still disposes the writer.
            var writer = OpenWriter(indexLocation, OpenMode.APPEND);
            try
            {
                foreach (var indexedEntity in enumerable)
                {
                    indexedEntity.Index(writer);
                }
            }
            finally
            {
                writer.Dispose();
            }
        }

        /// <summary>
        /// Lucene allows one open writer per index: a second one fails on the write lock.
        /// </summary>
        internal static IndexWriter OpenWriter(string location, OpenMode mode)
        {
            var config = new IndexWriterConfig(LuceneVersion.LUCENE_48, AnalyzerConfiguration.GetAnalyzer()) { OpenMode = mode };
            return new IndexWriter(FSDirectory.Open(location), config);
        }

        public void GetNumberOfIndexedFiles(out int fileCount, out int annotationCount)
        {
            fileCount = 0;
            annotationCount = 0;
        }
    }
}
