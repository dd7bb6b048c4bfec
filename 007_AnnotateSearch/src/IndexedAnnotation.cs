/*
 * Turns the annotations in a picture's metadata into Lucene documents, one per annotation with
 * text, and reads their fields back. Each document holds the analyzed text, the picture's path as
 * an exact parentDocument value, and the annotation's id, so a delete by parent path removes the
 * annotations together with their image.
 */
using System;
using System.Collections.Generic;
using Annotate.Core;
using Annotate.Core.Domain;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Field = Lucene.Net.Documents.Field;

namespace Annotate.Search
{
    public class IndexedAnnotation : IndexedEntity
    {
        public string ID
        {
            get
            {
                return document.Get("id");
            }
        }
        public string Content
        {
            get
            {
                return document.Get("content");
            }
        }

        public IndexedAnnotation()
        {

        }
        internal IndexedAnnotation(Document document)
            : base(document)
        {
            
        }

        internal static IndexedAnnotation Create(Annotation annotation, Picture picture)
        {
            var fullPath = picture.Location;
            var document = new Document();

            var contentField = new Field("content", annotation.Text, Field.Store.YES, Field.Index.ANALYZED, Field.TermVector.YES);
            // Not analyzed, so the whole path is a single term that GetSearchByParentDocumentTerm
            // matches exactly.
            var documentField = new Field("parentDocument", fullPath, Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
            var idField = new Field("id", annotation.ID, Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
            
            document.Add(contentField);
            document.Add(documentField);
            document.Add(idField);

            return new IndexedAnnotation(document);
        }

        public static IEnumerable<IndexedAnnotation> ParseMetadata(Picture picture, Metadata metadata)
        {

            if (metadata != null && metadata.ContainsAnnotations)
            {
                // Only the first layer is read, and annotations with null or empty text produce no
                // document; iteration is deferred until the caller enumerates.
                foreach (var annotation in metadata.Layers[0].Annotations)
                {
                    if (string.IsNullOrEmpty(annotation.Text))
                    {
                        continue;
                    }

                    yield return Create(annotation, picture);
                }

            }
        }
        public static Term GetSearchForAnnotationTextTerm(string text)
        {
            // The field is analyzed, so a match needs text equal to one indexed token, e.g.
            // lowercase "beach" rather than "Beach".
            return new Term("content", text);
        }

    }
}
