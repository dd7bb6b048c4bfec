using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.Search.UI;
using Annotate.WinForms.Controllers.Keywords.TagClouds;
using Annotate.WinForms.Search;
using Annotate.WinForms.Search.Settings;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Indexing, search, update after a save and the keyword cloud, through FileIndexer and
    /// SearchController as the program joins them, on an index in a temporary folder.
    /// </summary>
    public class SearchTests : IClassFixture<SearchTests.IndexedFolder>
    {
        #region Test helpers: pictures in memory, a keyword parser, a recording view

        class MemoryPicture : Picture
        {
            private readonly Metadata metadata;
            public MemoryPicture(string location, Metadata metadata) : base(location) { this.metadata = metadata; }
            protected override MetadataAccessor MetadataAccessor { get { return new Accessor(metadata); } }
            public override Image Contents { get { return null; } }
        }

        class Accessor : MetadataAccessor
        {
            private readonly Metadata metadata;
            public Accessor(Metadata metadata) { this.metadata = metadata; }
            public override void WriteMetadata(Metadata m) { }
            public override void WriteMetadata(Metadata m, string path) { }
            public override Metadata ReadMetadata() { return metadata; }
            public override void Dispose() { }
            public override void ClearMetadata() { }
        }

        public class Factory : IPictureFactory
        {
            public readonly Dictionary<string, Picture> Pictures = new Dictionary<string, Picture>();
            public Picture CreatePictureRepresentationReadOnly(string path) { return Pictures[path]; }
            public Set<string> SupportedExtensions { get { return new Set<string>(new[] { ".jpg" }); } }
            public Picture CreatePictureRepresentation(string file) { throw new NotSupportedException(); }
            public Picture CreatePictureRepresentationFromClipboard(Bitmap b) { throw new NotSupportedException(); }
            public Picture CreatePictureRepresentationCropped(Bitmap b, string f) { throw new NotSupportedException(); }
            public Picture CreatePictureRepresentation(string file, Uri url) { throw new NotSupportedException(); }
            public List<string> GetSupportedFiles(string folderPath) { throw new NotSupportedException(); }
            public bool IsSupportedFileType(FileInfo fi) { throw new NotSupportedException(); }
            public bool IsSupportedFileType(string extension) { throw new NotSupportedException(); }
        }

        public class KeywordParser : IFieldParser
        {
            public readonly Dictionary<string, string[]> Keywords = new Dictionary<string, string[]>();
            public string[] AllFields { get { return new[] { "keyword" }; } }
            public IEnumerable<FieldEntry> ParseFields(Picture picture)
            {
                string[] words;
                if (!Keywords.TryGetValue(picture.Location, out words)) return new FieldEntry[0];
                return words.Select(w => new FieldEntry("keyword", w) { Store = true, Index = true, Tokenize = false });
            }
        }

        class View : ISearchView, ISearchQuery, ITagCloud
        {
            public readonly ManualResetEvent Complete = new ManualResetEvent(false);
            public List<IndexedEntity> Results;
            public readonly List<string> Cloud = new List<string>();
            public ISearchQuery Query { get { return this; } }
            public ITagCloud TagCloud { get { return this; } }
            public event EventHandler<TEventArgs<IndexedEntity>> Activate;
            public event EventHandler<TEventArgs<string>> QueryEvent;
            event EventHandler<TEventArgs<string>> ISearchQuery.Query { add { QueryEvent += value; } remove { QueryEvent -= value; } }
            public event EventHandler KeywordsQuery;
            public event EventHandler<TEventArgs<string>> CloudQuery;
            event EventHandler<TEventArgs<string>> ITagCloud.Query { add { CloudQuery += value; } remove { CloudQuery -= value; } }
            public void AddHit(IndexedEntity hit) { }
            public void RemoveHit(IndexedEntity hit) { }
            public void IndicateQueryStarted(string queryText) { }
            public void IndicateQueryComplete(List<IndexedEntity> results) { Results = results; Complete.Set(); }
            public void IndicateQueryComplete() { }
            public void ClearKeywords() { Cloud.Clear(); }
            public void AddKeyword(KeywordFreq kw) { Cloud.Add(kw.Keyword + "=" + kw.Count); }
            public void Show() { }
            public void AskForCloud() { KeywordsQuery(this, EventArgs.Empty); }
            public void ClickInCloud(string keyword) { CloudQuery(this, new TEventArgs<string>(keyword)); }

            public List<IndexedEntity> Search(string text)
            {
                Complete.Reset();
                QueryEvent(this, new TEventArgs<string>(text));
                Assert.True(Complete.WaitOne(10000));
                return Results;
            }
        }

        static MemoryPicture CreatePicture(string path, string note)
        {
            File.WriteAllText(path, "");
            var layer = new Layer();
            layer.Add(new Annotation { ID = "note-1", Text = note, Type = AnnotationType.Note });
            var metadata = new Metadata();
            metadata.AddLayer(layer);
            return new MemoryPicture(path, metadata);
        }

        /// <summary>
        /// FileIndexer is one per process: the folder is indexed once for all the tests. The
        /// program's data folder is pointed at a temporary one.
        /// </summary>
        public class IndexedFolder : IDisposable
        {
            public readonly string Root = Path.Combine(Path.GetTempPath(), "annotate-search-" + Guid.NewGuid());
            public readonly Factory Factory = new Factory();
            public readonly KeywordParser Parser = new KeywordParser();
            public string Lake, Boat;

            private readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

            public IndexedFolder()
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
                var pictures = Path.Combine(Root, "pictures");
                Directory.CreateDirectory(pictures);
                Lake = Path.Combine(pictures, "lake.jpg");
                Boat = Path.Combine(pictures, "boat.jpg");
                Factory.Pictures[Lake] = CreatePicture(Lake, "Grandma at the lake");
                Factory.Pictures[Boat] = CreatePicture(Boat, "Sailing boat");
                Parser.Keywords[Lake] = new[] { "beach", "sunset" };
                Parser.Keywords[Boat] = new[] { "beach" };
                IndexedFolders.Load().Set(new[] { pictures });

                var finished = new ManualResetEvent(false);
                FileIndexer.Instance.Finished += (s, e) => finished.Set();
                FileIndexer.Instance.Init(Factory, Parser);
                FileIndexer.Instance.Run();
                Assert.True(finished.WaitOne(30000));
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
                Directory.Delete(Root, true);
            }
        }

        #endregion

        private readonly IndexedFolder folder;
        private readonly View view = new View();
        private readonly SearchController controller;

        public SearchTests(IndexedFolder folder)
        {
            this.folder = folder;
            controller = new SearchController(Path.Combine(Path.Combine(folder.Root, "Annotate"), "Index"), view, e => { }, folder.Parser);
            controller.CloudGetter = () => FileIndexer.Instance.Cloud;
        }

        [Fact]
        public void IndexedNoteIsFoundWithItsPictureAndAnnotation()
        {
            var hits = view.Search("grandma");

            var hit = Assert.Single(hits);
            Assert.Equal(folder.Lake, hit.ParentDocumentPath);
            Assert.Equal("note-1", hit.Get("id"));
        }

        [Fact]
        public void SavedNoteIsFoundAfterTheUpdateAndTheOldTextNoLonger()
        {
            var updated = new ManualResetEvent(false);
            EventHandler reload = (s, e) => { controller.ReloadIndex(); updated.Set(); };
            FileIndexer.Instance.IndexUpdated += reload;
            var boat = folder.Factory.Pictures[folder.Boat];
            boat.Metadata.Layers[0].Annotations[0].Text = "Rowing boat";

            FileIndexer.Instance.Update(boat);

            Assert.True(updated.WaitOne(10000));
            FileIndexer.Instance.IndexUpdated -= reload;
            Assert.Empty(view.Search("sailing"));
            Assert.Equal(folder.Boat, Assert.Single(view.Search("rowing")).ParentDocumentPath);
        }

        [Fact]
        public void CloudShowsKeywordCountsAndAClickSearchesThatKeyword()
        {
            view.AskForCloud();

            Assert.Equal(new[] { "beach=2", "sunset=1" }, view.Cloud.ToArray());

            view.Complete.Reset();
            view.ClickInCloud("sunset");
            Assert.True(view.Complete.WaitOne(10000));
            Assert.Equal(folder.Lake, Assert.Single(view.Results).ParentDocumentPath);
        }
    }
}
