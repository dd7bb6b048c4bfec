/*
 * Returns the real extractor only when TrialController reports that expert features are available;
 * otherwise it returns a null extractor that yields no keywords.
 */
#region

using Annotate.WinForms.Activation.UI;

#endregion

namespace Annotate.WinForms.Export
{
    public class KeywordExtractorFactory
    {
        public static IKeywordExtractor GetExtractor()
        {
            if (TrialController.Instance.ExpertFeaturesAvailable)
            {
                return new KeywordExtractor();
            } else
            {
                return new NullKeywordExtractor();
            }
        }
    }
}
