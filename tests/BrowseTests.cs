/*
 * Exercises folder browsing, navigation, thumbnails and import against real files in fresh
 * temporary folders. MakeFolder and MakeJpeg build the fixtures: each folder gets a unique name
 * under the temp path, and each picture is a solid-colour JPEG of a given size. The tree test
 * wires a FolderBrowser to an ImageListView through BrowseController and drives it by selecting
 * the root node. The thumbnail test polls a persistent storage until the background worker has
 * written. The import tests run ImportController through one fake object that plays every view
 * role the controller talks to.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Annotate.WinForms.Content.Local;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;
using Manina.Windows.Forms;
using Annotate.WinForms.Content.Thumbnails.Persistence;
using Annotate.WinForms.Controllers.Import;
using Annotate.WinForms.Controllers.ViewMode;
using Xunit;

namespace Annotate.Tests
{
    public class BrowseTests
    {
        internal static string MakeJpeg(string folder, string name, int width, int height)
        {
            string path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(width, height))
            {
                // The Graphics is disposed before Save, so the fill is finished before the bitmap
                // is encoded.
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SteelBlue);
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            return path;
        }

        internal static string MakeFolder()
        {
            // A new Guid on each call keeps repeated or parallel tests from sharing a folder.
            string folder = Path.Combine(Path.GetTempPath(), "browse-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void OpeningAFolderInTheTreeListsItsPicturesAndItsSubfolders()
        {
            string folder = MakeFolder();
            MakeJpeg(folder, "b.jpg", 40, 30);
            MakeJpeg(folder, "a.jpg", 40, 30);
            // The text file and $RECYCLE.BIN are there to be left out: the list must hold only the
            // two JPEGs, and the tree only alpha and zeta, in sorted order although zeta was
            // created first.
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a picture");
            Directory.CreateDirectory(Path.Combine(folder, "zeta"));
            Directory.CreateDirectory(Path.Combine(folder, "alpha"));
            Directory.CreateDirectory(Path.Combine(folder, "$RECYCLE.BIN"));

            // As ContentBrowser joins them: the tree opens a node, the controller fills the list.
            var tree = new FolderBrowser();
            var list = new ImageListView();
            // The controller is kept in no variable; the test relies on its constructor joining
            // the tree to the list.
            new BrowseController(tree, new ImageListViewBrowser(list));
            tree.Initialize(new FolderContent(new DirectoryInfo(folder)));
            var treeView = tree.Controls.OfType<TreeView>().Single();
            // Mono's tree raises AfterSelect only once it has a window.
            Assert.NotEqual(IntPtr.Zero, treeView.Handle);
            // Selecting the root node is what fills the list, and the assertions follow at once,
            // so the fill must finish inside the selection.
            treeView.SelectedNode = treeView.Nodes[0];

            // The names are sorted before comparing, since the list's own order is not what is
            // checked here.
            Assert.Equal(new[] { "a.jpg", "b.jpg" },
                list.Items.Cast<ImageListViewItem>().Select(i => Path.GetFileName(i.FileName)).OrderBy(n => n));
            Assert.Equal(new[] { "alpha", "zeta" },
                treeView.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void NavigatorStepsForwardAndBackWithWrapAndFollowsTheShownFile()
        {
            // From a.jpg, Next wraps from c.jpg back to a.jpg, and Previous wraps from a.jpg to
            // c.jpg.
            var n = new Navigator(new[] { "a.jpg", "b.jpg", "c.jpg" });
            Assert.Equal("a.jpg", n.CurrentFile);
            Assert.Equal("b.jpg", n.Next());
            Assert.Equal("c.jpg", n.Next());
            Assert.Equal("a.jpg", n.Next());
            Assert.Equal("c.jpg", n.Previous());
            Assert.Equal("b.jpg", n.Previous());

            // The view sets the file shown before it steps; an unknown file keeps the position.
            n.CurrentFile = "c.jpg";
            n.CurrentFile = "elsewhere.jpg";
            // The position stayed on c.jpg after the unknown name, so Next wraps to a.jpg; an
            // empty list gives null instead of throwing.
            Assert.Equal("a.jpg", n.Next());
            Assert.Null(new Navigator(new string[0]).Next());
        }

        [Fact]
        public void ThumbnailsAre128PixelsAndKeptOnDisk()
        {
            // The cache is the program's own thumbnail folder: the data folder is left as it is,
            // since other tests point the process's data folder elsewhere while they run.
            string folder = MakeFolder();
            ThumbnailGenerator generator = null;
            try
            {
                string wide = MakeJpeg(folder, "wide.jpg", 400, 300);
                string tall = MakeJpeg(folder, "tall.jpg", 300, 400);
                generator = new ThumbnailGenerator();
                // The long side becomes 128: 400x300 scales to 128 by 300*128/400 = 96, and the
                // tall picture gives the same size turned round.
                Assert.Equal(new Size(128, 96), generator.GetThumbnail(wide).Size);
                Assert.Equal(new Size(96, 128), generator.GetThumbnail(tall).Size);

                // The persistence worker writes both into the thumbnail cache; another storage
                // then finds them there.
                var storage = new PersistentStorage();
                Image kept = null;
                // The worker writes in the background, so this polls up to 100 times at 50 ms,
                // about five seconds; kept stays null if the thumbnail never appears.
                for (int i = 0; i < 100 && !storage.TryGetThumbnail(tall, out kept); i++)
                    Thread.Sleep(50);
                Assert.NotNull(kept);
                Assert.Equal(new Size(96, 128), kept.Size);
                // A picture deleted before its thumbnail is written is just not cached.
                storage.PersistThumbnail(new KeyValuePair<string, Image>(Path.Combine(folder, "deleted.jpg"), kept));
                kept.Dispose();
            }
            finally
            {
                if (generator != null)
                {
                    // The worker sits in a private field, so reflection reaches it; stopping it in
                    // finally ends it even when an assertion above fails.
                    var worker = (ThumbPersistenceWorker)typeof(ThumbnailGenerator)
                        .GetField("persistence", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
                    worker.Stop();
                }
            }
        }
        /// <summary>
        /// Stands in for the import form, the list of running imports and the one running import:
        /// Add records the description and returns itself, and SetProgress locks because the import
        /// reports from another thread while RunImport waits on Finished.
        /// </summary>
        class ImportView : IImportView, IRunningImports, IRunningImport
        {
            public event EventHandler Import;
            public ImportMethod ImportMethod { get; set; }
            public List<string> SourceFiles { get; set; }
            public string TargetDirectory { get; set; }
            public readonly List<double> Progress = new List<double>();
            public readonly ManualResetEvent Finished = new ManualResetEvent(false);
            public string Description;

            public IRunningImport Add(string description) { Description = description; return this; }
            public void SetProgress(double percentage) { lock (Progress) Progress.Add(percentage); }
            public List<string> Failed;
            public void SetFailed(List<string> failedFiles) { Failed = failedFiles; }
            public void SetFinished() { Finished.Set(); }
            /// <summary>
            /// Raises Import as the form's button would; the event needs a subscriber, which the
            /// ImportController constructor supplies.
            /// </summary>
            public void Start() { Import(this, EventArgs.Empty); }
        }

        /// <summary>
        /// Imports a.jpg, b.jpg and c.jpg; b.jpg is already in the target, so that one file fails
        /// and the other two arrive.
        /// </summary>
        private static ImportView RunImport(ImportMethod method, out string source, out string target)
        {
            source = MakeFolder();
            target = MakeFolder();
            var files = new List<string>();
            foreach (string name in new[] { "a.jpg", "b.jpg", "c.jpg" })
                files.Add(MakeJpeg(source, name, 40, 30));
            File.WriteAllText(Path.Combine(target, "b.jpg"), "already there");
            var view = new ImportView { ImportMethod = method, SourceFiles = files, TargetDirectory = target };
            new ImportController(view, view);
            view.Start();
            Assert.True(view.Finished.WaitOne(10000));
            // Progress advances once per file, the failed one included: with three files the steps
            // are 1/3, 2/3 and 1.
            Assert.Equal(new[] { 1 / 3.0, 2 / 3.0, 1.0 }, view.Progress);
            // The target's b.jpg keeps its text, so the existing file is not overwritten, and the
            // source b.jpg stays with either method.
            Assert.Equal("already there", File.ReadAllText(Path.Combine(target, "b.jpg")));
            Assert.True(File.Exists(Path.Combine(target, "a.jpg")));
            Assert.True(File.Exists(Path.Combine(target, "c.jpg")));
            Assert.True(File.Exists(Path.Combine(source, "b.jpg")));
            // Failed holds the full source path of b.jpg, which is files[1].
            Assert.Equal(new[] { files[1] }, view.Failed);
            return view;
        }

        [Fact]
        public void CopyImportCopiesTheFilesPastOneThatFails()
        {
            string source, target;
            var view = RunImport(ImportMethod.Copy, out source, out target);
            // The description counts all three files, including the one that fails.
            Assert.Equal("Copy 3 files to " + target, view.Description);
            Assert.True(File.Exists(Path.Combine(source, "a.jpg")));
            Assert.True(File.Exists(Path.Combine(source, "c.jpg")));
        }

        [Fact]
        public void MoveImportMovesTheFilesPastOneThatFails()
        {
            string source, target;
            RunImport(ImportMethod.Move, out source, out target);
            // Unlike a copy, a move leaves only the failed b.jpg behind in the source.
            Assert.False(File.Exists(Path.Combine(source, "a.jpg")));
            Assert.False(File.Exists(Path.Combine(source, "c.jpg")));
        }
    }
}
