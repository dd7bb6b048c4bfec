using System;
using System.Collections.Generic;
using Lucene.Net.Analysis;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Store;
using Lucene.Net.Search;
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
            return GetListOfIndexedFiles(int.MaxValue);
        }

        public IEnumerable<string> GetListOfIndexedFiles(int maxCount)
        {
            // Each distinct path is one term, so this lists each indexed picture once.
            return GetAllTerms("parentDocument", maxCount).Keywords;
        }

        public KeywordCloud GetAllTerms(string termName)
        {
            return GetAllTerms(termName, 100);
        }
        
        /// <summary>
        /// Walks the term dictionary from the first term of the field; count caps distinct terms,
        /// not documents. A missing index gives an empty cloud.
        /// </summary>
        public KeywordCloud GetAllTerms(string termName, int count)
        {
            if (!IndexReader.IndexExists(indexLocation))
            {
                return new KeywordCloud(new List<KeywordFreq>());
            }

            var searcher = IndexReader.Open(indexLocation);
            var result = new List<KeywordFreq>();
            try
            {
                var fieldTerms = searcher.Terms(new Term(termName, ""));
                if (fieldTerms != null)
                {
                    var n = 0;
                    var seen = new Set<string>();
                    do
                    {
                        var term = fieldTerms.Term();
                        // Terms are sorted by field then text, so the first term of another field
                        // marks the end of this field.
                        if (term == null || term.Field() != termName)
                        {
                            break;
                        }

                        var termText = term.text;
                        if (!seen.Contains(termText))
                        {
                            ++n;
                            seen.Add(termText);
                            var df = fieldTerms.DocFreq();
                            result.Add(new KeywordFreq(termText, df));
                        }
                    } while (fieldTerms.Next() && n < count);
                }
                return new KeywordCloud(result);

            }
            finally
            {
                searcher.Close();
            }
        }

        /// <summary>
        /// Deletes through a reader; the deletions take effect when it is closed.
        /// </summary>
        public void RemoveFromIndex(string imagePath)
        {
            if (!IndexReader.IndexExists(indexLocation))
            {
                return;
            }
            var reader = IndexReader.Open(indexLocation);
            try
            {

                reader.DeleteDocuments(IndexedEntity.GetSearchByParentDocumentTerm(imagePath));
            }
            finally
            {
                reader.Close();
            }

        }
        public void AddToIndex(IEnumerable<IndexedEntity> enumerable)
        {
            // false opens an existing index, so the index must already exist at this location.
            var writer = new IndexWriter(indexLocation, AnalyzerConfiguration.GetAnalyzer(), false);
            try
            {
                foreach (var indexedEntity in enumerable)
                {
                    indexedEntity.Index(writer);
                }
            }
            finally
            {
                writer.Close();
            }
        }

        public void GetNumberOfIndexedFiles(out int fileCount, out int annotationCount)
        {
            fileCount = 0;
            annotationCount = 0;
        }
    }
}
