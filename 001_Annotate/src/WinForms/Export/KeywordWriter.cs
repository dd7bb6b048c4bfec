/*
 * Adds keywords extracted from an image's annotations to the IPTC keyword list of an XMP packet.
 * The existing keywords seed a case-insensitive set, so a keyword already present in any casing,
 * or repeated across annotations, is skipped.
 */
using Annotate.Core.Domain;
using Annotate.Core.Util;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Export
{
    public class KeywordWriter
    {
        public static void WriteIptcKeywords(Metadata metadata, Xmp xmp, IKeywordExtractor extractor)
        {
            Iptc iptc = new Iptc(xmp);


            Set<string> existing = new Set<string>(iptc.Keywords, System.StringComparer.InvariantCultureIgnoreCase);

            // extract keywords from both the title and from all other annotations
            foreach (Annotation annotation in metadata.Layers[0].NotesWithCoordinates)
            {
                AddKeywordsFromText(annotation.Text, iptc, extractor, existing);
            }

            {
                Annotation titleAnnotation = metadata.Layers[0].
                                             GetAnnotationByType(AnnotationType.TitleAnnotation);
                if (titleAnnotation != null)
                {
                    AddKeywordsFromText(titleAnnotation.Text, iptc, extractor, existing);
                }
            }
        }

        private static void AddKeywordsFromText(string text, Iptc iptc, IKeywordExtractor extractor,
                                                Set<string> existing)
        {
            var candidate = ExtractKeywords(text, extractor);
            // A null list, whether from a null extractor or one that returns null, adds nothing,
            // and empty strings are skipped as well.
            if (candidate != null)
            {
                foreach (var keywordString in candidate)
                {
                    if (!string.IsNullOrEmpty(keywordString) && !existing.Contains(keywordString))
                    {
                        iptc.Keywords.Add(keywordString);
                        existing.Add(keywordString);
                    }
                }
            }
        }

        private static System.Collections.Generic.List<string> ExtractKeywords(string text, IKeywordExtractor extractor)
        {
            if (extractor != null)
            {
                return extractor.ExtractKeywords(text);
            }
            return null;
        }
    }
}
