using System.Collections.Generic;

namespace Annotate.WinForms.Export
{
    /// <summary>
    /// Finds the keywords in an annotation's text.
    /// </summary>
    public interface IKeywordExtractor
    {
        List<string> ExtractKeywords(string text);
    }
}
