/*
 * Hosts the zoomable picture surface, the annotation list, the metadata text box and the button
 * overlay, and passes user actions on to controllers through events. Mouse input on the picture
 * goes to the shared input processor, but only while a picture is loaded and Alt is not held.
 * Painting draws every registered layer in list order, then the overlay on top. Repaints are
 * batched: the private Invalidate and IInvalidate.Invalidate only set a dirty flag, and the
 * repaint timer turns that flag into one real repaint per tick. Loading, failure and startup
 * states share the centre panel and are switched by toggling visibility.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.Core.View;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controllers.AutoCompletion;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Drawing.ControlElements;
using Annotate.WinForms.Plugins;
using Annotate.WinForms.Properties;
using MRG.Controls.UI;
using EvmeLio;
using UrielGuy.SyntaxHighlightingTextBox;

namespace Annotate.WinForms.Controls
{
	public partial class MainDisplay : UserControl, IInvalidate
	{
		/// <summary>
		/// this is used by the business layer to tell us that it wants to get the coordinates
		/// after a crop operation, once the timer is done counting
		/// </summary>
		public event EventHandler DoRealCrop;
		/// <summary>
		/// Drawn after all layers, so its buttons (the info button and any crop button) stay above
		/// annotations.
		/// </summary>
		private Overlay pictureOverlay = new Overlay();
		private LayerDisplay selectedLayer = null;
		/// <summary>
		/// List order is paint order: a layer added later is drawn over earlier ones.
		/// </summary>
		private List<LayerDisplay> layers = new List<LayerDisplay>();
		private bool enableGarnolioClick = true;
		/// <summary>
		/// Null whenever no crop button is shown; ShowRealCropButton, ClearRealCropButton and
		/// ProcessEnterKey test for null.
		/// </summary>
		private ImageButtonBase realCropButton;
		private IViewMetadata viewMetadata = null;
		private ImageInfoForm infoForm;
		private ImageInfoController imageInfoController;


		public event EventHandler PasteFromClipboard;
		/// <summary>
		/// This is used by controller to allow it to show some UI before pasting is invoked
		/// </summary>
		public event CancelEventHandler BeforePasteFromClipboard;
		public event EventHandler CreateNewAnnotation;

		private ImageInfoForm InfoForm
		{
			get
			{
				// The form is created again after it has been disposed, so a closed info form can
				// be shown once more.
				if (infoForm == null || infoForm.IsDisposed)
				{
					infoForm = new ImageInfoForm();
				}
				return infoForm;
			}
		}

		public MainDisplay()
		{
			InitializeComponent();
			annotationListAnnotations.MouseWheel += new MouseEventHandler(annotationListAnnotations_MouseWheel);

			// This assignment has to come before Clear(), because the Picture setter that Clear()
			// calls uses imageInfoController.
			Annotate.InputProcessor.Transform = pictureBoxMain.Transform;
			syntaxHighlightingTextBox1.DefaultText = Resources.MessagePutMetadataTextHere;
			viewMetadata = new SyntaxMetadataDisplay(syntaxHighlightingTextBox1);
			// The designer has already placed this list in panelAnnList, so the setter finds it at
			// index 0 and does nothing. The MouseWheel handler is therefore not attached a second
			// time.
			AnnotationList = annotationListAnnotations;
			AnnotationList.AnnotationUpdated += new EventHandler<TEventArgs<Annotation>>(AnnotationList_AnnotationUpdated);
			imageInfoController = new ImageInfoController(this, () => Picture, () => InfoForm, pictureBoxMain);
			Clear();
			Annotate.InputProcessor.ModeChanged += new EventHandler(InputProcessor_ModeChanged);
			Annotate.InputProcessor.InputMode = InputMode.FirstPointForAnnotation;
			pictureOverlay.Add(imageInfoController.GetInfoButton());
			Watermark.StampChanged += new EventHandler(Watermark_StampChanged);
			annotationListAnnotations.HeaderText = Resources.CommentsSlashAnnotations;
			pictureBoxMain.AutoAdjustSizeMode = false;
			pictureBoxMain.Log = true;
		}

		/// <summary>
		/// Each wheel event zooms by exactly one step whatever the size of Delta, and a zero Delta
		/// does nothing.
		/// </summary>
		void annotationListAnnotations_MouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				ZoomIn();
			}
			if (e.Delta < 0)
			{
				ZoomOut();
			}
		}

		public void ZoomFit()
		{
			pictureBoxMain.ZoomFit();
		}
		public void ZoomIn()
		{
			pictureBoxMain.ZoomIn();
		}
		public void ZoomInMore()
		{
			pictureBoxMain.ZoomInMore();
		}
		public void ZoomOut()
		{
			pictureBoxMain.ZoomOut();
		}

		public void ZoomOutMore()
		{
			pictureBoxMain.ZoomOutMore();
		}

		private void AnnotationList_AnnotationUpdated(object sender, TEventArgs<Annotation> e)
		{
			selectedLayer.OnAnnotationUpdated(e.Value);
		}

		public void SetPictureInfo(PictureInfo info, bool reloadExif)
		{


			imageInfoController.SetPictureInfo(info, reloadExif);
		}

		private void OnRealCrop()
		{
			EventHandler handler = DoRealCrop;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private void InvokePasteFromClipboard()
		{
			EventHandler handler = PasteFromClipboard;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private void InvokeBeforePasteFromClipboard(CancelEventArgs e)
		{
			CancelEventHandler handler = BeforePasteFromClipboard;
			if (handler != null) handler(this, e);
		}

		private void OnCreateNewAnnotation()
		{
			EventHandler handler = CreateNewAnnotation;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		public string ShowPasswordDialog()
		{
			return PasswordDialog.ShowPasswordDialog();
		}

		public bool ShowDeleteLayerDialog(string layerName)
		{
			return DeleteDialog.ShowDeleteDialog(layerName);
		}

		public IStartupView StartupView
		{
			get { return startupView1; }
		}

		public AnnotationList AnnotationList
		{
			get { return annotationListAnnotations; }
			set
			{
				if (panelAnnList.Controls.Count == 0 || panelAnnList.Controls[0] != value)
				{
					panelAnnList.Controls.Clear();
					panelAnnList.Controls.Add(value);
					annotationListAnnotations = value;
					annotationListAnnotations.MouseWheel += new MouseEventHandler(annotationListAnnotations_MouseWheel);
				}
			}
		}

		public Picture Picture
		{
			// Setting a picture hides the failure panel, fits the zoom, resets the metadata text
			// and stops any load progress. Null also hides the info button and disables adding
			// annotations.
			get { return pictureBoxMain.Picture; }
			set
			{
				panelFail.Visible = false;
				pictureBoxMain.Picture = value;
				pictureBoxMain.ZoomFit();
				AnnotationList.Picture = value;
				syntaxHighlightingTextBox1.ResetDefaultText();
				imageInfoController.InfoButtonVisible = value != null;
				// An open info form is closed when the picture becomes null, and is left as it is
				// for a new non-null picture.
				if (imageInfoController.InfoFormVisible)
				{
					imageInfoController.InfoFormVisible = value != null;
				}
				buttonAddAnnotation.Enabled = value != null;
				StopLoadProgress();
				// Keywords for syntax highlighting are bound only when expert features are
				// available. Otherwise the keywords from the previous picture stay in place.
				if (TrialController.Instance.ExpertFeaturesAvailable)
				{
					IEnumerable<string> keywords = Keywords.Instance.GetKeywords(value);
					syntaxHighlightingTextBox1.BindKeywords(keywords);
				}
			}
		}

		public IShowPasswordDialog PasswordDialog { get; set; }

		public IShowDeleteDialog DeleteDialog { get; set; }

		public IViewLayer SelectedLayer
		{
			get { return selectedLayer; }
		}

		public IViewMetadata ViewMetadata
		{
			get { return viewMetadata; }
		}

		public IAnnotationCoordinateTransform Transform
		{
			get { return pictureBoxMain.Transform; }
		}

		public bool EnableGarnolioClick
		{
			get { return enableGarnolioClick; }
			// Disabling removes the hand cursor and the tooltip. Enabling again restores only the
			// hand cursor.
			set
			{
				enableGarnolioClick = value;
				if (value)
				{
					panelLogo.Cursor = Cursors.Hand;
				}
				else
				{
					panelLogo.Cursor = null;
					toolTip1.SetToolTip(panelLogo, null);
				}
			}
		}

		public System.Windows.Forms.Control ImageSurface
		{
			get { return pictureBoxMain.ImageSurface; }
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool displayStartup)
		{
			// Setting Picture to null disables the add button. The displayStartup branch below
			// then decides its final state.
			Picture = null;
			// Each layer display is cleared and disposed before the list is emptied, so no
			// disposed display stays in the paint list.
			foreach (LayerDisplay res in layers)
			{
				res.Clear();
				res.Dispose();
			}
			ClearRealCropButton();
			InfoForm.Clear();
			layers.Clear();

			selectedLayer = null;
			AnnotationList.Editable = false;
			ViewMetadata.Editable = false;

			Invalidate();
			viewMetadata.Clear();
			
			if (displayStartup)
			{
				buttonAddAnnotation.Enabled = false;
				startupView1.Visible = true;
			}
			else
			{
				buttonAddAnnotation.Enabled = true;
				startupView1.Visible = false;
			}
		}

		bool ShouldRespondToEvents()
		{
			// With Alt held, mouse events are left to the picture box alone; this control's
			// handlers ignore them.
			return Picture != null && !AltPressed();
		}

		private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
		{
			if (!ShouldRespondToEvents()) return;
			// A layer in any state other than Normal is set back to Selected before the new click
			// is processed.
			if (selectedLayer != null && selectedLayer.State != State.Normal)
			{
				selectedLayer.State = State.Selected;
			}
			// The bit test also accepts the left button when it is pressed together with other
			// buttons.
			if ((e.Button & MouseButtons.Left) > 0)
			{
				InputProcessor.Instance.ProcessMouseDown(e.Location);
			}
		}

		private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
		{
			if (!ShouldRespondToEvents()) return;
			InputProcessor.Instance.ProcessMouseMove(e.Location);
		}

		private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
		{
			if (!ShouldRespondToEvents()) return;

			if ((e.Button & MouseButtons.Left) > 0)
			{
				InputProcessor.Instance.ProcessMouseUp(e.Location);
			}
		}

		private bool AltPressed()
		{
			return (ModifierKeys & Keys.Alt) != 0;
		}

		private void smartPictureBox1_Paint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			PaintPictureBoxSurface(graphics);
		}

		private void PaintPictureBoxSurface(Graphics graphics)
		{
			// Layers are painted first and the overlay last, so buttons always appear above
			// annotations.
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			foreach (LayerDisplay ld in layers)
			{
				ld.Paint(graphics);
			}
			pictureOverlay.Draw(graphics);
		}

		private void labelLocked_Click(object sender, EventArgs e)
		{
			PasswordDialog.ShowPasswordDialog();
		}

		public void BeforeShow()
		{
			imageInfoController.BeforeShow();
		}

		public void BeforeHide()
		{
			imageInfoController.BeforeHide();
		}

		public void RecomputeBounds()
		{
			imageInfoController.RecomputeBounds();
		}

		public void SetControlsLockState(bool locked)
		{
			// Editing comes back only while a layer is selected; after Clear it stays off.
			bool editable = !locked && selectedLayer != null;
			annotationListAnnotations.Editable = editable;
			viewMetadata.Editable = editable;
		}

		#region Annotation list helpers

		private void panelLogo_Click(object sender, EventArgs e)
		{
			if(EnableGarnolioClick)
			{
				GarnolioPageWorkflow.OpenGarnolioMainPage();
			}
		}

		#endregion

		public IViewLayer NewLayerView(Layer layer, ILayerMeta display)
		{
			// The crop handlers are attached before registration, because registration can select
			// the layer at once.
			LayerDisplay res = new LayerDisplay(layer, this, display);
			res.CropDefined += new EventHandler<TEventArgs<Annotation>>(res_CropDefined);
			res.CropCleared += new EventHandler(res_CropCleared);
			return RegisterLayer(res);
		}

		private void res_CropCleared(object sender, EventArgs e)
		{
			ClearRealCropButton();
		}

		private void res_CropDefined(object sender, TEventArgs<Annotation> e)
		{
			// Requires exactly Ctrl. Ctrl+Shift makes ModifierKeys differ from Keys.Control, so
			// the button is cleared instead.
			if (InputProcessor.CropHint == CropHint.ShowRealCropButton || (ModifierKeys == Keys.Control))
			{
				ShowRealCropButton(e.Value);
			}
			else
			{
				ClearRealCropButton();
			}
		}

		private void ClearRealCropButton()
		{
			if (realCropButton != null)
			{
				// The handler is detached, the button hidden, disposed and removed from the
				// overlay, and the field set to null. A later ShowRealCropButton then starts
				// clean, and Enter no longer triggers a crop.
				realCropButton.Click -= new EventHandler(realCropButton_Click);
				realCropButton.Visible = false;
				realCropButton.Dispose();
				pictureOverlay.Remove(realCropButton);
				realCropButton = null;
				Invalidate();
			}
		}

		private void ShowRealCropButton(IRelativeRectangle crop)
		{
			if (realCropButton != null)
			{
				ClearRealCropButton();
			}
			Bitmap rcImage = Resources.RealCrop;
			// The bounds come from a lambda that maps the crop rectangle through Transform each
			// time, so the button follows zoom and pan.
			realCropButton = new ImageButtonBoundToAnnotation(rcImage, () => Transform.GetRectangle(crop),
																										 location => 150, Color.Black,
																										 new Size(rcImage.Width, rcImage.Height)
																										 , InputMode.NormalEdit);
			realCropButton.Click += new EventHandler(realCropButton_Click);

			pictureOverlay.Add(realCropButton);
			Invalidate();
		}

		private bool isDirty = false;
		/// <summary>
		/// Called by other parts of the program. Like the private overload it only marks the
		/// control dirty, and timerRepaint_Tick does the actual repaint.
		/// </summary>
		void IInvalidate.Invalidate()
		{
			isDirty = true;
		}

		/// <summary>
		/// Within this class this hides Control.Invalidate(), so the unqualified Invalidate() calls
		/// in this file only set the flag. Several calls within one timer interval lead to one
		/// repaint.
		/// </summary>
		private void Invalidate()
		{
			isDirty = true;
		}

		void realCropButton_Click(object sender, EventArgs e)
		{
			OnRealCrop();
		}

		private IViewLayer RegisterLayer(LayerDisplay res)
		{
			layers.Add(res);
			// Only the first registered layer is selected automatically. If it is locked,
			// SelectLayerById refuses it and the next registration tries again.
			if (selectedLayer == null)
			{
				SelectLayerById(res.LayerID);
			}
			return res;
		}

		public void UnregisterLayer(string layerId)
		{
			// The removed display is neither disposed here, nor is another layer selected in its
			// place.
			layers.RemoveAll(lv => lv.LayerID == layerId);
			if (selectedLayer != null && selectedLayer.LayerID == layerId)
			{
				selectedLayer = null;
			}
		}

		public void SelectLayerById(string layerId)
		{
			LayerDisplay lyr = layers.Find(lv => lv.LayerID == layerId);
			// Unknown or locked ids are ignored, and the current selection is kept.
			if (lyr != null && !lyr.IsLocked)
			{
				if (selectedLayer != null)
				{
					// Selecting the current layer again returns before Deselect, so it is not
					// deselected and reselected.
					if (selectedLayer.LayerID == layerId) return;
					selectedLayer.Deselect();
				}
				lyr.Select();
				selectedLayer = lyr;

				Invalidate();
			}
		}

		public void SetLayerState(string layerID, State state)
		{
			LayerDisplay ld = layers.Find(l=>l.LayerID == layerID);
			if(ld != null)
			{
				ld.State = state;
				Invalidate();
			}	
		}

		private void pasteImageFromClipboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InvokePasteFromClipboard();
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			// A fresh args object is used so the menu itself always opens. A cancel from the
			// handler only disables the paste item.
			CancelEventArgs ev = new CancelEventArgs();
			InvokeBeforePasteFromClipboard(ev);
			menuPasteFromClipboard.Enabled = !ev.Cancel;
		}

		private void buttonAddAnnotation_Click(object sender, EventArgs e)
		{
			OnCreateNewAnnotation();
		}

		void InputProcessor_ModeChanged(object sender, EventArgs e)
		{
			if (realCropButton == null)
			{
				Invalidate();
				return;
			}
			// The crop button is shown only in NormalEdit mode. ProcessEnterKey checks this same
			// visibility.
			realCropButton.Visible = (InputProcessor.InputMode == InputMode.NormalEdit);
			Invalidate();
		}

		private Cursor GetCursor(InputMode mode)
		{
			switch (mode)
			{
				case InputMode.FirstPointForAnnotation:
					return Cursors.Cross;
				case InputMode.ClickWait:
				case InputMode.YesNoWithUser:
				case InputMode.OkWithUser:
				case InputMode.Sleep:
					return Cursors.Default;
				case InputMode.NormalEdit:
					return Cursors.Cross;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
		}


		public void ShowLoadProgress()
		{
			Clear();
			pictureBoxMain.Picture = null;
			Invalidate();
			// Centres the spinner in the picture box. For example, a 400×300 box with a 50×50
			// circle gives (175, 125). The label is placed 4 px below the circle.
			Point p = new Point((pictureBoxMain.Width - loadingCircle1.Width)/2, (pictureBoxMain.Height - loadingCircle1.Height) / 2);
			loadingCircle1.Location = p;
			loadingCircle1.Active = true;
			loadingCircle1.Visible = true;
			labelLoading.Location = new Point((pictureBoxMain.Width - labelLoading.Width)/2, p.Y + loadingCircle1.Height + 4);
			
			labelLoading.Visible = true;
			startupView1.Visible = false;
			panelFail.Visible = false;
		}

		public void StopLoadProgress()
		{
			// From a worker thread the call is marshalled through the parent form. The return
			// prevents the body from also running on the wrong thread.
			if (this.InvokeRequired)
			{
				FormInvoke.SafeInvoke(this.ParentForm, new MethodInvoker(StopLoadProgress));
				return;
			}
			loadingCircle1.Visible = false;
			loadingCircle1.Active = false;
			labelLoading.Visible = false;
		}

		public void ShowLoadFailed(string location, Exception exception)
		{
			if (this.InvokeRequired)
			{
				FormInvoke.SafeInvoke(this.ParentForm, new Annotate.Core.Util.Action<string, Exception>(ShowLoadFailed), location, exception);
				return;
			}
			// Clearing the picture also stops load progress and disables adding annotations before
			// the failure panel is shown.
			Picture = null;
			// Only the file name of the location is shown. The full exception text goes to the
			// trace output.
			labelFailText.Text = string.Format(Resources.FailedToLoadPicture, Path.GetFileName(location));
			if (exception != null)
			{
				labelDetails.Text = exception.Message;
				System.Diagnostics.Trace.WriteLine(exception.ToString());
			}
			else
			{
				labelDetails.Text = "";
			}
			panelFail.Visible = true;
		}

		public void ShowLoadFailed(string location)
		{
			ShowLoadFailed(location, null);
		}

		public void ProcessEnterKey()
		{
			// Enter triggers a crop only while the crop button exists and is visible, which means
			// the input mode is NormalEdit.
			if (realCropButton != null && realCropButton.Visible)
			{
				OnRealCrop();
			}
		}

		public void HideAutocompletion()
		{
			syntaxHighlightingTextBox1.HideAutoComplete();
			AnnotationList.HideAutocompletion();
		}

		private void timerRepaint_Tick(object sender, EventArgs e)
		{
			if (isDirty)
			{
				pictureBoxMain.Invalidate();
				// The false argument calls the base overload, which repaints this control without
				// invalidating its child controls.
				this.Invalidate(false);
				isDirty = false;
			}
		}

		public void SetCustomLogo()
		{
			bool isDefault;
			panelLogo.BackgroundImage = Watermark.GetStamp(out isDefault);
			// Clicking the logo to open the main page is allowed only while the default stamp is
			// in use.
			EnableGarnolioClick = isDefault;
		}

		void Watermark_StampChanged(object sender, EventArgs e)
		{
			panelLogo.BackgroundImage = null;
			SetCustomLogo();
		}

		private void MainDisplay_SizeChanged(object sender, EventArgs e)
		{
			// Marks the control dirty so the next timer tick repaints it at the new size.
			Invalidate();
		}
	}
}
