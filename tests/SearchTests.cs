using System;
using System.IO;
using System.Linq;
using Annotate.Search;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Xunit;

namespace Annotate.Tests
{
    public class SearchTests : IDisposable
    {
        private readonly string indexDir = Path.Combine(Path.GetTempPath(), "annotate-index-" + Guid.NewGuid());

        public void Dispose()
        {
            if (Directory.Exists(indexDir)) Directory.Delete(indexDir, true);
        }

        [Fact]
        public void CloudListsEachKeywordWithTheNumberOfItsPictures()
        {
            var writer = LuceneIndex.OpenWriter(indexDir, OpenMode.CREATE);
            foreach (var keywords in new[] { new[] { "beach", "sunset" }, new[] { "beach" } })
            {
                var document = new Document();
                foreach (var keyword in keywords)
                    document.Add(new StringField("keyword", keyword, Field.Store.YES));
                new IndexedEntity(document).Index(writer);
            }
            writer.Dispose();

            var cloud = new LuceneIndex(indexDir).GetAllTerms("keyword");

            Assert.Equal(new[] { "beach=2", "sunset=1" }, cloud.Frequencies.Select(k => k.Keyword + "=" + k.Count).ToArray());
        }
    }
}
