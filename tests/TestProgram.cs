/*
 * Views for the controllers that record what they are asked to show and can raise the events a
 * user would. TestWindow keeps every layer view it creates, and each TestLayerView keeps the
 * annotations displayed on it. TestProgram builds Shader, Controller and WorkflowController over
 * one TestWindow. Its Open method preloads a picture from the factory and hands it to the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.Core.View;
using Annotate.WinForms;

namespace Annotate.Tests
{
    /// <summary>A window that records the layers and annotations it is told to show.</summary>
    class TestWindow : Form, IView, IWorkflowView, ILoaderView
    {
        public string Password = "";
        public bool UnsupportedVersionIndicated;
        public readonly List<TestLayerView> Layers = new List<TestLayerView>();
        public int LayersCleared;

        public void DisplayPicture(Picture picture, PictureInfo info) { }
        public new void Clear() { }
        /// <summary>
        /// Stores the number of layer views that existed when the view was cleared; Layers itself
        /// is not emptied, so a test can compare counts before and after.
        /// </summary>
        public void Clear(bool showLoadView) { LayersCleared = Layers.Count; }
        public string AskForPassword(Layer layer) { return Password; }
        /// <summary>
        /// AddLayer and CreateLayer share one path, so every layer view lands in Layers in the
        /// order it was created.
        /// </summary>
        public IViewLayer AddLayer(Layer layer) { return CreateLayer(layer); }
        public IViewLayer CreateLayer(Layer layer)
        {
            var view = new TestLayerView { LayerID = layer.ID, LayerName = layer.Name };
            Layers.Add(view);
            return view;
        }
        /// <summary>
        /// NewLayer is invoked without a null check, so a controller must have subscribed before a
        /// test calls this.
        /// </summary>
        public void NewLayerNamed(string name) { NewLayer(this, new TEventArgs<string>(name)); }
        public event EventHandler<TEventArgs<string>> NewLayer;
        public void LockUIUpdate(bool lockedByCurrentUser) { }
        public void UnlockUIUpdate(bool hasLock) { }
        public void DeleteLayer(string layerID) { }
        public bool IndicateUnsupportedMetadataVersion() { UnsupportedVersionIndicated = true; return false; }

        public bool AskIfUpdateToCommunityVersion(out bool mayAskAgain) { mayAskAgain = false; return false; }
        public void ShowLastReinstallInfo(ReinstallInstructions obj) { }
        /// <summary>
        /// Runs the delegate at once on the caller's thread, so code that marshals work to the UI
        /// thread runs synchronously here.
        /// </summary>
        public void Invoke(MethodInvoker invoker) { invoker(); }
        public void Resume() { }
        public void SwitchToAnnotateMode() { }
        public void SwitchToExportMode() { }
        public void ShowLoadProgress() { }
        /// <summary>
        /// Load failures are rethrown instead of shown, so a failed load surfaces as an exception
        /// in the test.
        /// </summary>
        public void ShowLoadFailed(string location, Exception exception) { throw exception; }
        public void ShowLoadFailed(string location) { throw new IOException(location); }
    }

    class TestLayerView : IViewLayer
    {
        public readonly List<Annotation> Shown = new List<Annotation>();
        public TestAnnotationView LastNoteView;

        public string LayerName { get; set; }
        public string LayerID { get; set; }

        /// <summary>As the user adds an annotation on this layer.</summary>
        public void Add(Annotation annotation)
        {
            // Wraps the annotation in CreateAnnotation with a false flag; the event must have a
            // subscriber first.
            NewAnnotation(this, new TEventArgs<CreateAnnotation>(new CreateAnnotation(annotation, false)));
        }

        /// <summary>
        /// Records the annotation and makes a view that points back to this layer. It keeps the
        /// view in LastNoteView and announces it through NewAnnotationView before returning it, so
        /// a subscriber can attach to the view's events.
        /// </summary>
        public IViewAnnotation DisplayNoteWithCoordinates(Annotation ann, bool keyworded)
        {
            Shown.Add(ann);
            LastNoteView = new TestAnnotationView { LayerView = this };
            NewAnnotationView(this, new TEventArgs<IViewAnnotation>(LastNoteView));
            return LastNoteView;
        }
        public IViewMetadata DisplayMetadata(Annotation annotation) { return null; }
        /// <summary>
        /// Crops are recorded in Shown like notes but get no view object.
        /// </summary>
        public IViewAnnotation DisplayCrop(Annotation annotation) { Shown.Add(annotation); return null; }
        public void DeleteAnnotation(Annotation value) { Shown.Remove(value); }
        public void BeginAnnotationUpdate(Annotation annotation, bool shouldSelectInList) { }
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
        public void ForeachAnnotation(System.Action<Annotation> action) { }
        public void SetPictureInfo(PictureInfo info) { }
        public void SetLayerInfo(LayerInfo layerInfo) { }
        public void Clear() { }
        public void UpdatePictureInfo(PictureInfo info) { }
        public void SuspendLayout() { }
        public void ResumeLayout() { }
    }

    class TestAnnotationView : IViewAnnotation
    {
        public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
        public event EventHandler<TEventArgs<Annotation>> AnnotationDeleted;
        public IViewLayer LayerView { get; set; }

        /// <summary>As the user deletes the annotation.</summary>
        public void Delete(Annotation annotation)
        {
            // Whoever received this view through NewAnnotationView must have subscribed to
            // AnnotationDeleted before a test calls this.
            AnnotationDeleted(this, new TEventArgs<Annotation>(annotation));
        }
    }

    /// <summary>The parts MainForm makes in its constructor, around one window.</summary>
    class TestProgram : IDisposable
    {
        public readonly TestWindow Window = new TestWindow();
        public readonly Shader Shader;
        public readonly Controller Controller;
        public readonly PictureFactory Factory = new PictureFactory((file, uri) => null);
        public readonly WorkflowController Workflow;

        public TestProgram()
        {
            // Built in the constructor because each part takes Window from the field initialiser;
            // WorkflowController takes the others, so it comes last.
            Shader = new Shader(Window);
            Controller = new Controller(Window);
            Workflow = new WorkflowController(Controller, Factory, Window, Shader);
        }

        public Picture Open(string path)
        {
            // As AsyncLoader loads it for the batch.
            var picture = Factory.CreatePictureRepresentation(path);
            // The picture is preloaded before the controller gets it, and returned so a test can
            // inspect it.
            picture.PreLoad();
            Controller.LoadPicture(picture);
            return picture;
        }

        /// <summary>A sky-blue 400 × 200 JPEG.</summary>
        public static string MakeJpeg(string path)
        {
            using (var bitmap = new Bitmap(400, 200))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(Color.SkyBlue);
                bitmap.Save(path, ImageFormat.Jpeg);
            }
            // Returning the given path lets callers create the file inline, as XmpTests does in
            // its constructor.
            return path;
        }

        public void Dispose()
        {
            // The shader is disposed before the window it was built on.
            Shader.Dispose();
            Window.Dispose();
        }
    }
}
