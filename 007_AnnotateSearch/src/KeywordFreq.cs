/*
 * Pairs a term with its count, which GetAllTerms fills from document frequency.
 */
namespace Annotate.Search
{
    public class KeywordFreq
    {
        public int Count { get; set; }
        public string Keyword { get; set; }
        public KeywordFreq(string keyword, int count)
        {
            Keyword = keyword;
            Count = count;
        }
    }
}
