/*
 * Extractor that returns null for any text, which KeywordWriter treats as no keywords.
 */
namespace Annotate.WinForms.Export
{
    public class NullKeywordExtractor : IKeywordExtractor
    {
        public System.Collections.Generic.List<string> ExtractKeywords(string text)
        {
            return null;
        }
    }
}
