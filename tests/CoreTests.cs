using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;
using Annotate.Core.View;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The core jobs through Controller, with a view that only records what it is told.
    /// </summary>
    public class CoreTests
    {
        #region Test helpers: an in-memory picture and a recording view

        class MemoryPicture : Picture
        {
            public MemoryPicture() : base("memory-" + Guid.NewGuid() + ".jpg")
            {
                contents = new Bitmap(400, 200);
            }

            protected override MetadataAccessor MetadataAccessor { get { return new NoMetadata(); } }

            public override Image Contents { get { return contents; } }
        }

        class NoMetadata : MetadataAccessor
        {
            public override void WriteMetadata(Metadata metadata) { }
            public override void WriteMetadata(Metadata metadata, string path) { }
            public override Metadata ReadMetadata() { return null; }
            public override void Dispose() { }
            public override void ClearMetadata() { }
        }

        class FakeView : IView
        {
            public string Password;
            public bool UnsupportedVersionIndicated;
            public readonly List<FakeLayerView> Layers = new List<FakeLayerView>();
            public int LayersCleared;

            public void DisplayPicture(Picture picture, PictureInfo info) { }
            public void Clear() { }
            public void Clear(bool showLoadView) { LayersCleared = Layers.Count; }
            public string AskForPassword(Layer layer) { return Password; }
            public IViewLayer AddLayer(Layer layer) { return CreateLayer(layer); }
            public IViewLayer CreateLayer(Layer layer)
            {
                var view = new FakeLayerView { LayerID = layer.ID, LayerName = layer.Name };
                Layers.Add(view);
                return view;
            }
            public event EventHandler<TEventArgs<string>> NewLayer;
            public event EventHandler Closed;
            public void LockUIUpdate(bool lockedByCurrentUser) { }
            public void UnlockUIUpdate(bool hasLock) { }
            public void DeleteLayer(string layerID) { }
            public bool IndicateUnsupportedMetadataVersion() { UnsupportedVersionIndicated = true; return false; }
        }

        class FakeLayerView : IViewLayer
        {
            public readonly List<Annotation> Shown = new List<Annotation>();
            public FakeAnnotationView LastNoteView;

            public string LayerName { get; set; }
            public string LayerID { get; set; }

            public IViewAnnotation DisplayNoteWithCoordinates(Annotation ann, bool keyworded)
            {
                Shown.Add(ann);
                LastNoteView = new FakeAnnotationView { LayerView = this };
                NewAnnotationView(this, new TEventArgs<IViewAnnotation>(LastNoteView));
                return LastNoteView;
            }
            public IViewMetadata DisplayMetadata(Annotation annotation) { return null; }
            public IViewAnnotation DisplayCrop(Annotation annotation) { return null; }
            public void DeleteAnnotation(Annotation value) { Shown.Remove(value); }
            public void BeginAnnotationUpdate(Annotation annotation, bool shouldSelectInList) { }

            public void Add(Annotation annotation)
            {
                NewAnnotation(this, new TEventArgs<CreateAnnotation>(new CreateAnnotation(annotation, false)));
            }

            public event EventHandler<TEventArgs<CreateAnnotation>> NewAnnotation;
            public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
            public event EventHandler<TEventArgs<Annotation>> AnnotationBeginUpdate;
            public event EventHandler<AnnotationIteration> AnnotationIterationRequest;
            public event EventHandler LayerNameChanged;
            public event EventHandler LayerDeleted;
            public event EventHandler<UnlockRequestEventArgs> UnlockRequest;
            public event EventHandler<TEventArgs<string>> LockRequest;
            public event EventHandler RemoveLockRequest;
            public event EventHandler<TEventArgs<IViewAnnotation>> NewAnnotationView;

            public void ForeachAnnotation(Action<Annotation> action) { }
            public void SetPictureInfo(PictureInfo info) { }
            public void SetLayerInfo(LayerInfo layerInfo) { }
            public void Clear() { }
            public void UpdatePictureInfo(PictureInfo info) { }
            public void SuspendLayout() { }
            public void ResumeLayout() { }
        }

        class FakeAnnotationView : IViewAnnotation
        {
            public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
            public event EventHandler<TEventArgs<Annotation>> AnnotationDeleted;
            public IViewLayer LayerView { get; set; }

            public void Delete(Annotation annotation)
            {
                AnnotationDeleted(this, new TEventArgs<Annotation>(annotation));
            }
        }

        readonly FakeView view = new FakeView();
        readonly Controller controller;
        readonly Picture picture = new MemoryPicture();

        public CoreTests()
        {
            controller = new Controller(view);
            controller.LoadPicture(picture);
        }

        Layer FirstLayer { get { return picture.Metadata.Layers[0]; } }
        FakeLayerView FirstLayerView { get { return view.Layers[view.Layers.Count - 1]; } }

        static Annotation Note(string text)
        {
            return new Annotation
            {
                RelativeX = 0.1, RelativeY = 0.2, RelativeWidth = 0.3, RelativeHeight = 0.4,
                Type = AnnotationType.NoteWithCoordinates, Text = text
            };
        }

        #endregion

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

            FirstLayerView.LastNoteView.Delete(note);
            Assert.Null(FirstLayer.GetAnnotationByID(note.ID));
            Assert.DoesNotContain(note, FirstLayerView.Shown);

            controller.Undo();
            Assert.Same(note, FirstLayer.GetAnnotationByID(note.ID));
            Assert.Contains(note, FirstLayerView.Shown);
        }

        [Fact]
        public void CropIsSetAndCutOut()
        {
            var crop = new Annotation
            {
                RelativeX = 0.25, RelativeY = 0.5, RelativeWidth = 0.5, RelativeHeight = 0.25,
                Type = AnnotationType.Crop
            };
            FirstLayerView.Add(crop);
            Assert.Same(crop, FirstLayer.GetCrop());

            Size croppedSize = Size.Empty;
            string croppedName = null;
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
            Assert.False(FirstLayer.GetInfo().IsLocked);
            Assert.Equal("secret", UserIdentity.Current.GetPassword(FirstLayer.ID));
        }

        [Fact]
        public void LockOfALayerIsRemovedOnlyWhenUnlocked()
        {
            controller.LockLayer(FirstLayer.ID, "secret");
            view.Password = "wrong";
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
            Assert.False(picture.Metadata.IsLockedForCurrentUser());

            controller.UnlockMetadata();
            Assert.False(controller.MetadataHasLock());
        }

        [Fact]
        public void MetadataExportedAndImportedIsUnchanged()
        {
            FirstLayerView.Add(Note("exported"));
            controller.LockLayer(FirstLayer.ID, "secret");
            controller.LockMetadata();
            string before = picture.Metadata.ToXmlString();
            string path = Path.GetTempFileName();
            try
            {
                controller.ExportMetadataToFile(path);
                controller.ImportMetadataFromFile(path);
            }
            finally
            {
                File.Delete(path);
            }

            Assert.Equal(before, picture.Metadata.ToXmlString());
            Assert.Equal("exported", picture.Metadata.Layers[0].NotesWithCoordinates[0].Text);
            Assert.True(picture.Metadata.Layers[0].GetInfo().IsLocked);
        }

        [Fact]
        public void MetadataOfANewerVersionIsNotLoaded()
        {
            var newer = new Metadata(picture) { Version = "2.0" };
            int layerViews = view.Layers.Count;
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

            List<FakeLayerView> shown = view.Layers.Skip(view.LayersCleared).ToList();
            Assert.Equal(new[] { imported.Layers[0].ID }, shown.Select(layer => layer.LayerID));
            Assert.Equal("imported", shown[0].Shown.Single().Text);
        }
    }
}
