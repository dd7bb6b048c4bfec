/*
 * Drives the program's core through a TestProgram: each test adds, deletes, locks, crops, imports
 * or pastes through the recorded window's layer views and the Controller, then checks the
 * picture's metadata and what the window was told. xUnit builds a new instance for each test, so
 * every test gets its own JPEG, program and controller, and Dispose removes them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Annotate.Core;
using Annotate.Core.Domain;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The core jobs through Controller, with a window that only records what it is told, on a
    /// JPEG opened through PictureFactory.
    /// </summary>
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor, so the JPEG exists when the constructor
        /// opens it.
        /// </summary>
        readonly string jpeg = TestProgram.MakeJpeg(Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid() + ".jpg"));
        readonly TestProgram program = new TestProgram();
        readonly TestWindow view;
        readonly Controller controller;
        readonly Picture picture;

        public CoreTests()
        {
            view = program.Window;
            controller = program.Controller;
            picture = program.Open(jpeg);
        }

        public void Dispose()
        {
            program.Dispose();
            File.Delete(jpeg);
        }

        Layer FirstLayer { get { return picture.Metadata.Layers[0]; } }
        /// <summary>
        /// The newest layer view the window recorded, which the tests treat as the one showing
        /// FirstLayer; views from before a clear stay in the list, as the import test shows.
        /// </summary>
        TestLayerView FirstLayerView { get { return view.Layers[view.Layers.Count - 1]; } }

        /// <summary>
        /// Each call gives a new annotation, with its place and size as fractions of the picture.
        /// </summary>
        static Annotation Note(string text)
        {
            return new Annotation
            {
                RelativeX = 0.1, RelativeY = 0.2, RelativeWidth = 0.3, RelativeHeight = 0.4,
                Type = AnnotationType.NoteWithCoordinates, Text = text
            };
        }

        [Fact]
        public void AddedNoteIsInTheMetadataAndShown()
        {
            var note = Note("a note");
            FirstLayerView.Add(note);

            Assert.Same(note, FirstLayer.GetAnnotationByID(note.ID));
            Assert.Contains(note, FirstLayer.NotesWithCoordinates);
            Assert.Contains(note, FirstLayerView.Shown);
            Assert.True(picture.Metadata.ContainsAnnotations);
            Assert.True(controller.HasUnsavedChanges);
        }

        [Fact]
        public void DeletedNoteComesBackOnUndo()
        {
            var note = Note("to delete");
            FirstLayerView.Add(note);

            // Deleting goes through the view of the last added note.
            FirstLayerView.LastNoteView.Delete(note);
            Assert.Null(FirstLayer.GetAnnotationByID(note.ID));
            Assert.DoesNotContain(note, FirstLayerView.Shown);

            // Undo must restore the same object, not a copy, both in the layer and in its view.
            controller.Undo();
            Assert.Same(note, FirstLayer.GetAnnotationByID(note.ID));
            Assert.Contains(note, FirstLayerView.Shown);
        }

        [Fact]
        public void CropIsSetAndCutOut()
        {
            // With the crop at half the width and a quarter of the height, the expected 200 by 50
            // pixels mean the test JPEG is 400 by 200.
            var crop = new Annotation
            {
                RelativeX = 0.25, RelativeY = 0.5, RelativeWidth = 0.5, RelativeHeight = 0.25,
                Type = AnnotationType.Crop
            };
            FirstLayerView.Add(crop);
            Assert.Same(crop, FirstLayer.GetCrop());

            Size croppedSize = Size.Empty;
            string croppedName = null;
            // The first callback receives the cut bitmap and its suggested file name and returns
            // null; the second callback is left empty.
            controller.PerformCrop((bmp, name) => { croppedSize = bmp.Size; croppedName = name; return null; }, p => { });
            Assert.Equal(new Size(200, 50), croppedSize);
            Assert.Equal(Path.GetFileNameWithoutExtension(picture.Location) + " - cropped.jpg", croppedName);
        }

        [Fact]
        public void LockedLayerRefusesAddingWithoutItsPassword()
        {
            controller.LockLayer(FirstLayer.ID, "secret");
            Assert.True(FirstLayer.GetInfo().IsLocked);

            view.Password = "wrong";
            var refused = Note("refused");
            Assert.Throws<LayerProtectionViolationException>(() => FirstLayerView.Add(refused));
            Assert.Null(FirstLayer.GetAnnotationByID(refused.ID));

            view.Password = "secret";
            var allowed = Note("allowed");
            FirstLayerView.Add(allowed);
            Assert.Same(allowed, FirstLayer.GetAnnotationByID(allowed.ID));
            // After the right password, IsLocked is false and the password is kept for the current
            // user, while HasLock, checked in the next test, tells whether a lock is set at all.
            Assert.False(FirstLayer.GetInfo().IsLocked);
            Assert.Equal("secret", UserIdentity.Current.GetPassword(FirstLayer.ID));
        }

        [Fact]
        public void LockOfALayerIsRemovedOnlyWhenUnlocked()
        {
            controller.LockLayer(FirstLayer.ID, "secret");
            view.Password = "wrong";
            // RemoveLock also needs the layer's password: with a wrong one it throws and the lock
            // stays.
            Assert.Throws<LayerProtectionViolationException>(() => controller.RemoveLock(FirstLayer.ID));
            Assert.True(FirstLayer.HasLock());

            view.Password = "secret";
            controller.RemoveLock(FirstLayer.ID);
            Assert.False(FirstLayer.HasLock());
        }

        [Fact]
        public void MetadataLockBelongsToTheUserWhoLocked()
        {
            controller.LockMetadata();
            Assert.True(controller.MetadataHasLock());
            Assert.True(controller.IsMetadataLockedByCurrentUser());
            // The user who locked the metadata is not locked out of it.
            Assert.False(picture.Metadata.IsLockedForCurrentUser());

            controller.UnlockMetadata();
            Assert.False(controller.MetadataHasLock());
        }

        [Fact]
        public void MetadataOfANewerVersionIsNotLoaded()
        {
            // Version 2.0 is taken as newer than the program reads; importing it must be reported
            // and must add no layer views.
            var newer = new Metadata(picture) { Version = "2.0" };
            int layerViews = view.Layers.Count;
            // GetTempFileName creates an empty file, which the finally block deletes even when the
            // import throws.
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, newer.ToXmlString());
                controller.ImportMetadataFromFile(path);
            }
            finally
            {
                File.Delete(path);
            }

            Assert.True(view.UnsupportedVersionIndicated);
            Assert.Equal(layerViews, view.Layers.Count);
        }

        [Fact]
        public void EachPasteAddsNotesOfItsOwn()
        {
            FirstLayerView.Add(Note("copied"));
            var clipboard = new Annotate.WinForms.AnnotationClipboard(controller);
            // One note copied and pasted twice must give three notes with distinct IDs, and
            // editing the third must leave the other two texts unchanged, so each paste makes new
            // objects.
            clipboard.CopyAnnotations();
            clipboard.PasteAnnotations();
            clipboard.PasteAnnotations();

            List<Annotation> notes = FirstLayer.NotesWithCoordinates;
            Assert.Equal(3, notes.Select(note => note.ID).Distinct().Count());
            notes[2].Text = "edited";
            Assert.Equal(new[] { "copied", "copied", "edited" }, notes.Select(note => note.Text));
        }

        [Fact]
        public void ImportLeavesNoViewOfTheOldLayers()
        {
            FirstLayerView.Add(Note("old"));
            var imported = new Metadata(picture);
            imported.Layers[0].Add(Note("imported"));
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, imported.ToXmlString());
                controller.ImportMetadataFromFile(path);
            }
            finally
            {
                File.Delete(path);
            }

            // Only views recorded after the last clear count, so the old layer's view must be gone
            // and only the imported layer be shown, with its one note.
            List<TestLayerView> shown = view.Layers.Skip(view.LayersCleared).ToList();
            Assert.Equal(new[] { imported.Layers[0].ID }, shown.Select(layer => layer.LayerID));
            Assert.Equal("imported", shown[0].Shown.Single().Text);
        }

        [Fact]
        public void ClosingAPictureThatIsNotShownDeletesItsWorkingCopy()
        {
            // Opening the picture made a working copy beside it, named with .temp appended.
            string copy = jpeg + ".temp";
            Assert.True(File.Exists(copy));
            string other = TestProgram.MakeJpeg(Path.Combine(Path.GetTempPath(), "core-" + Guid.NewGuid() + ".jpg"));
            try
            {
                // As the batch shows another picture, then closes the first one.
                Picture shown = program.Factory.CreatePictureRepresentation(other);
                shown.PreLoad();
                controller.LoadPicture(shown, false);
                controller.ClosePicture(picture);
                Assert.False(File.Exists(copy));
                // Closes the shown picture as well before its file is deleted.
                controller.ClosePicture(shown);
            }
            finally
            {
                File.Delete(other);
            }
        }

        [Fact]
        public void ClearingTheMainDisplayIsNoEditOfTheComment()
        {
            using (var display = new Annotate.WinForms.Controls.MainDisplay())
            {
                var comment = new Annotation { Type = AnnotationType.ImageMetadata, Text = "comment Q" };
                display.ViewMetadata.DisplayMetadata(comment);
                string edited = null;
                // The handler is attached after DisplayMetadata, so only the clear itself could
                // set edited.
                display.ViewMetadata.TextUpdated += (sender, e) => edited = e.Value;
                display.Clear(false);
                Assert.Null(edited);
            }
        }
    }
}
