using System;
using System.Collections.Generic;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace Annotate.Search
{
    /// <summary>
    /// Answers queries from the index at one location. The reader is opened on the first query and
    /// kept until Reload or Close, so entries written meanwhile show after a Reload.
    /// </summary>
    public class SearchGateway
    {
        private const int MaxHits = 1000;

        private readonly string indexLocation;
        private readonly string[] fields;
        private readonly object readerLock = new object();
        private DirectoryReader reader;

        /// <summary>
        /// A free-text query looks in the annotation text, the file name and the given fields.
        /// </summary>
        public SearchGateway(string indexLocation, IEnumerable<string> fields)
        {
            this.indexLocation = indexLocation;
            var all = new List<string> { "content", "fileName" };
            all.AddRange(fields);
            this.fields = all.ToArray();
        }

        public IEnumerable<IndexedEntity> QueryEntities(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
            {
                return new List<IndexedEntity>();
            }
            var parser = new MultiFieldQueryParser(LuceneVersion.LUCENE_48, fields, AnalyzerConfiguration.GetAnalyzer());
            Query query;
            try
            {
                query = parser.Parse(text);
            }
            catch (ParseException)
            {
                // Text typed into the search bar is queried as it stands, so a half-typed
                // expression is searched for its words.
                query = parser.Parse(QueryParserBase.Escape(text));
            }
            return Search(query);
        }

        /// <summary>
        /// Keywords are indexed lower-cased and whole, so the keyword matches only as a whole.
        /// </summary>
        public IEnumerable<IndexedEntity> QueryKeywords(string keyword)
        {
            return Search(new TermQuery(new Term("keyword", keyword.ToLower())));
        }

        public IEnumerable<IndexedEntity> QueryAnnotatedEntities()
        {
            return Search(new TermQuery(IndexedImage.GetSearchByIsAnnotated(true)));
        }

        public IEnumerable<string> QueryAnnotatedImages()
        {
            var result = new List<string>();
            foreach (var entity in QueryAnnotatedEntities())
            {
                result.Add(entity.ParentDocumentPath);
            }
            return result;
        }

        /// <summary>
        /// Hits are read into a list under the lock, so Reload or Close cannot close the reader
        /// under a running query. A missing index gives no hits.
        /// </summary>
        private List<IndexedEntity> Search(Query query)
        {
            var result = new List<IndexedEntity>();
            lock (readerLock)
            {
                if (reader == null)
                {
                    var directory = FSDirectory.Open(indexLocation);
                    if (!DirectoryReader.IndexExists(directory))
                    {
                        return result;
                    }
                    reader = DirectoryReader.Open(directory);
                }
                var searcher = new IndexSearcher(reader);
                foreach (var hit in searcher.Search(query, MaxHits).ScoreDocs)
                {
                    result.Add(new IndexedEntity(searcher.Doc(hit.Doc)));
                }
            }
            return result;
        }

        public void Reload()
        {
            Close();
        }

        public void Close()
        {
            lock (readerLock)
            {
                if (reader != null)
                {
                    reader.Dispose();
                    reader = null;
                }
            }
        }
    }
}
