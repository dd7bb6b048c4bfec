/*
 * Shows one annotation layer inside a MainDisplay. It draws the layer's notes and a crop mask
 * through its own GraphicalController, and it reports user actions outward as events instead of
 * changing annotation data itself. Select ties the layer to the parent's shared annotation list
 * and metadata view, and registers mouse and key handlers on the static InputProcessor that
 * preview, create, select and crop. Deselect removes those mouse handlers again. Rename, lock,
 * unlock and delete commands arrive from layerMeta, may open dialogs through the parent, and are
 * re-raised. Data comes back in through DisplayNoteWithCoordinates, DisplayCrop and
 * DisplayMetadata, which build views and then repaint the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Annotate.Core.Util;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.View;
using System.Runtime.CompilerServices;

namespace Annotate.WinForms.Controls
{
    public class LayerDisplay : IViewLayer, IDisposable
    {
        #region Private fields
        /// <summary>
        /// A new layer starts Idle. The State setter passes later changes on to layerMeta.
        /// </summary>
        State state = State.Idle;
        GraphicalController graphicalController;
        /// <summary>
        /// These are the mode-specific mouse handlers, removed with RemoveInputHandlerRecursive.
        /// The global ones in the next list are removed with RemoveGlobalHandler. Both lists must
        /// match what RegisterInputHandlers adds, or UnregisterHandlers will leave handlers behind.
        /// </summary>
        List<MouseInputHandler> registeredHandlers = new List<MouseInputHandler>();
        List<MouseInputHandler> registeredGlobalHandlers = new List<MouseInputHandler>();
        CropMask cropMask;
        IViewMetadata viewMetadata;
        /// <summary>
        /// Set to the parent in the constructor. Every visual change in this class ends with a call
        /// to Invalidate on it.
        /// </summary>
        IInvalidate invalidate;
        ILayerMeta layerMeta;
        /// <summary>
        /// Holds the annotation last hit by a mouse-down in AnnotationCreation mode, or null after
        /// a miss. The '.' key handler deletes this one.
        /// </summary>
        AnnotationView selectedAnnotation;
        MainDisplay parent;
        string layerName;
        #endregion

        /// <summary>
        /// Read from layerMeta on every call, with no local copy, so the lock state is always
        /// whatever the metadata panel currently holds.
        /// </summary>
        public bool IsLocked
        {
            get { return layerMeta.IsLocked; }
        }

        public string LayerName
        {
            get { return layerName; }
            set
            {
                // LayerNameChanged is raised only when the new name differs from the old one, so
                // assigning the same name is silent. Renames coming from layerMeta go through this
                // setter too.
                bool hasChanged = value != layerName;
                layerName = value;

                if (hasChanged)                
                    OnLayerNameChanged();                
            }
        }

        public string LayerID { get; set; }

        #region Events

        public event EventHandler<TEventArgs<Annotation>> AnnotationBeginUpdate;
        public event EventHandler<AnnotationIteration> AnnotationIterationRequest;
        public event EventHandler LayerNameChanged;
        public event EventHandler LayerDeleted;
        public event EventHandler<UnlockRequestEventArgs> UnlockRequest;
        public event EventHandler<TEventArgs<string>> LockRequest;
        public event EventHandler RemoveLockRequest;
        public event EventHandler<TEventArgs<Annotation>> AnnotationUpdated;
        public event EventHandler<TEventArgs<CreateAnnotation>> NewAnnotation;        
        public event EventHandler<TEventArgs<IViewAnnotation>> NewAnnotationView;
        
        #endregion

        public State State
        {
            get { return state; }
            set
            {
                // layerMeta is updated only on a real change, so assigning the current state does
                // nothing.
                bool hasChanged = state != value;
                state = value;

                if (hasChanged)
                    layerMeta.State = value;
            }
        }

        public LayerDisplay(Annotate.Core.Domain.Layer layer, MainDisplay parent, ILayerMeta layerMeta)
            : this(layer.ID, layer.Name, parent, layerMeta)
        {

        }

        /// <summary>
        /// Subscribes to the static InputProcessor.ModeChanged for the layer's whole lifetime.
        /// invalidate and viewMetadata come from the parent, so parent.ViewMetadata must already
        /// exist when this runs.
        /// </summary>
        public LayerDisplay(string layerId, string layerName, MainDisplay parent, ILayerMeta layerMeta)
        {
            InputProcessor.ModeChanged += new EventHandler(InputProcessor_ModeChanged);
            this.LayerID = layerId;
                        
            this.layerMeta = layerMeta;
            this.layerName = layerName;
            this.parent = parent;
            invalidate = parent;
            viewMetadata = parent.ViewMetadata;

            graphicalController = new GraphicalController();
            // The controller ignores events until Select turns it on.
            graphicalController.ReactToEvents = false;
            graphicalController.Invalidated += new EventHandler(annotations_Invalidated);


            // The crop mask is built from the parent's image surface and transform and added to
            // the controller like a normal annotation, so it draws with the notes. Its controls
            // stay off until CropCreation mode is entered.
            CreateCropMask();
            graphicalController.AddAnnotation(cropMask);
            cropMask.ControlsEnabled = false;

            layerMeta.LayerNameChanged += new EventHandler<TEventArgs<string>>(layerMeta_LayerNameChanged);
            layerMeta.UnlockRequest += new EventHandler<UnlockRequestEventArgs>(layerMeta_UnlockRequest);
            layerMeta.LockRequest += new EventHandler(layerMeta_LockRequest);            
            layerMeta.RemoveLockRequest += new EventHandler(layerMeta_RemoveLockRequest);
            layerMeta.Deleted += new EventHandler(layerMeta_Deleted);
        }

        void InvokeLayerDeleted()
        {
            if (LayerDeleted != null)
                LayerDeleted(this, EventArgs.Empty);
        }

        void InvokeAnnotationIterationRequest(AnnotationIteration e)
        {
            if (AnnotationIterationRequest != null)
                AnnotationIterationRequest(this, e);
        }

        /// <summary>
        /// Forwards to the parent's shared annotation list. Each call should be paired with
        /// ResumeLayout.
        /// </summary>
        public void SuspendLayout()
        {
            AnnotationList.SuspendLayout();
        }

        public void ResumeLayout()
        {
            AnnotationList.ResumeLayout();
        }

        void OnNewAnnotationView(IViewAnnotation view)
        {
            if (NewAnnotationView != null)
                NewAnnotationView(this, new TEventArgs<IViewAnnotation>(view));
        }

        private void AnnotationList_NewAnnotationView(object sender, TEventArgs<IViewAnnotation> e)
        {
            
        }

        void layerMeta_Deleted(object sender, EventArgs e)
        {
            DeleteWithConfirmation();
        }

        /// <summary>
        /// If the user declines the dialog, nothing happens. On confirmation the layer is
        /// deselected first, so its input handlers are gone before LayerDeleted subscribers run.
        /// </summary>
        private void DeleteWithConfirmation()
        {
            if (parent.ShowDeleteLayerDialog(layerName))
            {
                Deselect();
                InvokeLayerDeleted();
            }
        }

        void layerMeta_RemoveLockRequest(object sender, EventArgs e)
        {
            InvokeRemoveLockRequest();
        }

        void InvokeRemoveLockRequest()
        {
            if (RemoveLockRequest != null)
                RemoveLockRequest(this, EventArgs.Empty);
        }

        void InvokeLockRequest(TEventArgs<string> e)
        {
            if (LockRequest != null)
                LockRequest(this, e);
        }

        /// <summary>
        /// A cancelled or empty password produces no LockRequest at all.
        /// </summary>
        void layerMeta_LockRequest(object sender, EventArgs e)
        {
            string password = parent.ShowPasswordDialog();
            if (!string.IsNullOrEmpty(password))            
                InvokeLockRequest(new TEventArgs<string>(password));
            
        }

        /// <summary>
        /// Unlike locking, the password is passed on even when it is null or empty, and
        /// UnlockRequest subscribers decide what to do with it.
        /// </summary>
        void layerMeta_UnlockRequest(object sender, UnlockRequestEventArgs e)
        {
            string password = parent.ShowPasswordDialog();
            e.Password = password;
            this.OnUnlockRequest(e);
        }

        void layerMeta_LayerNameChanged(object sender, TEventArgs<string> e)
        {
            LayerName = e.Value;
        }

        void OnLayerNameChanged()
        {
            if (LayerNameChanged != null)
            {
                LayerNameChanged(this, EventArgs.Empty);
            }
        }

        public void OnAnnotationUpdated(Annotation annotation)
        {
            if (AnnotationUpdated != null)
                AnnotationUpdated(this, new TEventArgs<Annotation>(annotation));
        }

        /// <summary>
        /// Because ModeChanged is static, this runs for every LayerDisplay, selected or not.
        /// Crop-mask dragging is live only in CropCreation mode, and hover highlighting only in
        /// AnnotationCreation mode.
        /// </summary>
        void InputProcessor_ModeChanged(object sender, EventArgs e)
        {
            cropMask.ControlsEnabled = InputProcessor.InputMode == InputMode.CropCreation;
            graphicalController.AnnotationHighlightTestEnabled = InputProcessor.InputMode == InputMode.AnnotationCreation;
        }

        /// <summary>
        /// Drops the subscribers of most events, then empties the controller and AnnotationList.
        /// AnnotationList is the parent's list, so it is emptied for the whole display, not just
        /// this layer.
        /// </summary>
        public void Clear()
        {
            AnnotationBeginUpdate = null;
            AnnotationIterationRequest = null;
            AnnotationUpdated = null;
            CropCleared = null;
            CropDefined = null;
            LayerNameChanged = null;
            LockRequest = null;
            NewAnnotation = null;
            RemoveLockRequest = null;
            UnlockRequest = null;


            AnnotationList.Clear();
            graphicalController.Clear();            
            invalidate.Invalidate();
        }

        /// <summary>
        /// Resets registeredInputHandlers at the end, so the next Select registers a fresh set of
        /// handlers.
        /// </summary>
        void UnregisterHandlers()
        {
            foreach (var id in registeredHandlers)
            {
                InputProcessor.RemoveInputHandlerRecursive(id);
            }

            registeredHandlers.Clear();

            foreach (var id in registeredGlobalHandlers)
            {
                InputProcessor.RemoveGlobalHandler(id);
            }

            registeredGlobalHandlers.Clear();

            registeredInputHandlers = false;
        }


        /// <summary>
        /// The two global handlers, hover highlighting and mouse-down selection, run in every input
        /// mode. The others are attached to the AnnotationCreation or CropCreation input only. The
        /// crop-move handler is placed with InsertMouseHandler, unlike the others, which use
        /// AddMouseHandler.
        /// </summary>
        void RegisterInputHandlers()
        {
            #region Define MouseInputHandlers
            var inputhandlerhighlighttest = new MoveHandler(DoHighlightTest);            
            var inputhandler = new DownHandler(SelectAnnotationForUpdate);
            var inputhandlerCreator = new UpHandler(CreateAnnotation);
            var inputhandlerPreviewer = new DragHandler(SetAnnotationPreview);
            var inputhandlerPreviewClearer = new UpHandler(ClearAnnotationPreview);

            var inputhandlerCropMove = new Annotate.MoveHandler(cropMask, parent, cropMask.Dragger);
            var inputhandlerCropPreviewer = new DragHandlerWithSpaceModifier(new RectangleHandler(SetCropMaskPreview));
            var inputhandlerCropDefiner = new UpHandler(DefineCrop);
            var inputhandlerCropPreviewClearer = new UpHandler(ClearCropMaskPreview);

            #endregion

            #region Setup InputHandlers

            InputProcessor.AddGlobalHandler(inputhandlerhighlighttest);
            InputProcessor.AddGlobalHandler(inputhandler);

            var annotationCreationInput = InputProcessor.Get(InputMode.AnnotationCreation);
            annotationCreationInput.AddMouseHandler(inputhandlerCreator);
            annotationCreationInput.AddMouseHandler(inputhandlerPreviewer);
            annotationCreationInput.AddMouseHandler(inputhandlerPreviewClearer);

            var cropCreationInput = InputProcessor.Get(InputMode.CropCreation);
            cropCreationInput.InsertMouseHandler(inputhandlerCropMove);            
            cropCreationInput.AddMouseHandler(inputhandlerCropPreviewer);
            cropCreationInput.AddMouseHandler(inputhandlerCropDefiner);
            cropCreationInput.AddMouseHandler(inputhandlerCropPreviewClearer);

            // Deletion is bound to the '.' character, in annotation creation mode only.
            annotationCreationInput.AddKeyHandler(new KeyHandler(DeleteKey_DeleteSelectedAnnotation));
            #endregion

            // Records the handler objects so UnregisterHandlers can remove exactly these instances
            // later.
            registeredHandlers.AddRange(new MouseInputHandler[] { inputhandlerPreviewClearer, inputhandlerCropPreviewClearer, inputhandlerCreator, inputhandlerCropDefiner, inputhandlerCropMove, inputhandlerPreviewer, inputhandlerCropPreviewer });
            registeredGlobalHandlers.AddRange(new MouseInputHandler[] { inputhandler, inputhandlerhighlighttest });

            registeredInputHandlers = true;
        }

        /// <summary>
        /// Runs on mouse-up in annotation creation mode and removes the drag-rectangle preview.
        /// </summary>
        bool ClearAnnotationPreview(Rectangle draggedrectangle, Point mouseLocation)
        {
            graphicalController.ClearPreview();
            invalidate.Invalidate();

            return true;
        }

        /// <summary>
        /// Repaints only when the controller's hit test reports that the highlight changed, so
        /// plain mouse moves don't cause redraws.
        /// </summary>
        void DoHighlightTest(Rectangle draggedRectangle, Point mouseLocation)
        {
            var result = graphicalController.HighLightTest(mouseLocation);

            if (result.Redraw)
            {
                invalidate.Invalidate();
            }

        }

        void SetCropMaskPreview(Rectangle draggedRectangle, Point mouseLocation)
        {
            cropMask.SetPreview(draggedRectangle);
            invalidate.Invalidate();

        }

        /// <summary>
        /// If the mouse is released over the existing mask, the preview is kept, so moving the mask
        /// doesn't wipe it.
        /// </summary>
        bool ClearCropMaskPreview(Rectangle draggedrectangle, Point mouselocation)
        {
            if (!this.cropMask.HitTest(mouselocation))
            {
                cropMask.ClearPreview();
                invalidate.Invalidate();
            }

            return true;
        }

        void SetAnnotationPreview(Rectangle draggedrectangle, Point mouselocation)
        {
            graphicalController.SetPreview(draggedrectangle);
            invalidate.Invalidate();
        }

        /// <summary>
        /// The annotation itself is made by InputProcessor.Instance, which may return null. In that
        /// case no NewAnnotation event is raised and null is returned to the caller. The
        /// isKeyworded flag from the creator is carried in the event arguments.
        /// </summary>
        Annotation DoCreateAnnotation(Rectangle rectangle)
        {
            rectangle = InputProcessor.DoNegativeCorrection(rectangle);

            bool isKeyworded;
            Annotation annotation;

            rectangle.Location = new Point(rectangle.Location.X, rectangle.Location.Y);
            annotation = InputProcessor.Instance.CreateAnnotation(rectangle, out isKeyworded);


            if (annotation != null)
            {
                OnNewAnnotation(annotation, isKeyworded);
            }

            return annotation;
        }

        void OnNewAnnotation(Annotation annotation, bool isKeyworded)
        {
            if (NewAnnotation != null)
            {
                NewAnnotation(this, new TEventArgs<CreateAnnotation>(new CreateAnnotation(annotation, isKeyworded)));
            }
        }

        /// <summary>
        /// On a locked layer, or outside AnnotationCreation mode, the method returns without
        /// touching selectedAnnotation. A miss sets it to null, so a following '.' key does
        /// nothing. A hit starts an update and also selects the annotation in the list.
        /// </summary>
        bool SelectAnnotationForUpdate(Point mouseLocation)
        {
            //Test for hit annotation and begin annotation update
            if (IsLocked)
                return true;

            if (InputProcessor.InputMode == InputMode.AnnotationCreation)
            {
                var hit = graphicalController.HitTest(mouseLocation);

                selectedAnnotation = hit;
                if (hit != null)
                {
                    var hitannotation = hit.Value;
                    BeginAnnotationUpdate(hitannotation, true);
                }
            }
            return true;
        }

        /// <summary>
        /// The view deletes itself, and the reference is dropped afterwards so a second '.' cannot
        /// act on the same view.
        /// </summary>
        void DeleteKey_DeleteSelectedAnnotation(Char keychar)
        {
            if (keychar == '.' && selectedAnnotation != null)
            {
                selectedAnnotation.Delete();
                selectedAnnotation = null;
            }
        }

        /// <summary>
        /// A plain click with no drag gives a 0x0 rectangle; for example, a click at (50,50)
        /// outside the mask clears the crop and raises CropCleared. After that step,
        /// DoCreateAnnotation is called with the rectangle in every case. A null result clears the
        /// preview and raises no CropDefined. Both paths return false.
        /// </summary>
        bool DefineCrop(Rectangle rectangle, Point location)
        {
            if (rectangle.Width == 0 && rectangle.Height == 0 && !cropMask.HitTest(location))
            {                
                cropMask.Clear(true);
                OnCropCleared();                
                invalidate.Invalidate();
                
            }

            var annotation = DoCreateAnnotation(rectangle);

            if (annotation == null)
            {
                cropMask.ClearPreview();
                
                return false;
            }
            OnCropDefined(annotation);

            return false;
        }

        public event EventHandler<TEventArgs<Annotation>> CropDefined;
        public event EventHandler CropCleared;


        void OnCropCleared()
        {
            if (CropCleared != null)
                CropCleared(this, EventArgs.Empty);
        }

        void OnCropDefined(Annotation crop)
        {
            if (CropDefined != null)
                CropDefined(this, new TEventArgs<Annotation>(crop));
        }


        /// <summary>
        /// A newly created annotation is put straight into update mode and selected in the list.
        /// </summary>
        bool CreateAnnotation(Rectangle rectangle, Point location)
        {
            var annotation = DoCreateAnnotation(rectangle);
            if (annotation != null)
            {
                BeginAnnotationUpdate(annotation, true);
            }            

            return true;
        }

        void CreateCropMask()
        {
            cropMask = new CropMask(parent.ImageSurface, parent.Transform, this);
        }

        void annotations_Invalidated(object sender, EventArgs e)
        {
            invalidate.Invalidate();
        }

        public void OnUnlockRequest(UnlockRequestEventArgs e)
        {
            if (UnlockRequest != null)
                UnlockRequest(this, e);
        }

        /// <summary>
        /// The layer holds no annotation collection of its own. It raises
        /// AnnotationIterationRequest with a fresh AnnotationIteration for subscribers to fill,
        /// then runs the action on whatever they added.
        /// </summary>
        public void ForeachAnnotation(Action<Annotation> action)
        {
            var annotations = new AnnotationIteration();
            this.InvokeAnnotationIterationRequest(annotations);

            foreach (var a in annotations.Annotations)
            {
                action.Invoke(a);
            }
        }

        /// <summary>
        /// Differs from SetPictureInfo only by passing false as the flag to parent.SetPictureInfo.
        /// </summary>
        public void UpdatePictureInfo(PictureInfo info)
        {
            parent.SetPictureInfo(info, false);
        }

        public void SetPictureInfo(PictureInfo info)
        {
            parent.SetPictureInfo(info, true);
        }

        public void SetLayerInfo(LayerInfo layerInfo)
        {
            layerMeta.ShowInfo(layerInfo);
        }

        /// <summary>
        /// Only DisplayTextAnnotation is accepted. Any other type throws NotSupportedException, and
        /// metadata goes through DisplayMetadata instead.
        /// </summary>
        public IViewAnnotation DisplayNoteWithCoordinates(Annotation ann, bool keyworded)
        {
            if (ann.Type == AnnotationType.DisplayTextAnnotation)
            {
                var ret = NewNoteWithCoordinates(ann, keyworded);
                invalidate.Invalidate();
                return ret;
            }
            else
            {
                throw new NotSupportedException("Metadata should be displayed using a separate method");
            }

        }

        /// <summary>
        /// The mask is enabled only after its rectangle has been set from the crop annotation.
        /// </summary>
        void SetCrop(Annotation crop)
        {
            cropMask.Set(crop);
            cropMask.Enabled = true;
        }

        /// <summary>
        /// Builds a graphical element and a list entry for the same annotation, then wraps both in
        /// one composite view. NewAnnotationView is raised before the composite is returned.
        /// </summary>
        private IViewAnnotation NewNoteWithCoordinates(Annotation ann, bool keyworded)
        {
            var graphicalAnnotation = graphicalController.AddAnnotation(GraphicalElement.Create(ann, parent.Transform, this));
            var listviewAnnotation = AnnotationList.AddAnnotation(ann, keyworded);
            var composite = new CompositeAnnotationView(graphicalAnnotation, listviewAnnotation, this);
            

            OnNewAnnotationView(composite);

            return composite;
        }

        IAnnotationList AnnotationList
        {
            get { return parent.AnnotationList; }
        }

        /// <summary>
        /// Points the shared list and metadata view at this layer. layerMeta.State is assigned
        /// directly because the State setter forwards only on change and would skip it if State
        /// were already Selected. The registeredInputHandlers flag keeps handlers from being
        /// registered twice.
        /// </summary>
        public void Select()
        {
            AnnotationList.LayerView = this;
            AnnotationList.Editable = true;
            AnnotationList.SelectedIndexChanged += new EventHandler(AnnotationList_SelectedIndexChanged);

            viewMetadata.LayerView = this;
            viewMetadata.Editable = true;

            State = State.Selected;
            layerMeta.State = State.Selected;

            layerMeta.IsSelected = true;
            graphicalController.ReactToEvents = true;

            if (!registeredInputHandlers)
                RegisterInputHandlers();
        }

        /// <summary>
        /// Detaches the list selection handler and clears both selection references before removing
        /// the input handlers and repainting.
        /// </summary>
        public void Deselect()
        {
            AnnotationList.SelectedIndexChanged -= AnnotationList_SelectedIndexChanged;
            graphicalController.ClearSelection();
            selectedAnnotation = null;

            graphicalController.ReactToEvents = false;


            if (registeredInputHandlers)
                UnregisterHandlers();

            layerMeta.IsSelected = false;
            invalidate.Invalidate();
        }

        /// <summary>
        /// Passes false so the list is not told to select an item it has just selected itself.
        /// </summary>
        private void AnnotationList_SelectedIndexChanged(object sender, EventArgs e)
        {
            BeginAnnotationUpdate(AnnotationList.SelectedValue, false);
        }

        public void DeleteAnnotation(Annotation value)
        {
            graphicalController.Delete(value);
            AnnotationList.Remove(value);
            invalidate.Invalidate();
        }

        /// <summary>
        /// When called off the UI thread, it re-invokes itself through parent.Invoke and returns.
        /// On the UI thread it raises AnnotationBeginUpdate, optionally selects the item in the
        /// list, selects it graphically and repaints.
        /// </summary>
        public void BeginAnnotationUpdate(Annotation annotation, bool shouldSelectInList)
        {
            if (parent.InvokeRequired)
            {
                parent.Invoke(new Annotate.Core.Util.Action<Annotation, bool>(BeginAnnotationUpdate), annotation, shouldSelectInList);
                return;
            }

            OnAnnotationBeginUpdate(annotation);

            if (shouldSelectInList)
                AnnotationList.BeginUpdate(annotation);

            graphicalController.Select(annotation);
            invalidate.Invalidate();
        }

        /// <summary>
        /// Reuses the parent's single metadata view and points it back at this layer on every call.
        /// </summary>
        public IViewMetadata DisplayMetadata(Annotation annotation)
        {
            viewMetadata.DisplayMetadata(annotation);
            viewMetadata.LayerView = this;
            return viewMetadata;
        }


        /// <summary>
        /// The crop mask is itself the view returned for the crop annotation.
        /// </summary>
        public IViewAnnotation DisplayCrop(Annotation annotation)
        {
            SetCrop(annotation);
            return cropMask;
        }



        #region Methods
        void OnAnnotationBeginUpdate(Annotation hitAnnotation)
        {
            if (AnnotationBeginUpdate != null)
                AnnotationBeginUpdate(this, new TEventArgs<Annotation>(hitAnnotation));

        }

        #endregion

        #region Drawing
        /// <summary>
        /// Draws through graphicalController, which holds the crop mask as well as the notes, so
        /// both show or hide together.
        /// </summary>
        public void Paint(Graphics graphics)
        {
            // A hidden (Unselected) layer draws nothing; a new layer is Idle, Select() makes it Selected.
            if (State == State.Idle || State == State.Highlight || State == State.Selected)
                graphicalController.Draw(graphics);
        }

        #endregion

        /// <summary>
        /// Removes any registered mouse handlers and marks the layer disposed.
        /// </summary>
        public void Dispose()
        {
            UnregisterHandlers();
            isDisposed = true;
        }

        bool isDisposed;
        /// <summary>
        /// Set by RegisterInputHandlers and cleared by UnregisterHandlers. Select and Deselect
        /// check it before acting.
        /// </summary>
        bool registeredInputHandlers;
    }
}
