/*
 * Tests search over a folder of JPEGs annotated and saved through the program. The class fixture
 * is built once for all tests. It saves two annotated pictures and a plain one, registers the
 * folder under a temporary data home and waits for FileIndexer to finish. Each test then builds
 * its own SearchController on that index, together with a View that records results and keywords.
 * The View signals a ManualResetEvent when a query completes, so the test thread can wait for
 * searches that finish elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.Search.UI;
using Annotate.WinForms;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controllers.Keywords.TagClouds;
using Annotate.WinForms.Search;
using Annotate.WinForms.Search.Settings;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Indexing, search, update after a save and the keyword cloud, on JPEGs annotated and saved
    /// through the program, with PictureFactory, FieldParser, FileIndexer and SearchController
    /// joined as MainForm and SearchWorkflowController join them, on an index in a temporary folder.
    /// </summary>
    public class SearchTests : IClassFixture<SearchTests.IndexedFolder>
    {
        #region Test helpers: a recording view, a folder of saved pictures

        /// <summary>
        /// Explicit event accessors forward the interface events to public ones. A C# event can
        /// only be raised inside its own class, so this lets the helper methods below raise them.
        /// </summary>
        class View : ISearchView, ISearchQuery, ITagCloud
        {
            /// <summary>
            /// It is set only by the overload that receives the result list, and reset before each
            /// query.
            /// </summary>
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
            /// <summary>
            /// Single hits, start notices and the list-less completion are ignored; only the final
            /// list is recorded.
            /// </summary>
            public void AddHit(IndexedEntity hit) { }
            public void RemoveHit(IndexedEntity hit) { }
            public void IndicateQueryStarted(string queryText) { }
            public void IndicateQueryComplete(List<IndexedEntity> results) { Results = results; Complete.Set(); }
            public void IndicateQueryComplete() { }
            public void ClearKeywords() { Cloud.Clear(); }
            /// <summary>
            /// Each keyword is recorded as "keyword=count", for example "beach=2".
            /// </summary>
            public void AddKeyword(KeywordFreq kw) { Cloud.Add(kw.Keyword + "=" + kw.Count); }
            public void Show() { }
            /// <summary>
            /// The cloud test reads Cloud straight after this call without waiting, so the
            /// controller must fill it synchronously.
            /// </summary>
            public void AskForCloud() { KeywordsQuery(this, EventArgs.Empty); }
            public void ClickInCloud(string keyword) { CloudQuery(this, new TEventArgs<string>(keyword)); }

            public List<IndexedEntity> Search(string text)
            {
                // The reset comes before the query is raised, so an earlier completion cannot
                // satisfy this wait.
                Complete.Reset();
                QueryEvent(this, new TEventArgs<string>(text));
                Assert.True(Complete.WaitOne(10000));
                return Results;
            }
        }

        /// <summary>
        /// FileIndexer is one per process: the folder is indexed once for all the tests. The
        /// pictures are saved first; then the program's data folder is pointed at a temporary one.
        /// </summary>
        public class IndexedFolder : IDisposable
        {
            public readonly string Root = Path.Combine(Path.GetTempPath(), "annotate-search-" + Guid.NewGuid());
            public readonly string Lake, Boat;
            public Annotation Grandma;

            /// <summary>
            /// The old value is kept so Dispose can restore it; the variable is process-wide.
            /// </summary>
            private readonly string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

            public IndexedFolder()
            {
                var pictures = Path.Combine(Root, "pictures");
                Directory.CreateDirectory(pictures);
                // As MainForm's constructor does: a save takes keywords from the notes only while
                // expert features are available.
                TrialController.Instance.StartTrial();
                using (var program = new TestProgram())
                {
                    // The lake gets two notes, and the second holds the keywords "beach" and
                    // "sunset". The boat's note is "Beach".
                    Lake = Save(program, Path.Combine(pictures, "lake.jpg"), "Grandma at the lake", "beach; sunset");
                    // The note is read while the lake is still the loaded picture; loading the
                    // boat next replaces it.
                    Grandma = program.Controller.LoadedPicture.Metadata.Layers[0].NotesWithCoordinates[0];
                    Boat = Save(program, Path.Combine(pictures, "boat.jpg"), "Sailing boat", "Beach");
                    // The plain picture is never annotated, so it must not be listed as annotated.
                    TestProgram.MakeJpeg(Path.Combine(pictures, "plain.jpg"));

                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
                    IndexedFolders.Load().Set(new[] { pictures });
                    var finished = new ManualResetEvent(false);
                    // The handler is attached before Init and Run, so a quick finish cannot be
                    // missed.
                    FileIndexer.Instance.Finished += (s, e) => finished.Set();
                    FileIndexer.Instance.Init(program.Factory, FieldParser.Create());
                    // Completion may ask for the keywords before the first run; its end renews them.
                    FileIndexer.Instance.Keywords.GetKeywords();
                    FileIndexer.Instance.Run();
                    Assert.True(finished.WaitOne(30000));
                    // The lower-case "beach" is asserted, although the boat's note reads "Beach".
                    Assert.Contains("beach", FileIndexer.Instance.Keywords.GetKeywords());
                }
            }

            /// <summary>A JPEG with the notes the user adds, saved as the window saves it.</summary>
            static string Save(TestProgram program, string path, params string[] notes)
            {
                var picture = program.Open(TestProgram.MakeJpeg(path));
                foreach (string note in notes)
                    program.Window.Layers.Last().Add(new Annotation { Type = AnnotationType.Note, Text = note, RelativeWidth = 0.2, RelativeHeight = 0.2 });
                Assert.Null(program.Workflow.Save(picture));
                return path;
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
            // xUnit makes a new instance per test, so each test gets a fresh view and controller
            // while the fixture's index is shared.
            controller = new SearchController(LocalFolders.GetAndCreateIndexDir(), view, e => { }, FieldParser.Create());
            controller.CloudGetter = () => FileIndexer.Instance.Cloud;
        }

        [Fact]
        public void IndexedNoteIsFoundWithItsPictureAndAnnotation()
        {
            var hits = view.Search("grandma");

            var hit = Assert.Single(hits);
            Assert.Equal(folder.Lake, hit.ParentDocumentPath);
            // The hit's id is that of the note itself, so a hit names the annotation as well as
            // its picture.
            Assert.Equal(folder.Grandma.ID, hit.Get("id"));
        }

        [Fact]
        public void AnnotatedPicturesAreListedAndNoOther()
        {
            var done = new ManualResetEvent(false);
            List<IndexedEntity> annotated = null;
            // The first callback receives hits one by one and is ignored; the second gets the
            // whole list.
            controller.Search.QueryAnnotatedImages(hit => { }, all => { annotated = all; done.Set(); });

            Assert.True(done.WaitOne(10000));
            // Sorted by path, the boat comes before the lake, and the plain picture is absent.
            Assert.Equal(new[] { folder.Boat, folder.Lake }, annotated.Select(a => a.ParentDocumentPath).OrderBy(p => p));
        }

        [Fact]
        public void SavedNoteIsFoundAfterTheUpdateAndTheOldTextNoLonger()
        {
            var updated = new ManualResetEvent(false);
            // The handler is attached before the save. The index is reloaded so that the
            // controller searches the updated index.
            EventHandler reload = (s, e) => { controller.ReloadIndex(); updated.Set(); };
            FileIndexer.Instance.IndexUpdated += reload;
            using (var program = new TestProgram())
            {
                var boat = program.Open(folder.Boat);
                boat.Metadata.Layers[0].NotesWithCoordinates.Single(a => a.Text == "Sailing boat").Text = "Rowing boat";
                Assert.Null(program.Workflow.Save(boat));
            }

            Assert.True(updated.WaitOne(10000));
            // The handler is detached, so later saves do not reload this test's controller.
            FileIndexer.Instance.IndexUpdated -= reload;
            Assert.Empty(view.Search("sailing"));
            Assert.Equal(folder.Boat, Assert.Single(view.Search("rowing")).ParentDocumentPath);
        }

        [Fact]
        public void CloudShowsKeywordCountsAndAClickSearchesThatKeyword()
        {
            view.AskForCloud();

            // "beach" appears in the lake's note and, as "Beach", in the boat's, giving 2.
            // "sunset" is only in the lake's.
            Assert.Equal(new[] { "beach=2", "sunset=1" }, view.Cloud.ToArray());

            // The click does not go through Search, so the event is reset here before waiting.
            view.Complete.Reset();
            view.ClickInCloud("sunset");
            Assert.True(view.Complete.WaitOne(10000));
            Assert.Equal(folder.Lake, Assert.Single(view.Results).ParentDocumentPath);
        }
    }
}
