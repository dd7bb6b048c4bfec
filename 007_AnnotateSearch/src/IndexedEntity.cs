/*
 * Wraps one Lucene document and reads its stored fields by name; image and annotation documents
 * share the parentDocument field, and Index adds the wrapped document to a given writer.
 */
using System;
using Annotate.Core.Domain;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Annotate.Core;

namespace Annotate.Search
{
    public class IndexedEntity
    {
        protected Document document;
        internal Document Document
        {
            get
            {
                return document;
            }
            set
            {
                document = value;
            }
        }

        public string ParentDocumentPath
        {
            get
            {
                return document.Get("parentDocument");
            }
        }
        /// <summary>
        /// "True" or "False" on image documents; null on annotation documents, which lack this
        /// field.
        /// </summary>
        public string ContainsAnnotations
        {
            get
            {
                return document.Get("containsAnnotations");
            }
        }

        /// <summary>
        /// Leaves document null, so every accessor throws until Document is set.
        /// </summary>
        public IndexedEntity()
        {
        }

        internal IndexedEntity(Document document)
        {
            this.document = document;
        }
        internal void Index(IndexWriter writer)
        {
            writer.AddDocument(document);
        }

        internal static Term GetSearchByParentDocumentTerm(string parentDocumentFullPath)
        {
            return new Term("parentDocument", parentDocumentFullPath);
        }

        public string Get(string name)
        {
            return document.Get(name);
        }
    }
}
