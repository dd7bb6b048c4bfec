/*
 * Supplies the analyzer, a Lucene 4.8 StandardAnalyzer, that OpenWriter uses when it opens an
 * index writer.
 */
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Util;

namespace Annotate.Search
{
    public class AnalyzerConfiguration
    {
        public static Analyzer GetAnalyzer()
        {
            return new StandardAnalyzer(LuceneVersion.LUCENE_48);
        }

    }
}
