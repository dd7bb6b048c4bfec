/*
 * Builds the Lucene document for one picture: its exact path, its analyzed file name, an annotated
 * flag, and any extra fields a caller-supplied function derives from the picture. Each extra
 * entry's Store, Index, Tokenize and TermVector flags are mapped onto Lucene field options. The
 * static helpers build terms for the file name and the flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Annotate.Core;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Annotate.Core.Domain;
using Field = Lucene.Net.Documents.Field;

namespace Annotate.Search
{
    using Annotate.Core.Util;
    public class IndexedImage : IndexedEntity
    {
        internal IndexedImage(Document document) : base(document)
        {
        }

        public static IndexedImage Create(Picture picture, bool isAnnotated, Func<Picture, IEnumerable<FieldEntry>> additionalFields)
        {
            var fullPath = picture.Location;
            var document = new Document();
            
            var fullPathField = new Field("parentDocument", fullPath, Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
            // The name loses folder and extension: C:\pics\Beach Day.jpg becomes "Beach Day",
            // indexed as the tokens "beach" and "day".
            var fileNameField = new Field("fileName", Path.GetFileNameWithoutExtension(fullPath), Field.Store.YES, Field.Index.ANALYZED, Field.TermVector.NO);
            var containsAnnotations = new Field("containsAnnotations", isAnnotated.ToString(), Field.Store.YES, Field.Index.NOT_ANALYZED, Field.TermVector.NO);
            
            
            document.Add(fullPathField);
            document.Add(fileNameField);
            document.Add(containsAnnotations);
            
            // The delegate itself must not be null; a null result just adds no extra fields.
            var extraFields = additionalFields.Invoke(picture);
            if (extraFields != null)
            {
                foreach (var entry in extraFields)
                {
                    var store = entry.Store ? Field.Store.YES : Field.Store.NO;
                    Field.Index index;
                    if (entry.Index)
                    {
                        if (entry.Tokenize)
                        {
                            index = Field.Index.ANALYZED;
                        }
                        else
                        {
                            index = Field.Index.NOT_ANALYZED;
                        }

                    }
                    else
                    {
                        // Tokenize counts only for indexed entries: Index=true with Tokenize=false
                        // gives NOT_ANALYZED, and Index=false gives NO.
                        index = Field.Index.NO;
                    }

                    var termVector = entry.TermVector ? Field.TermVector.YES : Field.TermVector.NO;
                    document.Add(new Field(entry.Name, entry.Value, store, index, termVector));
                }
            }

            return new IndexedImage(document);
        }

        internal static Term GetSearchByFileName(string fileName)
        {
            return new Term("fileName", fileName);
        }
        public static Term GetSearchByIsAnnotated(bool isAnnotated)
        {
            // bool.ToString yields "True" or "False", the same text Create stores in a
            // non-analyzed field, so the case matches exactly.
            return new Term("containsAnnotations", isAnnotated.ToString());
        }
    }
}
