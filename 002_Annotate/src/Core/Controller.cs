/*
 * Coordinates one loaded picture between the domain model and a view. The constructor subscribes
 * to the view's new-layer and closed events, and each load attaches handlers to every layer view
 * it adds, so user edits come back as events that update the picture's metadata and set the
 * unsaved-changes flag. Per-picture state such as that flag, read-only status and the delete undo
 * stack lives in the shared LoadedPictures registry, keyed by picture, while the controller keeps
 * only the current picture and a map from layer ID to layer view. Each LoadPicture call first runs
 * ClosePicture, which detaches layer handlers and clears the view, before the new picture's layers
 * and annotations are shown. Actions on protected layers are retried once after the view is asked
 * for a password.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Instrumentation;
using Annotate.Core.View;
using System;
using Annotate.Core.Util;
using System.IO;

namespace Annotate.Core
{
    /// <summary>
    /// Encapsulates the logic of the application and directs the underlying
    /// model and view elements of the application.
    /// </summary>
    public class Controller : IController
    {
        /// <summary>
        /// Shared singleton registry indexed by picture, so unsaved-change flags, read-only state
        /// and undo stacks stay with each picture rather than with this controller.
        /// </summary>
        private readonly LoadedPictures allPictures = LoadedPictures.Instance;

        /// <summary>
        /// Null when nothing is loaded; IsPictureLoaded and CheckIfPictureLoaded test this field,
        /// and many commands dereference it directly, so they assume a picture is loaded.
        /// </summary>
        private Picture loadedPicture;
        /// <summary>
        /// Maps layer ID to the view registered by AttachToLayerEvents; GetLayerView indexes it
        /// directly, so asking for an ID that was never attached throws KeyNotFoundException.
        /// ClosePicture empties it.
        /// </summary>
        private Dictionary<string, IViewLayer> layerViews = new Dictionary<string, IViewLayer>();

        /// <summary>
        /// When true, UpdateView and LockLayer also unlock layers with the password just set or the
        /// stored one; it starts false and is only read in this class.
        /// </summary>
        private bool autoUnlock = false;

        /// <summary>
        /// Starts as a NullClipboard so CanLoadFromClipboard and clipboard loading can run before a
        /// real clipboard is assigned through the Clipboard property.
        /// </summary>
        private IClipboard clipboard = new NullClipboard();

        public IView View { get; private set; }

        /// <summary>
        /// Deferred source of a picture; LoadPicture calls it only after the current picture has
        /// been closed, and a null result leaves no picture loaded.
        /// </summary>
        public delegate Picture PictureGetter();

        /// <summary>
        /// Creates a new instance of <see cref="Controller"/>
        /// </summary>
        /// <param name="view">A reference to the object's view class</param>
        public Controller(IView view)
        {
            // The two view handlers are wired once here and are not removed by this class, so
            // creating layers and closing the view work for the controller's whole life.
            View = view;
            View.NewLayer += view_NewLayer;
            View.Closed += View_Closed;
        }     

        /// <summary>
        /// Whether there are unsaved changes to the given picture.
        /// </summary>
        public bool GetHasUnsavedChanges(Picture picture)
        {
            return allPictures[picture].HasUnsavedChanges;
        }

        public bool GetIsReadOnly(Picture picture)
        {
            return allPictures[picture].IsReadOnly;
        }

        /// <summary>
        /// Raises the registry's event only on a real transition: setting true when the flag is
        /// already true stores the value but notifies no one, while going from false to true
        /// notifies subscribers once.
        /// </summary>
        private void SetHasUnsavedChanges(Picture picture, bool value)
        {
            LoadedPicture state = allPictures[picture];
            bool changed = (state.HasUnsavedChanges != value);
            state.HasUnsavedChanges = value;

            if (changed)
            {
                allPictures.InvokeHasUnsavedChangesChanged(picture, value);
            }
        }

        /// <summary>
        /// Subscriptions are forwarded to the shared registry, so a handler hears changes for every
        /// picture, not only the loaded one; the event args identify which picture changed.
        /// </summary>
        public event EventHandler<UnsavedChangesEventArgs> HasUnsavedChangesChanged
        {
            add { allPictures.HasUnsavedChangesChanged += value; }
            remove { allPictures.HasUnsavedChangesChanged -= value; }
        }

        /// <summary>
        /// Does nothing unless a picture is loaded, the given picture has the same Location as the
        /// loaded one, and the ID is found in the first layer; only then does that layer's view
        /// open the annotation for editing.
        /// </summary>
        public void SelectAnnotationById(Picture parentPicture, string annotationId)
        {
            if (IsPictureLoaded())
            {
                if (LoadedFilePath == parentPicture.Location)
                {
                    Layer layer = loadedPicture.Metadata.Layers[0];
                    Annotation annotation = layer.GetAnnotationByID(annotationId);
                    if (annotation != null)
                    {
                        IViewLayer layerView = GetLayerView(layer.ID);
                        layerView.BeginAnnotationUpdate(annotation, true);
                    }
                }
            }
        }

        /// <summary>
        /// Whether there are unsaved changes to the loaded picture.
        /// </summary>
        public bool HasUnsavedChanges
        {
            get { return GetHasUnsavedChanges(loadedPicture); }
            set { SetHasUnsavedChanges(loadedPicture, value); }
        }

        /// <summary>
        /// The getter checks that a picture is loaded; the setter reaches the same check through
        /// CurrentPicture and stores the value on the registry entry, not on the Picture object.
        /// </summary>
        private bool IsReadOnly
        {
            get
            {
                CheckIfPictureLoaded();
                return CurrentPicture.IsReadOnly;
            }
            set { CurrentPicture.IsReadOnly = value; }
        }

        /// <summary>
        /// Throws the "No picture loaded" exception instead of looking up a null key in the
        /// registry.
        /// </summary>
        private LoadedPicture CurrentPicture
        {
            get
            {
                CheckIfPictureLoaded();
                
                return allPictures[loadedPicture];
            }
        }

        /// <summary>
        /// One undo stack per picture, held in the registry, so Undo only affects deletions made on
        /// the picture that is loaded at that moment.
        /// </summary>
        private UndoStack UndoForDelete
        {
            get
            {
                return allPictures[loadedPicture].DeleteUndoStack;
            }
        }

        /// <summary>
        /// Return the relative path of the picture that is currently loaded.
        /// </summary>
        public string LoadedFilePath
        {
            // The two file-name properties below derive from this; for example, a Location of
            // "photos/a.jpg" gives LoadedFileName "a.jpg" and LoadedFileNameWithoutExtension "a".
            get { return loadedPicture.Location; }
        }

        public string LoadedFileName
        {
            get { return Path.GetFileName(LoadedFilePath); }
        }

        public string LoadedFileNameWithoutExtension
        {
            get { return Path.GetFileNameWithoutExtension(LoadedFilePath); }
        }

        public IClipboard Clipboard
        {
            get
            {
                return clipboard;
            }
            set { clipboard = value; }
        }

        /// <summary>
        /// Returns true if we can get a picture from the clipboard.
        /// </summary>
        public bool CanLoadFromClipboard
        {
            get
            {
                return clipboard.HasBitmap;
            }
        }

        /// <summary>
        /// Called when a picture is closed
        /// </summary>
        private EventHandler<TEventArgs<Picture>> _closed;
        /// <summary>
        /// The Synchronized attribute makes the add and remove accessors lock on this instance, and
        /// InvokePictureClosed copies the delegate field before testing it, so a handler removed in
        /// between cannot turn the call into a null invocation.
        /// </summary>
        public event EventHandler<TEventArgs<Picture>> PictureClosed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _closed += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _closed -= value; }
        }

        public Picture LoadedPicture
        {
            get { return loadedPicture; }
        }

        #region Core Functionality

        /// <summary>
        /// Changes the name of a specified layer.
        /// </summary>
        /// <param name="layerId">The id for the layer.</param>
        /// <param name="newLayerName">The new name for the layer</param>
        private void ChangeLayerName(string layerId, string newLayerName)
        {
            // Only the model is renamed here; the new name already comes from the sending layer
            // view.
            loadedPicture.Metadata.ChangeLayerName(layerId, newLayerName);
        }        

        /// <summary>
        /// Closes the loaded picture when the view is closed
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">Arguments to the close event</param>
        private void View_Closed(object sender, EventArgs e)
        {
            // Closing the view fully closes the picture: it is removed from the registry,
            // disposed, and the view is cleared with openingNew false.
            ClosePicture();
        }

        #region View Event Handlers
        /// <summary>
        /// Raises the <see cref="PictureClosed"/> event
        /// </summary>        
        private void InvokePictureClosed(Picture p)
        {
            EventHandler<TEventArgs<Picture>> del = _closed;
            if (del != null)
                del(this, new TEventArgs<Picture>(p));
        }
        #endregion
        #endregion

        #region Controller actions
        /// <summary>
        /// Raised by the view with the chosen layer name; CreateLayer applies it to the loaded
        /// picture.
        /// </summary>
        private void view_NewLayer(object sender, TEventArgs<string> e)
        {                                           
            // the layer name is actually the 
            // value stored in the object specified by e.Value
            string layerName = e.Value;

            CreateLayer(layerName);
        }

        /// <summary>
        /// The model layer is added before the view is created from it, so the view's LayerID
        /// matches the model's; AttachToLayerEvents then files the view under that ID, which every
        /// later GetLayerView lookup relies on.
        /// </summary>
        private void CreateLayer(string layerName)
        {
            HasUnsavedChanges = true;
            Layer layer = new Layer()
            {
                Author = UserIdentity.Current.Credentials,
                Name = layerName
            };

            // create a new layer in the model
            loadedPicture.Metadata.AddLayer(layer);

            // ask for a new view of this layer
            IViewLayer layerView = View.CreateLayer(layer);

            // attach to the newly created layer's events
            AttachToLayerEvents(layerView);
        }

        /// <summary>
        /// The model layer is deleted first; if a view is registered, its handlers are detached
        /// before it is cleared and removed, so no controller handler runs for it afterwards.
        /// Without a registered view, the model and the main view are still updated.
        /// </summary>
        private void DeleteLayer(string layerID)
        {
            loadedPicture.Metadata.DeleteLayer(layerID);
            if (layerViews.ContainsKey(layerID))
            {
                IViewLayer view = layerViews[layerID];
                DetachFromLayerEvents(view);
                view.Clear();
                layerViews.Remove(layerID);
            }
            HasUnsavedChanges = true;
            View.DeleteLayer(layerID);
        }
        #endregion

        #region Attach and Detach Layer View Events

        /// <summary>
        /// Registers the view under its LayerID, replacing any earlier entry with that ID; handlers
        /// on a replaced view are not detached here.
        /// </summary>
        private void AttachToLayerEvents(IViewLayer layerView)
        {
            layerView.AnnotationBeginUpdate += layerView_AnnotationBeginUpdate;
            layerView.AnnotationIterationRequest += layerView_AnnotationIterationRequest;
            layerView.AnnotationUpdated += layerView_AnnotationUpdated;
            layerView.LayerNameChanged += layerView_LayerNameChanged;
            layerView.NewAnnotation += layerView_NewAnnotation;
            layerView.UnlockRequest += layerView_UnlockRequest;
            layerView.LockRequest += layerView_LockRequest;
            layerView.RemoveLockRequest += layerView_RemoveLockRequest;
            layerView.LayerDeleted += layerView_LayerDeleted;
            layerView.NewAnnotationView += layerView_NewAnnotationView;
            layerViews[layerView.LayerID] = layerView;
        }

        /// <summary>
        /// Must remove the same ten handlers that AttachToLayerEvents adds, or a removed layer view
        /// would keep calling into the controller.
        /// </summary>
        private void DetachFromLayerEvents(IViewLayer view)
        {
            view.AnnotationBeginUpdate -= layerView_AnnotationBeginUpdate;
            view.AnnotationIterationRequest -= layerView_AnnotationIterationRequest;
            view.AnnotationUpdated -= layerView_AnnotationUpdated;
            view.LayerNameChanged -= layerView_LayerNameChanged;
            view.NewAnnotation -= layerView_NewAnnotation;
            view.NewAnnotationView -= layerView_NewAnnotationView;
            view.UnlockRequest -= layerView_UnlockRequest;
            view.LockRequest -= layerView_LockRequest;
            view.RemoveLockRequest -= layerView_RemoveLockRequest;
            view.LayerDeleted -= layerView_LayerDeleted;
        }

        /// <summary>
        /// Annotation views report their own updates and deletions directly, separate from the
        /// layer-level handlers wired above.
        /// </summary>
        private void layerView_NewAnnotationView(object sender, TEventArgs<IViewAnnotation> e)
        {
            // listen for events on the new note/crop
            IViewAnnotation noteView = e.Value;
            noteView.AnnotationUpdated += noteView_AnnotationUpdated;
            noteView.AnnotationDeleted += noteView_AnnotationDeleted;
        }

        private void layerView_LayerDeleted(object sender, EventArgs e)
        {
            IViewLayer sendingLayer = (IViewLayer)sender;
            DeleteLayer(sendingLayer.LayerID);
        }


        /// <summary>
        /// The view receives a new list, so adding to or removing from it leaves the layer's
        /// collection untouched, though the Annotation objects themselves are shared.
        /// </summary>
        private void layerView_AnnotationIterationRequest(object sender, AnnotationIteration e)
        {
            IViewLayer sendingLayer = (IViewLayer)sender;
            Layer layer = loadedPicture.Metadata.GetLayerById(sendingLayer.LayerID);

            // Provide the core's copy of the annotations 
            e.Annotations = new List<Annotation>(layer.Annotations);
        }

        private void layerView_LayerNameChanged(object sender, EventArgs e)
        {
            IViewLayer sendingLayer = (IViewLayer)sender;
            string newLayerName = sendingLayer.LayerName;
            ChangeLayerName(sendingLayer.LayerID, newLayerName);
        }

        private void layerView_LockRequest(object sender, TEventArgs<string> e)
        {
            IViewLayer sendingLayer = (IViewLayer)sender;
            LockLayer(sendingLayer.LayerID, e.Value);
        }

        private void layerView_RemoveLockRequest(object sender, EventArgs e)
        {
            IViewLayer sendingLayer = (IViewLayer)sender;
            RemoveLock(sendingLayer.LayerID);
        }

        /// <summary>
        /// The result goes back through the event args, because the event has no return value.
        /// </summary>
        private void layerView_UnlockRequest(object sender, UnlockRequestEventArgs e)
        {
            IViewLayer sendingLayer = (IViewLayer)sender;
            bool unlockSuccessful = UnlockLayer(sendingLayer.LayerID, e.Password);
            e.UnlockSuccessful = unlockSuccessful;
        }

        /// <summary>
        /// The annotation is matched by ID within the sending layer; the flag is set before the
        /// model update.
        /// </summary>
        private void layerView_AnnotationUpdated(object sender, TEventArgs<Annotation> e)
        {
            HasUnsavedChanges = true;
            IViewLayer sendingLayer = (IViewLayer)sender;

            loadedPicture.Metadata.UpdateAnnotationByID(sendingLayer.LayerID,
                                                             e.Value);

        }

        private void layerView_AnnotationBeginUpdate(object sender, TEventArgs<Annotation> e)
        {
            // I don't think we need to do anything here
        }

        private void layerView_NewAnnotation(object sender, TEventArgs<CreateAnnotation> e)
        {
            AddAnnotation((IViewLayer)sender, e.Value);
        }

        /// <summary>
        /// Crop annotations go through SetCrop, all others through the protection-checked
        /// AddAnnotation; afterwards the annotation is shown in the layer view and that view's
        /// picture info is refreshed from the metadata.
        /// </summary>
        private void AddAnnotation(IViewLayer layerView, CreateAnnotation value)
        {
            HasUnsavedChanges = true;

            Annotation annotation = value.Annotation;
            string layerId = layerView.LayerID;

            // updates the core 
            if (annotation.Type == AnnotationType.Crop)
            {
                SetCrop(annotation, layerId);
            }
            else
            {
                AddAnnotation(annotation, layerId);
            }

            // update the view
            IViewLayer layer = GetLayerView(layerId);
            // The Keyworded flag only affects notes with coordinates; the other display paths
            // ignore it.
            DisplayAnnotationInView(layer, annotation, value.Keyworded);

            layer.UpdatePictureInfo(loadedPicture.Metadata.Info);
            
        }

        private void SetCrop(Annotation annotation, string layerId)
        {
            HasUnsavedChanges = true;
            loadedPicture.Metadata.SetCrop(annotation, layerId);
        }

        private void DisplayAnnotationInView(IViewLayer targetLayer, Annotation annotation)
        {
            DisplayAnnotationInView(targetLayer, annotation, false);
        }

        /// <summary>
        /// Types other than metadata, note and crop are not displayed. Metadata and crop views get
        /// controller handlers here; notes get none here, since annotation views reported through a
        /// layer's NewAnnotationView event are wired in layerView_NewAnnotationView.
        /// </summary>
        private void DisplayAnnotationInView(IViewLayer targetLayer, Annotation annotation, bool keyworded)
        {
            switch (annotation.Type)
            {
                case AnnotationType.ImageMetadata:
                {
                    IViewMetadata metadataView = targetLayer.DisplayMetadata(annotation);
                    if (metadataView != null)
                    {
                        metadataView.TextUpdated += view_MetadataTextUpdated;
                    }
                    break;
                }    
                case AnnotationType.NoteWithCoordinates:
                {
                    targetLayer.DisplayNoteWithCoordinates(annotation, keyworded);
                    break;
                }
                case AnnotationType.Crop:
                {
                    IViewAnnotation cropView = targetLayer.DisplayCrop(annotation);
                    if (cropView != null)
                    {
                        cropView.AnnotationUpdated += view_CropUpdated;
                    }
                    break;
                }       
            }
        }

              
        /// <summary>
        /// The unsaved flag and picture info change only when UpdateMetadataText reports a change,
        /// so setting the same text again leaves the flag as it was.
        /// </summary>
        private void view_MetadataTextUpdated(object sender, TEventArgs<string> e)
        {
            IViewMetadata view = (IViewMetadata)sender;

            string layerID = view.LayerView.LayerID;

            bool changed = loadedPicture.Metadata.UpdateMetadataText(layerID, e.Value);
            if (changed)
            {
                view.LayerView.UpdatePictureInfo(loadedPicture.Metadata.Info);
                HasUnsavedChanges = true;
            }
        }

        /// <summary>
        /// Crops are matched by annotation type rather than ID, then the picture info is refreshed.
        /// </summary>
        private void view_CropUpdated(object sender, TEventArgs<Annotation> e)
        {
            HasUnsavedChanges = true;
            IViewAnnotation view = (IViewAnnotation)sender;

            string layerID = view.LayerView.LayerID;

            loadedPicture.Metadata.UpdateAnnotationByType(layerID, e.Value);
            view.LayerView.UpdatePictureInfo(loadedPicture.Metadata.Info);
        }
        /// <summary>
        /// Deletion goes through DeleteAnnotation so an undo action is recorded before the model
        /// and view drop the annotation.
        /// </summary>
        private void noteView_AnnotationDeleted(object sender, TEventArgs<Annotation> e)
        {
            IViewAnnotation view = (IViewAnnotation)sender;

            DeleteAnnotation(e.Value, view);

            view.LayerView.UpdatePictureInfo(loadedPicture.Metadata.Info);
        }

        /// <summary>
        /// An annotation view with no layer view still sets the unsaved flag, but the model is only
        /// updated when a layer ID is available.
        /// </summary>
        private void noteView_AnnotationUpdated(object sender, TEventArgs<Annotation> e)
        {
            HasUnsavedChanges = true;
            IViewAnnotation view = (IViewAnnotation)sender;

            if (view.LayerView != null)
            {
                string layerID = view.LayerView.LayerID;

                loadedPicture.Metadata.UpdateAnnotationByID(layerID, e.Value);
            }
        }
        #endregion
        #region Core actions
        /// <summary>
        /// Check the protection on the given layer; if it's protected, prompt for the 
        /// password and attempt to unlock. If the unlock succeeds, call the continuation
        /// </summary>
        /// <param name="layer">The layer whose protection should be checked</param>
        /// <param name="toExecute">The method to call if the protection check succeeds</param>
        private void CheckProtectionAndExecute(Layer layer, Util.Action toExecute)
        {
            // Runs the action once; on a LayerProtectionViolationException it asks the view for a
            // password, calls Unlock without checking its result, and runs the action a second
            // time. An exception from the second run reaches the caller.
            try
            {
                toExecute();
            }
            catch (LayerProtectionViolationException)
            {
                string password = View.AskForPassword(layer);
                layer.Unlock(password);
                toExecute();
            }
        }

        /// <summary>
        /// Check the protection on the given layer; if it's protected, prompt for the 
        /// password and attempt to unlock. If the unlock succeeds, call the continuation
        /// </summary>
        /// <param name="layer">The layer whose protection should be checked</param>
        /// <param name="toExecute">The method to call if the protection check succeeds</param>
        private void CheckProtectionAndExecute<T>(Layer layer, System.Action<T> toExecute, T arg)
        {
            // Same single retry as the overload above, for actions that take one argument such as
            // layer.Add.
            try
            {
                toExecute(arg);
            }
            catch (LayerProtectionViolationException)
            {
                string password = View.AskForPassword(layer);
                layer.Unlock(password);
                toExecute(arg);
            }
        }

        /// <summary>
        /// Loads a specified image
        /// </summary>
        /// <param name="picture">The image to load</param>
        public void LoadPicture(Picture picture)
        {
            // Closes and disposes the current picture before loading the new one.
            LoadPicture(picture, true);
        }

        public void LoadPicture(Picture picture, bool closeCurrent)
        {
            LoadPicture(()=>picture, closeCurrent);
        }

        public void LoadPictureFromClipboard(Util.Func<Bitmap, Picture> createRepresentation)
        {
            // Uses the closing overload, so the current picture is disposed before the clipboard
            // picture is created.
            LoadPicture(() => ClipboardHelper.GetClipboardPicture(createRepresentation, Clipboard));
   
        }

        public void LoadPicture(Bitmap bmp, string fileName, Util.Func<Bitmap, string, Picture> createRepresentation)
        {
            // With closeCurrent false, the current picture is detached from the view but stays in
            // the registry undisposed.
            LoadPicture(() => createRepresentation(bmp, fileName), false);
        }

        /// <summary>
        /// Loads a specified image
        /// </summary>
        /// <param name="pictureGetter">Supplies the image to load</param>
        public void LoadPicture(PictureGetter pictureGetter)
        {
            LoadPicture(pictureGetter, true);
        }

        /// <summary>
        /// The close runs before the getter, so the getter never sees the old layer views. The
        /// picture is returned even when the load is refused: if the user declines an unsupported
        /// metadata version, PerformLoad leaves loadedPicture null, IsPictureLoaded is false, and
        /// the returned picture is not displayed.
        /// </summary>
        public Picture LoadPicture(PictureGetter pictureGetter, bool closeCurrent)
        {
            ClosePicture(closeCurrent, true);

            Picture picture = pictureGetter();

            if (picture != null)
            {
                PerformLoad(picture);

                if (!IsPictureLoaded())
                {
                    return picture;
                }

                // Copies the picture's read-only flag into its registry entry.
                IsReadOnly = picture.IsReadOnly;

                if (picture.IsReadOnly)
                {
                    // A read-only picture starts marked as changed.
                    HasUnsavedChanges = true;
                }

            }
            return picture;
        }

        /// <summary>
        /// On an unsupported version the view decides whether to continue; declining returns before
        /// loadedPicture is set, so ClosePicture's earlier reset to null stands. Otherwise the
        /// picture becomes current and its layers are displayed.
        /// </summary>
        private void PerformLoad(Picture picture)
        {
            if (!CheckIfMetadataVersionSupported(picture))
            {
                bool proceed = View.IndicateUnsupportedMetadataVersion();
                if (!proceed)
                {
                    return;
                }
            }

            // Hang on to a reference to the loaded picture - used by most commands
            loadedPicture = picture;
          
            UpdateView(loadedPicture);
            UpdateUIBasedOnMetadataLock(loadedPicture.Metadata);
        }

        private bool CheckIfMetadataVersionSupported (Picture picture)
        {
                // Get the version number from the metadata and check if we can work 
                //  with it.
                var metadataVersion = picture.Metadata.GetVersion();
                // Only the Available flag of the capability check decides whether loading
                // proceeds.
                CapabilityCheckResult compatibility = ApplicationCapabilities.CanReadMetadataVersion(metadataVersion);
                return compatibility.Available;
        }

        /// <summary>
        /// Closes the picture that is currently loaded. 
        /// </summary>
        private void ClosePicture()
        {
            ClosePicture(true, false);
        }

        /// <summary>
        /// Registry removal and disposal happen only when a picture is loaded and dispose is true,
        /// but detaching layer handlers, clearing the view and resetting loadedPicture happen in
        /// every case. View.Clear gets the inverse of openingNew: closing the view passes true,
        /// loading another picture passes false.
        /// </summary>
        private void ClosePicture(bool dispose, bool openingNew)
        {
            if (IsPictureLoaded())
            {

                if (dispose)
                {

                    allPictures.Remove(loadedPicture);
                    loadedPicture.Dispose();
                }
            }
            foreach (IViewLayer view in layerViews.Values)
            {
                DetachFromLayerEvents(view);
            }
            layerViews.Clear();

            View.Clear(!openingNew);
            loadedPicture = null;
        }

        /// <summary>
        /// The picture is removed from the registry even when it is not the loaded one. If it is
        /// loaded, the full close follows; otherwise it is disposed, which deletes its working copy.
        /// </summary>
        public void ClosePicture(Picture picture)
        {
            allPictures.Remove(picture);

            if (loadedPicture == picture)
            {
                ClosePicture(true, false);
            }
            else
            {
                picture.Dispose();
            }
        }

        /// <summary>
        /// New notes are 0.2 by 0.2 in relative units, a fifth of the picture's width and height,
        /// placed at the next position the registry entry supplies. The note is added straight to
        /// the first layer, shown, and opened for editing.
        /// </summary>
        public void AddBlankAnnotation()
        {
            CheckIfPictureLoaded();
            Annotation annotation = new Annotation
                                        {
                                            RelativeHeight = 0.2,
                                            RelativeWidth = 0.2,
                                            RelativeX = CurrentPicture.NextAnnotationPositionX(),
                                            RelativeY = CurrentPicture.NextAnnotationPositionY(),
                                            Type = AnnotationType.NoteWithCoordinates
                                        };

            Layer layer = loadedPicture.Metadata.Layers[0];
            layer.Add(annotation);
            HasUnsavedChanges = true;

            IViewLayer targetLayer = GetLayerView(layer.ID);

            DisplayAnnotationInView(targetLayer, annotation);
            targetLayer.BeginAnnotationUpdate(annotation, true);
        }

        private void AddAnnotation(Annotation value, string layerId)
        {
            HasUnsavedChanges = true;

            if (value == null)
            {
            }
            else
            {
                Layer layer = loadedPicture.Metadata.GetLayerById(layerId);

                // Adding goes through the protection check, so a locked layer prompts for a
                // password once before the add is retried.
                CheckProtectionAndExecute(layer, layer.Add, value);
            }
        }

        private void DeleteAnnotation(Annotation value, IViewAnnotation annotationView)
        {
            string layerId = annotationView.LayerView.LayerID;
            // The undo action is pushed before deletion and captures the same Annotation object
            // and layer ID, so Undo re-adds and redisplays that exact object.
            UndoForDelete.PushAction(new UndoAction(() => UndeleteAnnotation(value, layerId)));
            HasUnsavedChanges = true;

            loadedPicture.Metadata.DeleteAnnotation(value, layerId);
            annotationView.LayerView.DeleteAnnotation(value);
        }

        
        /// <summary>
        /// Restores the annotation in the model and view only; it pushes nothing onto the undo
        /// stack.
        /// </summary>
        private void UndeleteAnnotation(Annotation annotation, string layerID)
        {
            HasUnsavedChanges = true;
            loadedPicture.Metadata.GetLayerById(layerID).Add(annotation);

            IViewLayer targetLayer = GetLayerView(layerID);

            DisplayAnnotationInView(targetLayer, annotation);
        }

        public void Undo()
        {
            UndoForDelete.Undo();
        }

        /// <summary>
        /// The password is stored for the current user under the layer ID, which
        /// UnlockWithStoredPassword reads on a later load; the layer view's info is refreshed to
        /// show the lock.
        /// </summary>
        public void LockLayer(string layerID, string password)
        {
            Layer layer = loadedPicture.Metadata.GetLayerById(layerID);

            layer.Lock(password);

            UserIdentity.Current.StorePassword(layerID, password);

            if (autoUnlock)
            {
                UnlockLayer(layerID, password);
            }

            IViewLayer layerView = GetLayerView(layerID);

            layerView.SetLayerInfo(layer.GetInfo());

            HasUnsavedChanges = true;
        }

        /// <summary>
        /// The layer view's info is refreshed whether or not the password was accepted; the caller
        /// gets the result.
        /// </summary>
        public bool UnlockLayer(string layerID, string password)
        {
            
            Layer layer = loadedPicture.Metadata.GetLayerById(layerID);
            IViewLayer layerView = GetLayerView(layerID);
            
            bool unlockSucceeded = layer.Unlock(password);

            layerView.SetLayerInfo(layer.GetInfo());

            return unlockSucceeded;
        }

        /// <summary>
        /// Removing the lock uses the protection wrapper, so a protected layer prompts for a
        /// password once before retrying.
        /// </summary>
        public void RemoveLock(string layerId)
        {
            Layer layer = loadedPicture.Metadata.GetLayerById(layerId);

            CheckProtectionAndExecute(layer, layer.RemoveLock);

            IViewLayer layerView = GetLayerView(layer.ID);

            layerView.SetLayerInfo(layer.GetInfo());

            HasUnsavedChanges = true;
        }

        /// <summary>
        /// Update the UI based on the current state of the given 
        /// metadata object.
        /// </summary>
        private void UpdateUIBasedOnMetadataLock(Metadata metadata)
        {
        }

        public void LockMetadata()
        {
            CheckIfPictureLoaded();

            Metadata metadata = loadedPicture.Metadata;

            // This method may not be called if metadata is already locked
            metadata.Lock(); 

            UpdateUIBasedOnMetadataLock(metadata);
            HasUnsavedChanges = true;
        }

        public void UnlockMetadata()
        {
            CheckIfPictureLoaded();

            Metadata metadata = loadedPicture.Metadata;

            // This method may not be called if metadata is not locked

            // Try to unlock it automatically for the current user
            if (metadata.IsLockedForCurrentUser())
            {
                metadata.Unlock();
            }
            else
            {
                metadata.Unlock();
            }

            UpdateUIBasedOnMetadataLock(metadata);
            HasUnsavedChanges = true;
        }

        public bool MetadataHasLock()
        {
            CheckIfPictureLoaded();
            return loadedPicture.Metadata.Locked;
        }
        

        /// <summary>
        /// Each layer view is attached before its annotations are displayed, so it is already
        /// registered under its ID. SuspendLayout and ResumeLayout bracket the loop so the
        /// annotations are added as one batch.
        /// </summary>
        private void UpdateView(Picture picture)
        {
            // display the picture itself
            View.DisplayPicture(picture, picture.Metadata.Info);

            foreach (Layer layer in picture.Metadata.Layers)
            {
                IViewLayer layerView = View.AddLayer(layer);

                AttachToLayerEvents(layerView);

                layerView.SuspendLayout();
                foreach (Annotation annotation in layer.Annotations)
                {
                    DisplayAnnotationInView(layerView, annotation);
                }

                layerView.ResumeLayout();

                if (autoUnlock)
                {
                    UnlockWithStoredPassword(layer);
                }
            }

        }

        /// <summary>
        /// Skips layers without a lock and users with no stored or an empty password; the result of
        /// Unlock is not checked.
        /// </summary>
        private void UnlockWithStoredPassword(Layer layer)
        {
            if (layer.HasLock())
            {
                string possiblePassword = UserIdentity.Current.GetPassword(layer.ID);
                if (!String.IsNullOrEmpty(possiblePassword))
                {
                    layer.Unlock(possiblePassword);
                }
            }           
        }

        private IViewLayer GetLayerView(string layerId)
        {
            return layerViews[layerId];
        }

        /// <summary>
        /// Saves unconditionally, unlike the parameterless overload, and then clears that picture's
        /// unsaved flag, raising the change event if the flag was set.
        /// </summary>
        public void WriteMetadataToHeader(Picture picture)
        {        
            picture.Save();
            SetHasUnsavedChanges(picture, false);
        }

        /// <summary>
        /// Saves the currently loaded image.
        /// </summary>
        public void WriteMetadataToHeader()
        {
           // Saving is skipped when the loaded picture has no unsaved changes.
           CheckIfPictureLoaded();

            if (HasUnsavedChanges)
            {
                loadedPicture.Save();
                HasUnsavedChanges = false;                
            }
            else
            {
                // No unsaved changes, so no need to save file
            }
        }

        /// <summary>
        /// Save the current picture as a new path
        /// </summary>
        /// <param name="path">The new path for the current picture</param>
        public void SaveAs(string path)
        {
            // Writes the picture to the new path without changing its unsaved-changes flag.
            CheckIfPictureLoaded();

            loadedPicture.SaveAs(path);
        }

        /// <summary>
        /// Clears read-only on the source and saves its metadata, then deletes any file at the
        /// target after clearing its read-only flag, because File.Move fails when the destination
        /// already exists. The moved file is then loaded through the getter.
        /// </summary>
        public Picture MoveOpenedFile(Picture originalFile, string targetFileName, PictureGetter getter)
        {
            string originalFileName = originalFile.Location;

            // first set the open file to not be read-only so that we can move it
            FileUtil.SetReadOnly(originalFileName, false);

            WriteMetadataToHeader(originalFile);

            if (File.Exists(targetFileName))
            {
                FileUtil.SetReadOnly(targetFileName, false);
                File.Delete(targetFileName);
            }
            
            File.Move(originalFileName, targetFileName);

            // Passing false keeps the original picture undisposed while the moved copy loads;
            // ClosePicture(originalFile) then drops it from the shared registry and disposes it.
            Picture newCopy = LoadPicture(getter, false);

            ClosePicture(originalFile);

            return newCopy;
        }

        /// <summary>
        /// Returns a representation of whether a picture is loaded.
        /// </summary>
        /// <returns>True if a picture is loaded; otherwise False.</returns>
        public bool IsPictureLoaded()
        {
            return (loadedPicture != null);
        }

        #region Import/Export

        public void ImportMetadataFromFile(string path)
        {
            CheckIfPictureLoaded();

            // The whole file is parsed, attached to the loaded picture, and loaded again, so the
            // version check and view rebuild apply to the imported metadata. The views of the old
            // layers are detached and cleared first, as for any other load.
            using (StreamReader reader = File.OpenText(path))
            {
                string contents = reader.ReadToEnd();
                Metadata metadata = Metadata.FromXmlString(contents);

                Picture picture = loadedPicture;
                picture.AttachMetadata(metadata);
                // The same picture object is loaded again at once, so the close keeps it in the
                // registry and undisposed.
                ClosePicture(false, true);
                PerformLoad(picture);
            }
        }

        public void ExportMetadataToFile(string path)
        {
            CheckIfPictureLoaded();

            // File.CreateText overwrites an existing file at the path.
            using (StreamWriter writer = File.CreateText(path))
            {
                loadedPicture.Metadata.Save(writer);
            }
        }

        public void Export(Exporter exporter, string path, string layerId)
        {
            // Export and Render pass the loaded picture without checking that one is loaded.
            exporter.Export(loadedPicture, path, layerId);
        }

        public Bitmap Render(IRenderer renderer, string layerId)
        {
            return renderer.Render(loadedPicture, layerId);
        }

        public Bitmap Render(IRenderer renderer)
        {
            // Renders the first layer, the same layer other single-layer commands use.
            return renderer.Render(loadedPicture, loadedPicture.Metadata.Layers[0].ID);
        }

        public RenderOptions GetRenderOptions(Font font, int lineHeight)
        {
            CheckIfPictureLoaded();

            return RenderOptions.Create(font, lineHeight, loadedPicture);
        }
        #endregion

        public bool IsMetadataLockedByCurrentUser()
        {
            return loadedPicture.Metadata.IsLockedByCurrentUser();
        }

        /// <summary>
        /// Used for external manipulation of lock controls
        /// </summary>
        public void RefreshUILock()
        {
            if (loadedPicture != null)
            {
                UpdateUIBasedOnMetadataLock(loadedPicture.Metadata);
            }
        }

        /// <summary>
        /// The crop annotation of the first layer is turned into a pixel rectangle relative to the
        /// rendered image's size. That region is drawn 1:1 into a new bitmap of the same size,
        /// named from the loaded file; for example, "a.jpg" yields "a - cropped.jpg". The loaded
        /// picture is left unchanged, and the continuation receives the new picture.
        /// </summary>
        public void PerformCrop(Util.Func<Bitmap, string, Picture> createRepresentation, System.Action<Picture> continuation)
        {
            CheckIfPictureLoaded();

            Image image = loadedPicture.RenderedContents;
            IAnnotationTransform transform = new AnnotationTransform(image.Size);
            Annotation cropAnnotation = loadedPicture.Metadata.Layers[0].GetCrop();
            Rectangle cropRectangle = transform.GetRectangle(cropAnnotation);

            Bitmap croppedImage = new Bitmap(cropRectangle.Width, cropRectangle.Height);
            using (Graphics g = Graphics.FromImage(croppedImage))
            {
                g.DrawImage(image, new Rectangle(0, 0, croppedImage.Width, croppedImage.Height),
                            cropRectangle, GraphicsUnit.Pixel);
            }

            string fileName = string.Format("{0} - cropped.jpg", LoadedFileNameWithoutExtension);

            Picture croppedPicture = createRepresentation(croppedImage, fileName);

            continuation(croppedPicture);
        }

        /// <summary>
        /// Guard used by public commands; it throws a plain Exception rather than a specific type.
        /// </summary>
        private void CheckIfPictureLoaded()
        {
            if (!IsPictureLoaded())
            {
                throw new Exception("No picture loaded");
            }
        }

        /// <summary>
        /// Add a collection of annotations to the given picture.
        /// </summary>        
        public void AddAnnotations(List<Annotation> annotations)
        {
            // All annotations go into the first layer through AddAnnotation(IViewLayer,
            // CreateAnnotation), so crops replace the crop and other annotations pass the
            // protection check, each with Keyworded false.
            CheckIfPictureLoaded();

            string layerId = loadedPicture.Metadata.Layers[0].ID;

            IViewLayer layerView = GetLayerView(layerId);

            foreach (Annotation annotation in annotations)
            {
                AddAnnotation(layerView, new CreateAnnotation(annotation, false));
            }
        }

        #endregion
    }

}
