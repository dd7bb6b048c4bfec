/*
 * Main window of the annotation application. It builds the controllers that load, batch, export,
 * import and tether pictures, wires them to the designer controls, and swaps the centre panels
 * through SetUIMode, with Annotate, Browse, Export, Preferences and Help as the modes. The
 * constructor creates the shared PictureFactory, Shader and Controller before the controllers that
 * take them. Load then hooks the browser events and restores the startup mode, and Shown logs the
 * user in, opens files queued by AddStartupPath, and starts the update, plugin and upgrade checks.
 * Keyboard shortcuts, the tray icon, drag and drop and toolbox commands all end in the same
 * private helpers, while the implemented view interfaces let other objects call back into the
 * form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Deployment.Application;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Instrumentation;
using Annotate.Core.View;
using Annotate.Extensions.Mantis;
using Annotate.Installer;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.Content;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controllers.Import;
using Annotate.WinForms.Controllers.ViewMode;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Controls.Search;
using Annotate.WinForms.Deployment;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Drop;
using Annotate.WinForms.Export.Modules;
using Annotate.WinForms.ImageLoading.FileFormats.PDF;
using Annotate.WinForms.OnlineAccess;
using Annotate.WinForms.Plugins;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Search;
using Annotate.WinForms.TetheredShooting;
using Annotate.WinForms.Uploader;
using wyDay.Controls;
using FileNameConflict = Annotate.WinForms.Content.FileNameConflict;
using Image = System.Drawing.Image;

namespace Annotate.WinForms
{
	using Annotate.Core.Util;
	/// <summary>
	/// The form is passed to Controller, UpdateChecker, SplashScreenController, Shader,
	/// WorkflowController and BatchController, so those reach it through the interfaces listed
	/// here.
	/// </summary>
	public class MainForm : Form, IView, IShowPasswordDialog, IShowDeleteDialog, Annotate.WinForms.Deployment.IUpdateView, IWorkflowView, IHost, ILoaderView
	{
		#region Actual Fields

		/// <summary>
		/// Passed to ShowBalloonTip as the tray balloon timeout in milliseconds when the window is
		/// minimized to the tray.
		/// </summary>
		private const int TRAYICON_TIMEOUT = 1122;

		/// <summary>
		/// SetUIMode compares this old value with the requested one before storing the new one on
		/// its last line. FormClosed saves it as the next startup mode, with Export replaced by
		/// Annotate.
		/// </summary>
		private UIMode uiMode = UIMode.Annotate;

		/// <summary>
		/// Created with the form so the constructor can hand it to ExportController and place it
		/// inside panelExport. It holds the display's annotation list only while Export is shown.
		/// </summary>
		private ExportDialog exportControl = new ExportDialog();
		private UpdateChecker updateChecker;
		private SplashScreenController splashController;
		/// <summary>
		/// Null until the first GoToViewMode, so every other use checks it first.
		/// </summary>
		private Annotate.WinForms.Controllers.ViewMode.ViewModeController viewModeController;
		private BatchController batchController;
		private TetheredController tetheredController;
		private Controller controller;
		private IHintProvider hintProvider;
		/// <summary>
		/// Filled by AddStartupPath before the form is shown. Shown opens each supported entry, and
		/// any entry at all suppresses the splash screen.
		/// </summary>
		private readonly List<string> startupFiles = new List<string>();
		private FileDrop fileDrop;
		private ActivationFileDrop activationFileDrop;
		/// <summary>
		/// Assigned only by the tray Exit item, to force CloseBehavior.Close past both the stored
		/// setting and the question in GetCloseBehavior. Nothing clears it again.
		/// </summary>
		private CloseBehavior? tempBehavior;
		private AnnotationClipboard clipboard;
		private PluginLoader pluginLoader;
		private Annotate.WinForms.Deployment.Updates.UpgradeController upgradeController;
		private Annotate.WinForms.Deployment.Updates.UpgradeView upgradeView;
		private Shader shader;
		private LayerListForm layerListForm;
		/// <summary>
		/// True between GoToViewMode and HideViewMode. While it is set, the mouse wheel does not
		/// zoom the display.
		/// </summary>
		private bool isInViewMode;
		/// <summary>
		/// Keeps the layer list window placed beside mainDisplay. A new one is built for every new
		/// LayerListForm, and the previous one is disposed first.
		/// </summary>
		private StickyForm layerListSticky;
		private PictureFactory pictureFactory;
		private WorkflowController workflow;
		private Screenshot screenshot;
		/// <summary>
		/// Made on entering Export. The next SetUIMode call that targets Annotate calls Rollback on
		/// it and clears it, so it is rolled back at most once.
		/// </summary>
		private InputModeBackup backup;
		private ExportController exportController;
		private ImportController importController;
		private bool saveEnabled;
		/// <summary>
		/// Set only while AnnotateScreenshotMinimized runs, so that MainForm_Resize hides the
		/// window without showing the tray balloon.
		/// </summary>
		private bool takingScreenshot;

		#endregion

		#region Stuff

		/// <summary>
		/// Order matters here. InitializeComponent creates every control used later, and settings
		/// are upgraded before ShowSplashScreen is read. pictureFactory must exist before the
		/// plugin loader, file drop, workflow and batch controller receive it, and controller,
		/// workflow and exportController must exist before BatchController takes them.
		/// </summary>
		public MainForm()
		{
			InitializeComponent();
			UpgradeSettings();
			// With the splash screen enabled, the designer's updater control is taken out of the
			// top panel and disposed.
			if (AnnotateSettings.Default.ShowSplashScreen)
			{
				panelTopAnnotation.Controls.Remove(automaticUpdater1);
				automaticUpdater1.Dispose();
			}

			TrialController.Instance.StartTrial();
			Annotate.WinForms.Deployment.wyUpdate.UpdateControlConfiguration.ConfigureUpdater(automaticUpdater1);
			MouseWheel += MainForm_MouseWheel;
			activationFileDrop = new ActivationFileDrop();
			activationFileDrop.ActivationSucceeded += HandleActivationSucceeded;
			AttachCommandEvents();
			AdjustTooltips();
			// The designer hooks MouseMove only on mainDisplay itself. This walk adds the same
			// handler to every descendant, so the Ctrl cursor also changes over child controls.
			RecurseMouseMoveEvent(mainDisplay);
			screenshot = new Screenshot();
			updateChecker = new UpdateChecker(this);
			splashController = new SplashScreenController(() => new SplashScreen(), this);
			shader = new Shader(this);
			controller = new Controller(this);
			controller.Clipboard = new WinClipboard();
			// The factory calls back into ShowSourceSelectionDialog whenever it needs the user to
			// choose a source.
			pictureFactory = new PictureFactory(ShowSourceSelectionDialog);
			pluginLoader = new PluginLoader(pictureFactory);
			pluginLoader.Add(Annotate.WinForms.Export.Modules.Mantis.MantisModule.InspectPicture);
			GsController.Instance.Init(pictureFactory, GsView.Create(shader, this));
			fileDrop = new FileDrop(pictureFactory);
			// FileDrop calls ResolveFileNameConflict, which asks the user modally, when a dropped
			// name clashes.
			fileDrop.FileNameConflict = ResolveFileNameConflict;
			workflow = new WorkflowController(controller, pictureFactory, this, shader);
			exportController = new ExportController(exportControl, preferencesControl1);
			exportController.PictureClosed += exportController_PictureClosed;
			batchController = new BatchController(pictureBrowserBatch, controller, pictureFactory, workflow, exportController, this);
			tetheredController = new TetheredController(batchController);

			AdjustMainDisplay();

			// The export view fills panelExport. That panel stays behind the others and disabled
			// until SetUIMode selects Export.
			exportControl.Dock = DockStyle.Fill;
			panelExport.SendToBack();
			panelExport.Enabled = false;
			panelImport.SendToBack();
			panelExport.Controls.Add(exportControl);
			hintProvider = new LabelHintProvider(labelHint);
			pictureBrowserBatch.SetControlCreator(ControlFactory.CreateThumbnail);
			viewModeControl1.ItemActivated += viewModeControl1_ItemActivated;
			ApplicationWorkflow.RegisterExportModules(workflow, preferencesControl1);
			// InputProcessor is static. Every input mode change reaches
			// InputProcessor_ModeChanged, which updates the buttons, hints and tools.
			InputProcessor.ModeChanged += InputProcessor_ModeChanged;
			clipboard = new AnnotationClipboard(controller);
			// Clipboard errors are shown in the clipboard tool strip, not in a dialog.
			clipboard.Error += (sender, e) => clipboardTools1.ShowError(e.Value);
		}

		/// <summary>
		/// The form answers the display's password and delete questions itself. It also handles the
		/// display's crop, paste and new-annotation requests and the buttons of its startup view.
		/// </summary>
		private void AdjustMainDisplay()
		{
			mainDisplay.PasswordDialog = this;
			mainDisplay.DeleteDialog = this;
			mainDisplay.DoRealCrop += mainDisplay_DoRealCrop;
			mainDisplay.BeforePasteFromClipboard += mainDisplay_BeforePasteFromClipboard;
			mainDisplay.PasteFromClipboard += mainDisplay_PasteFromClipboard;
			mainDisplay.CreateNewAnnotation += mainDisplay_CreateNewAnnotation;
			mainDisplay.StartupView.Browse += startupView1_Browse;
			mainDisplay.StartupView.AnnotateScreenshot += startupView1_AnnotateScreenshot;
			mainDisplay.StartupView.UploadImages += startupView1_UploadImages;
		}

		/// <summary>
		/// The designer already attaches toolBox1 to toolBox1_CommandInvoked. Attaching the other
		/// four strips here lets that one switch handle commands from every strip.
		/// </summary>
		private void AttachCommandEvents()
		{
			clipboardTools1.CommandInvoked += toolBox1_CommandInvoked;
			annotateViewSelectors1.CommandInvoked += toolBox1_CommandInvoked;
			browseViewSelectors1.CommandInvoked += toolBox1_CommandInvoked;
			zoomTools1.CommandInvoked += toolBox1_CommandInvoked;
		}

		/// <summary>
		/// Depth-first over all descendants. Controls added after the constructor runs are not
		/// hooked.
		/// </summary>
		private void RecurseMouseMoveEvent(Control display)
		{
			foreach (var ctrl in display.Controls)
			{
				var c = (Control)ctrl;
				c.MouseMove += MainDisplay_MouseMove;
				RecurseMouseMoveEvent(c);
			}
		}

		/// <summary>
		/// A positive delta zooms in, a negative one zooms out, and zero does nothing. In view mode
		/// the wheel is ignored.
		/// </summary>
		private void MainForm_MouseWheel(object sender, MouseEventArgs e)
		{
			if (isInViewMode)
				return;

			if (e.Delta > 0)
				mainDisplay.ZoomIn();
			if (e.Delta < 0)
				mainDisplay.ZoomOut();
		}

		private void viewModeControl1_ItemActivated(object sender, TEventArgs<string> e)
		{
			viewModeController.TransferControlToBatchMode(batchController);
		}

		/// <summary>
		/// Each menu button's tooltip text is copied onto its direct child controls, so the hint
		/// also appears over a label or image inside the button. Only one level deep is covered.
		/// </summary>
		private void AdjustTooltips()
		{
			MenuButton[] modes = new MenuButton[]{menuButtonAddAnnotation, menuButtonBrowse, menuButtonExport, menuButtonOptions, menuButtonHelp};
			foreach(var mode in modes)
			{
				var text = toolTipHint.GetToolTip(mode);
				foreach (Control c in mode.Controls)
				{
					toolTipHint.SetToolTip(c, text);
				}
			}
		}

		/// <summary>
		/// If the exported picture closes while Export is shown, the form falls back to Annotate.
		/// The content browser and its children are redrawn in either case.
		/// </summary>
		private void exportController_PictureClosed(object sender, EventArgs e)
		{
			if (uiMode == UIMode.Export)
			{
				SetUIMode(UIMode.Annotate);
			}

			contentBrowser1.Invalidate(true);
		}

		private void mainDisplay_CreateNewAnnotation(object sender, EventArgs e)
		{
			controller.AddBlankAnnotation();
		}

		/// <summary>
		/// Cancels the paste before it starts when the controller reports nothing it can load from
		/// the clipboard.
		/// </summary>
		private void mainDisplay_BeforePasteFromClipboard(object sender, CancelEventArgs e)
		{
			e.Cancel = !controller.CanLoadFromClipboard;
		}

		private void mainDisplay_PasteFromClipboard(object sender, EventArgs e)
		{
			PasteFromClipboard();
		}

		private void mainDisplay_DoRealCrop(object sender, EventArgs e)
		{
			PerformCrop();
		}

		#region Layerlist functions

		/// <summary>
		/// Builds a new layer list whenever the field is null or the form was disposed, so callers
		/// always get a live window. The old sticky helper is disposed first, so only one follows
		/// the display, and the three handlers are attached to each new form.
		/// </summary>
		private LayerListForm LayerList
		{
			get
			{
				if (layerListForm == null || layerListForm.IsDisposed)
				{
					layerListForm = new LayerListForm();
					if (layerListSticky != null)
					{
						layerListSticky.Dispose();
					}
					// The anchor is the point (parent.Width, 0), the parent's top-right corner,
					// converted to screen coordinates.
					layerListSticky = new StickyForm(layerListForm, parent => parent.PointToScreen(new System.Drawing.Point(parent.Width, 0)), mainDisplay, this);
					layerListForm.SelectedLayerChanged += layerListForm_SelectedLayerChanged;
					layerListForm.LayerVisibilityChanged += layerListForm_LayerVisibilityChanged;
					layerListForm.NewLayer += layerListForm_NewLayer;
				}

				return layerListForm;
			}
		}

		#region Event Handlers

		private void layerListForm_LayerVisibilityChanged(object sender, LayerVisibilityEventArgs args)
		{
			mainDisplay.SetLayerState(args.LayerId, args.State);
		}

		private void layerListForm_SelectedLayerChanged(object sender, TEventArgs<string> e)
		{
			string layerId = e.Value;
			mainDisplay.SelectLayerById(layerId);
		}

		/// <summary>
		/// A layer created from the list gets an empty name. OnNewLayer passes it on to NewLayer
		/// subscribers.
		/// </summary>
		private void layerListForm_NewLayer(object sender, EventArgs e)
		{
			OnNewLayer("");
		}

		#endregion

		#endregion

		private IViewLayer CreateLayerView(Layer layer, ILayerMeta display)
		{
			return mainDisplay.NewLayerView(layer, display);
		}

		/// <summary>
		/// Shows the conflict dialog modally through the shader. The user's OverwriteAction is read
		/// before the dialog is disposed.
		/// </summary>
		private Drop.OverwriteAction ResolveFileNameConflict(string filename, string hostname)
		{
			using (var dlg = new FileNameConflictDialog(filename, hostname))
			{
				shader.ShowDialog(dlg, this);
				return dlg.OverwriteAction;
			}
		}

		/// <summary>
		/// The event is copied to a local before the null check, so a subscriber removed between
		/// the check and the call cannot cause a null reference.
		/// </summary>
		private void OnNewLayer(string layerName)
		{
			var temp = NewLayer;
			if (temp != null)
			{
				temp(this, new TEventArgs<string>(layerName));
			}
		}

		/// <summary>
		/// Returns the chosen source on OK. Any other result, including cancel, returns null.
		/// </summary>
		private Source? ShowSourceSelectionDialog(string file, Uri uri)
		{
			using (var dlg = new SourceSelectionDialog(file, uri))
			{
				if (FadeInDialog(dlg, this) == DialogResult.OK)
				{
					return dlg.Source;
				}
			}

			return null;
		}

		/// <summary>
		/// Both drop helpers receive every drag enter on the form. The batch strip below does the
		/// same.
		/// </summary>
		private void MainForm_DragEnter(object sender, DragEventArgs e)
		{
			fileDrop.HandleDragEnter(e);
			activationFileDrop.HandleDragEnter(e);
		}

		private void pictureBrowserBatch_DragEnter(object sender, DragEventArgs e)
		{
			fileDrop.HandleDragEnter(e);
			activationFileDrop.HandleDragEnter(e);
		}

		/// <summary>
		/// The activation file handler is tried first. Only when it returns false are the dropped
		/// files loaded into the batch.
		/// </summary>
		private void MainForm_DragDrop(object sender, DragEventArgs e)
		{
			if (!activationFileDrop.HandleDragDrop(e, this, shader))
			{
				LoadInBatch(e);
			}
		}

		private void pictureBrowserBatch_DragDrop(object sender, DragEventArgs e)
		{
			if (!activationFileDrop.HandleDragDrop(e, this, shader))
			{
				LoadInBatch(e);
			}
		}

		private void ShowOpenDialogAndLoadFile()
		{
			using (var dlg = new OpenFileDialog())
			{
				// Every type the factory opens (PDF, PSD, RAW too) is offered first, then JPEG alone;
				// upper case too, as cameras name their files so and Mono's dialog matches case.
				var extensions = new List<string>(pictureFactory.SupportedExtensions);
				// ConvertAll builds a separate list before AddRange appends it, so the list is not
				// changed while it is being read. With .jpg and .tif it becomes .jpg, .tif, .JPG,
				// .TIF.
				extensions.AddRange(extensions.ConvertAll(x => x.ToUpperInvariant()));
				// Joining with ";*" after a leading "*" turns that list into
				// "*.jpg;*.tif;*.JPG;*.TIF".
				var patterns = "*" + string.Join(";*", extensions.ToArray());
				dlg.Filter = Resources.AllImages + "|" + patterns + "|" + Resources.JpegFilenameFilter;
				if (shader.ShowDialog(dlg, this) == DialogResult.OK)
				{
					var file = dlg.FileName;
					// The path is copied to a local, so the lambda the batch controller calls
					// later builds the picture from that string.
					batchController.AddFileAnnotate(() => pictureFactory.CreatePictureRepresentation(file), file);
				}
			}
		}

		/// <summary>
		/// uiMode still holds the old mode until the last line, and the Preferences and Export
		/// checks depend on that. Panels are layered with BringToFront and SendToBack. Example,
		/// Export to Annotate: the export controller is deactivated, the annotation list goes back
		/// to the display, the backup is rolled back, panelLayerView comes forward, and Save and
		/// Export are enabled only when a picture is shown.
		/// </summary>
		private void SetUIMode(UIMode value)
		{
			mainDisplay.HideAutocompletion();
			// View mode overlays the panels, so it is closed before any mode change.
			HideViewMode();
			
			// Leaving Preferences saves them with false. The close path in FormClosing passes true
			// instead.
			if (uiMode == UIMode.Preferences && value != UIMode.Preferences)
			{
				preferencesControl1.Save(false, pictureFactory);
				panelHint.Visible = AnnotateSettings.Default.ShowHints;
			}

			if (value == UIMode.Annotate && backup != null)
			{
				backup.Rollback();
				backup = null;
			}

			if (value != UIMode.Export)
			{
				exportController.Active = false;
				// The annotation list goes back from the export control to the display whenever
				// Export is not the target mode, and the export view lets go of it.
				mainDisplay.AnnotationList = exportControl.AnnotationList;
				exportControl.ReleaseAnnotationList();

				panelExport.SendToBack();
				panelExport.Enabled = false;
			} else
			{
				panelExport.BringToFront();
				panelExport.Enabled = true;
			}

			// The import panel is always pushed back. GotoImportMode brings it forward again after
			// this call.
			panelImport.SendToBack();

			if (value == UIMode.Annotate)
			{
				mainDisplay.BeforeShow();
				panelLayerView.BringToFront();
				panelLayerView.Visible = true;
				panelBrowser.Visible = false;
				// In Annotate the layer list appears only when the layers capability is available.
				this.LayerList.Visible = ApplicationCapabilities.LayersEnabled.Available;
				SaveEnabled = mainDisplay.Picture != null;
				menuButtonExport.IsEnabled = mainDisplay.Picture != null;
				hintProvider.ProvideHint(InputProcessor.InputMode);
			} else {
				// Every mode other than Annotate tells the display it is being hidden.
				mainDisplay.BeforeHide();
			}

			if (value == UIMode.Browse)
			{
				panelBrowser.BringToFront();
				panelBrowser.Visible = true;
				panelLayerView.Visible = false;
				contentBrowser1.InitializeFolderBrowser();

				this.LayerList.Visible = false;
				SaveEnabled = false;
			}

			if (value == UIMode.Export)
			{
				panelExport.BringToFront();
				panelBrowser.Visible = false;
				panelLayerView.Visible = false;

				this.LayerList.Visible = false;
				SaveEnabled = false;
			}

			if (value == UIMode.Preferences)
			{
				panelPreferences.BringToFront();
				panelPreferences.Visible = true;
			}

			if (value == UIMode.Help)
			{
				panelHelp.BringToFront();
				panelHelp.Visible = true;
				helpPanel1.Start();
			}

			// The hint label and all tool strips follow the new mode before it is stored.
			hintProvider.ProvideHint(value);
			toolBox1.SetUIMode(value);
			clipboardTools1.SetUIMode(value);
			annotateViewSelectors1.SetUIMode(value);
			browseViewSelectors1.SetUIMode(value, contentBrowser1.View);
			zoomTools1.SetUIMode(value);
			uiMode = value;
		}

		/// <summary>
		/// Does nothing if input is already in Lock mode. Input is locked only when the setting
		/// honors annotation locks. Otherwise only the lock button shows the locked state, and it
		/// stays clickable just for the user who holds the lock.
		/// </summary>
		public void LockUIUpdate(bool lockedByCurrentUser)
		{
			if (InputProcessor.InputMode == InputMode.Lock)
				return;

			if (AnnotateSettings.Default.HonorAnnotationLocks)
			{
				InputProcessor.InputMode = InputMode.Lock;
				labelLocked.Visible = true;
			}

			imgMetadataLock.State = State.Selected;
			imgMetadataLock.Enabled = lockedByCurrentUser;
		}

		/// <summary>
		/// The lock button shows selected only if this user still holds a lock. The input processor
		/// is reset from Lock.
		/// </summary>
		public void UnlockUIUpdate(bool hasLock)
		{
			labelLocked.Visible = false;
			imgMetadataLock.State = hasLock ? State.Selected : State.Unselected;
			imgMetadataLock.Enabled = true;
			InputProcessor.ResetInputMode();
		}

		public event EventHandler<TEventArgs<string>> NewLayer;

		/// <summary>
		/// The layer is removed from the list window first and then unregistered from the display.
		/// </summary>
		public void DeleteLayer(string layerID)
		{
			LayerList.Remove(layerID);
			mainDisplay.UnregisterLayer(layerID);
		}

		/// <summary>
		/// True only when the user confirms the dialog with OK.
		/// </summary>
		public bool IndicateUnsupportedMetadataVersion()
		{
			using (var dlg = new UnsupportedVersionDialog())
			{
				var result = FadeInDialog(dlg, this);
				if (result == DialogResult.OK)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Switches to Annotate first, so the progress shows on the visible layer view.
		/// </summary>
		public void ShowLoadProgress()
		{
			labelLocked.Visible = false;
			SetUIMode(UIMode.Annotate);
			mainDisplay.ShowLoadProgress();
		}

		/// <summary>
		/// Hands the controller the factory's cropped-picture builder and LoadAndOpenInBatch as
		/// callbacks, so any picture handed to the latter opens in the batch.
		/// </summary>
		private void PerformCrop()
		{ 
			controller.PerformCrop(pictureFactory.CreatePictureRepresentationCropped, LoadAndOpenInBatch);
		}

		/// <summary>
		/// Example: a picture at C:\pics\b.jpg gives the title "&lt;ApplicationTitle&gt; - b.jpg".
		/// The location is added to the recent files list, and input is put in Annotate mode.
		/// </summary>
		public void DisplayPicture(Picture picture, PictureInfo info)
		{
			SetUIMode(UIMode.Annotate);
			imgMetadataLock.Enabled = true;
			this.Text = string.Format("{0} - {1}", Resources.ApplicationTitle, Path.GetFileName(picture.Location));
			EnableControls();
			UpdateView(picture, info);
			RecentlyOpenFiles.Load().Add(picture.Location);
			InputProcessor.ChangeMode(InputMode.Annotate);
			menuButtonExport.IsEnabled = true;
		}

		private void EnableControls()
		{
			menuButtonAddAnnotation.Enabled = true;
			// The annotations are saved as XMP, which needs no EXIF writing: a loaded picture is enough.
			SaveEnabled = true;
			menuButtonExport.IsEnabled = true;
			menuButtonAddAnnotation.IsEnabled = true;
		}

		/// <summary>
		/// Setting this also enables or disables the clipboard tools. The field keeps the last
		/// value set.
		/// </summary>
		private bool SaveEnabled
		{
			get
			{
				return saveEnabled;
			}
			set
			{
				saveEnabled = value;
				clipboardTools1.Enabled = value;
			}
		}

		/// <summary>
		/// The picture is assigned before its info, and bounds are recomputed last, after both are
		/// in place.
		/// </summary>
		private void UpdateView(Picture picture, PictureInfo pictureInfo)
		{
			mainDisplay.Picture = picture;
			mainDisplay.SetPictureInfo(pictureInfo, true);
			mainDisplay.RecomputeBounds();
		}

		public void Clear()
		{ 
			Clear(true);
		}

		/// <summary>
		/// Clears the display, empties the layer list and resets the title to the bare application
		/// name.
		/// </summary>
		public void Clear(bool showLoadView)
		{
			mainDisplay.Clear(showLoadView);
			this.LayerList.Clear();
			this.Text = Resources.ApplicationTitle;
		}

		public void ShowLoadFailed(string location, Exception exception)
		{
			mainDisplay.ShowLoadFailed(location, exception);
		}

		public void ShowLoadFailed(string location)
		{
			mainDisplay.ShowLoadFailed(location);
		}

		/// <summary>
		/// A password stored for the layer's ID in the current identity is used directly. Only when
		/// none is stored is the user asked. A cancelled dialog gives an empty string, never null.
		/// </summary>
		public string AskForPassword(Layer layer)
		{
			var password = UserIdentity.Current.GetPassword(layer.ID);
			if(password == null)
			{
				password = ShowPasswordDialog();
			}

			return password ?? string.Empty;
		}

		/// <summary>
		/// Same as AddLayer, but also selects the new layer in the display.
		/// </summary>
		public IViewLayer CreateLayer(Layer layer)
		{
			IViewLayer viewLayer = AddLayer(layer);
			mainDisplay.SelectLayerById(viewLayer.LayerID);
			return viewLayer;
		}

		/// <summary>
		/// When layers are enabled, the list is hidden and then shown again with this form as
		/// owner. The layer is always added to the list, which returns the meta that the display's
		/// layer view is built from.
		/// </summary>
		public IViewLayer AddLayer(Layer layer)
		{
			if (ApplicationCapabilities.LayersEnabled.Available)
			{
				this.LayerList.Visible = false;
				this.LayerList.Show(this);
			}

			var display = LayerList.Add(layer);
			display.ShowInfo(layer.GetInfo());
   
			IViewLayer viewLayer = CreateLayerView(layer, display);
			return viewLayer;
		}
        
		#region EventHandlers

		/// <summary>
		/// The batch controller opens its selected file only when coming from another mode. The
		/// input mode becomes Annotate in every case.
		/// </summary>
		public void GoToAnnotateMode()
		{
			var change = uiMode != UIMode.Annotate;
			SetUIMode(UIMode.Annotate);

			if (change)
			{
				batchController.AnnotateSelectedFile();
			}

			InputProcessor.InputMode = InputMode.Annotate;
		}

		/// <summary>
		/// Same path as GoToAnnotateMode, but it ends in Crop input mode. The caller sets the crop
		/// hint first.
		/// </summary>
		private void GoToCropMode()
		{
			var change = uiMode != UIMode.Annotate;
			SetUIMode(UIMode.Annotate);

			if (change)
			{
				batchController.AnnotateSelectedFile();
			}

			InputProcessor.InputMode = InputMode.Crop;
		}

		/// <summary>
		/// Needs a selected layer. The annotation list is handed to the export control before
		/// SetUIMode, which leaves it there because the target is Export. The controller is
		/// activated only afterwards. Without a layer the menu buttons are set back to Annotate
		/// pressed.
		/// </summary>
		public void GoToExportMode()
		{
			if (mainDisplay.SelectedLayer != null)
			{
				backup = new InputModeBackup();

				exportControl.AnnotationList = mainDisplay.AnnotationList;
				exportController.LoadPicture(controller.LoadedPicture);
				SetUIMode(UIMode.Export);
				exportController.Active = true;
			} else
			{
				menuButtonExport.IsPressed = false;
				menuButtonAddAnnotation.IsPressed = true;
			}
		}

		private void GoToBrowseMode()
		{
			SetUIMode(UIMode.Browse);
			contentBrowser1.SelectRecentFolder();
		}

		private void menuButtonAddAnnotation_Click(object sender, EventArgs e)
		{
			GoToAnnotateMode();
		}

		private void menuButtonExport_Click(object sender, EventArgs e)
		{
			GoToExportMode();
		}

		private void menuButtonBrowse_Click(object sender, EventArgs e)
		{
			GoToBrowseMode();
		}

		/// <summary>
		/// The lock button's state drives locking the metadata: selected locks it, anything else
		/// unlocks it.
		/// </summary>
		private void imgMetadataLock_StateChanged(object sender, TEventArgs<State> e)
		{
			if (e.Value == State.Selected)
			{
				controller.LockMetadata();
			} else
			{
				controller.UnlockMetadata();
			}
		}

		/// <summary>
		/// A click opens the hit file and annotation for annotating. A selection only adds it to
		/// the batch.
		/// </summary>
		private void contentBrowser1_ItemClicked(object sender, HitInfo e)
		{
			batchController.AddFileAnnotate(e.FileName, e.AnnotationId);
		}

		private void contentBrowser1_ItemSelected(object sender, HitInfo e)
		{
			batchController.AddFile(e.FileName, e.AnnotationId);
		}

		/// <summary>
		/// A null picture, for example from a failed crop or screenshot, adds nothing.
		/// </summary>
		private void LoadAndOpenInBatch(Picture picture)
		{
			if(picture != null)
				batchController.AddFileAnnotate(() => picture, picture.Location);
		}

		private void LoadInBatch(DragEventArgs e)
		{
			AddDroppedFiles(e);
		}

		/// <summary>
		/// The list constructor reads every drop first, so a RawCodecNotFoundException shows the
		/// codec dialog before any file is added. Every file except the last is only added to the
		/// batch, and the last one is also opened. Example: with three files, the first two go to
		/// AddFile and the third to AddFileAnnotate. An empty drop adds nothing.
		/// </summary>
		private void AddDroppedFiles(DragEventArgs e)
		{
			List<DroppedPicture> files;
			try
			{
				files = new List<DroppedPicture>(fileDrop.HandleDrop(e));
			} catch(RawCodecNotFoundException ex)
			{
				ShowCodecNotFoundDialog(ex.Extension);
				return;
			}

			for (int i = 0; i < files.Count; i++)
			{
				var file = files[i];
				if (i + 1 == files.Count)
				{
					batchController.AddFileAnnotate(file.CreatePicture, file.Location);
				} else
				{
					batchController.AddFile(file.CreatePicture, file.Location);
				}
			}
		}

		private void ShowCodecNotFoundDialog(string extension)
		{
			using (var dlg = new CodecNotFoundDialog())
			{
				dlg.Extension = extension;
				FadeInDialog(dlg, this);
			}
		}

		#endregion
		#endregion

		#region App Settings

		/// <summary>
		/// Runs after the constructor and before Shown. Here the browser events are hooked, the
		/// indexer starts, the startup mode is restored, and the window is sized.
		/// </summary>
		private void MainForm_Load(object sender, EventArgs e)
		{
			if (RunMinimized)
			{
				WindowState = FormWindowState.Minimized;
			}

			ApplicationWorkflow.CheckForShortcut();
			ApplicationWorkflow.CountFirstRun();

			if (!ApplicationCapabilities.ManipulateExifHeader.Available)
			{
				SaveEnabled = false;
			}
			this.Text = Resources.ApplicationTitle;

			// Mono docks the children only after Load, and the layer list is placed beside them.
			PerformLayout();
			imgMetadataLock.Visible = ApplicationCapabilities.LocksEnabled.Available;
			this.LayerList.Visible = ApplicationCapabilities.LayersEnabled.Available;

			menuButtonAddAnnotation.IsPressed = true;

			imgMetadataLock.StateChanged += imgMetadataLock_StateChanged;
			contentBrowser1.InitShader(shader, this, pictureFactory);
			contentBrowser1.ItemClicked += contentBrowser1_ItemClicked;
			contentBrowser1.ItemSelected += contentBrowser1_ItemSelected;
			contentBrowser1.IsInBatchRequest += contentBrowser1_IsInBatchRequest;
			contentBrowser1.ShowOpenFileDialog += contentBrowser1_ShowOpenFileDialog;
			contentBrowser1.ShowUploader += contentBrowser1_ShowUploader;
			contentBrowser1.OpenItems += contentBrowser1_OpenItems;
            preferencesControl1.ActivationSucceeded += HandleActivationSucceeded;
			
			StartIndexer();
			
			var startupMode = AnnotateSettings.Default.StartupMode;
			// Help, Preferences and Export are never restored at startup and fall back to
			// Annotate.
			if (startupMode == UIMode.Help || startupMode == UIMode.Preferences || startupMode == UIMode.Export)
				startupMode = UIMode.Annotate;

			SetUIMode(startupMode);
			switch (startupMode)
			{
				case UIMode.Browse:
					menuButtonBrowse.IsPressed = true;
					break;
				case UIMode.Annotate:
					menuButtonAddAnnotation.IsPressed = true;
					break;
				case UIMode.Export:
					menuButtonExport.IsPressed = true;
					break;
				case UIMode.Help:
					menuButtonHelp.IsPressed = true;
					break;
				case UIMode.Preferences:
					menuButtonAddAnnotation.IsPressed = true;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			// Export stays disabled until DisplayPicture shows a picture.
			menuButtonExport.IsEnabled = false;

			if (!AnnotateSettings.Default.ShowHints)
			{
				panelHint.Visible = false;
			}

			exportControl.Init(() => new IconListExportSelection(iconList1));
			Localize();

			mainDisplay.SetCustomLogo();

			// An empty size means none was stored. A stored size is applied and the window
			// centred; otherwise the window adapts to a small monitor.
			if (AnnotateSettings.Default.WindowSize != Size.Empty)
			{
				Size = AnnotateSettings.Default.WindowSize;
				Monitor.Center(this);
			}
			else
			{
				Monitor.AdaptToSmallMonitor(this);
			}

			ImagePreprocessor.Init();
		}

		/// <summary>
		/// Runs when UpgradeRequired is true. It upgrades the settings, clears the flag, turns the
		/// splash screen on in both stores, saves both and converts the old settings into
		/// AnnotateSettings. The constructor calls it before reading ShowSplashScreen.
		/// </summary>
		private void UpgradeSettings()
		{
			if (Settings.Default.UpgradeRequired)
			{
				Settings.Default.Upgrade();
				Settings.Default.UpgradeRequired = false;
                Settings.Default.ShowSplashScreen = true;
                AnnotateSettings.Default.ShowSplashScreen = true;
				Settings.Default.Save();
                AnnotateSettings.Default.Save();
				AnnotateSettings.Default.Convert(Settings.Default);
			}
		}

		/// <summary>
		/// After activation the indexer starts, unless an earlier StartIndexer already initialized
		/// it.
		/// </summary>
		private void HandleActivationSucceeded(object sender, EventArgs e)
		{
            if (!FileIndexer.Instance.Initialized)
            {
                StartIndexer();
            }
		}

        /// <summary>
        /// The indexer is initialized only when expert features are available, and it runs only if
        /// indexing is enabled in settings. Without expert features it is disabled.
        /// </summary>
        private void StartIndexer()
		{
		    if (TrialController.Instance.ExpertFeaturesAvailable)
		    {
		        FileIndexer.Instance.Init(pictureFactory, FieldParser.Create());
		        if (AnnotateSettings.Default.EnableIndexing)
		        {
		            FileIndexer.Instance.Run();
		        }
		    }
		    else
		    {
		        FileIndexer.Instance.Enabled = false;
		    }
		}

		private void Localize()
		{
			menuButtonAddAnnotation.Label = Resources.AnnotateMode;
			menuButtonBrowse.Label = Resources.BrowseMode;
			menuButtonExport.Label = Resources.ExportMode;
			menuButtonHelp.Label = Resources.HelpMode;
			menuButtonOptions.Label = Resources.PreferencesMode;
		}

		/// <summary>
		/// The user is logged in before preferences load. The trial is initialized before the
		/// splash and the expiry check. Startup files and the activation file are handled next,
		/// then plugins, the asynchronous update check, removal of the installer temp directory and
		/// the upgrade checks.
		/// </summary>
		private void MainForm_Shown(object sender, EventArgs e)
		{
			LoginUser();
			// Filled after the first start's question, so the page shows the stored identity.
			preferencesControl1.LoadSettings();
            TrialController.Instance.Init(new ActivationNotification(shader, this));
		    if (CanDisplaySplashScreen())
			{
				bool inFront = splashController.ShowSplashScreenIfAllowed(shader);
				
				// The updater control becomes visible only when the splash did not stay in front
				// and the upgrade period is valid.
				if (!inFront && TrialController.Instance.IsUpgradePeriodValid)
				{
					automaticUpdater1.Visible = true;
				}

				TrialController.Instance.CheckIfTrialExpired();
			}

			// Startup paths that the factory does not support are skipped without a message.
			foreach (string file in startupFiles)
			{
				if (pictureFactory.IsSupportedFileType(new FileInfo(file)))
				{
					batchController.AddFileAnnotate(file);
				}
			}

			if (ActivationFile != null)
			{
				activationFileDrop.PerformActivation(ActivationFile, this, shader);
			}

			InputProcessor.EnableSingleClickAnnotations = AnnotateSettings.Default.EnableSingleClickAnnotations;
			InstallExternalPlugins();
			upgradeView = new Annotate.WinForms.Deployment.Updates.UpgradeView(this, shader);
			upgradeController = new Annotate.WinForms.Deployment.Updates.UpgradeController(upgradeView);
			upgradeController.CheckForUpdateAsync();
			ApplicationWorkflow.TryRemoveInstallationTempDir();
			var upgrader = new DeploymentUtilities.Upgrader(new InstallerForm(), shader, this);
			upgrader.CheckUpgrade();
			upgrader.RemoveClickOnceVersionIfPresent(AskIfUninstallPreviousVersions);
			CheckDotNet2SP();
		}
		
		/// <summary>
		/// Waits one millisecond on an already signalled event. Any exception from that wait is
		/// reported through the upgrade view as the framework service pack missing.
		/// </summary>
		private void CheckDotNet2SP()
		{
			using (var autoResetEvent = new AutoResetEvent(true))
			{
				try
				{
					autoResetEvent.WaitOne(1);
				} catch (Exception)
				{
					upgradeView.IndicateDotNetFrameworkSP2Missing();
				}
			}
		}

		/// <summary>
		/// The splash screen is allowed only when starting visible, with no startup files and no
		/// activation file.
		/// </summary>
		private bool CanDisplaySplashScreen()
		{
			return !RunMinimized && startupFiles.Count == 0 && ActivationFile == null;
		}

		/// <summary>
		/// When called off the UI thread, it re-runs itself on the UI thread through SafeInvoke and
		/// returns that answer, which is false if the form is gone.
		/// </summary>
		private bool AskIfUninstallPreviousVersions()
		{
			if (InvokeRequired) return this.SafeInvoke<bool>(new Func<bool>(AskIfUninstallPreviousVersions));
			return Question.Show(Resources.Question_RemoveOldVersion, shader, this);
		}

		/// <summary>
		/// Invokes the delegate on the UI thread and casts its result. Returns default(T) when the
		/// form is disposing or disposed, or when Invoke throws.
		/// </summary>
		private T SafeInvoke<T>(Delegate action, params object[] args)
		{
			try
			{
				if (!Disposing && !IsDisposed)
					return (T)Invoke(action, args);
			}
			catch(Exception) { }
			return default(T);
		}

		private void InstallExternalPlugins()
		{
			var p = new ExternalPlugins();
			p.Load();
			p.InstallAll(this);
		}

		private void contentBrowser1_OpenItems(object sender, TEventArgs<string[]> e)
		{
			batchController.AddFiles(e.Value);
		}

		private void contentBrowser1_ShowUploader(object sender, TEventArgs<string[]> e)
		{
			ShowUploaderDialog(e.Value);
		}

		private void contentBrowser1_ShowOpenFileDialog(object sender, EventArgs e)
		{
			ShowOpenDialogAndLoadFile();
		}

		/// <summary>
		/// The sender must be an IImagePreview. The answer is written back into the event args for
		/// the browser to read.
		/// </summary>
		private void contentBrowser1_IsInBatchRequest(object sender, TEventArgs<bool> e)
		{
			var ip = (IImagePreview)sender;
			e.Value = batchController.ContainsFile(ip.LoadedImagePath);
		}

		/// <summary>
		/// Missing or empty credentials are asked for unless the form starts minimized.
		/// UserIdentity.Login runs in every case, with whatever the settings then hold.
		/// </summary>
		private void LoginUser()
		{
			if (AnnotateSettings.Default.Credentials == null ||
				AnnotateSettings.Default.Credentials.IsEmpty)
			{
				if (!RunMinimized)
				{
					AskForCredentialsAndStoreInSettings();
				}
			}

			UserIdentity.Login(AnnotateSettings.Default.Credentials);
		}

		/// <summary>
		/// OK stores and saves the entered credentials. Cancel puts a new Credentials object in
		/// memory without saving it.
		/// </summary>
		private void AskForCredentialsAndStoreInSettings()
		{
			using (var dlg = new CredentialsDialogCE())
			{
				if (shader.ShowDialog(dlg, this) == DialogResult.OK)
				{
					AnnotateSettings.Default.Credentials = dlg.Credentials;
					AnnotateSettings.Default.Save();
				} else
				{
					AnnotateSettings.Default.Credentials = new Credentials();
				}
			}
		}

		/// <summary>
		/// Annotate shows pressed in Annotate and Crop modes. Export is enabled in Crop, Annotate
		/// and SelectedAnnotaion modes, and only with a selected layer. Any mode other than
		/// Annotate hides autocompletion.
		/// </summary>
		private void InputProcessor_ModeChanged(object sender, EventArgs e)
		{
			var mode = InputProcessor.InputMode;
			menuButtonAddAnnotation.IsPressed = mode == InputMode.Annotate || mode == InputMode.Crop;
			menuButtonExport.IsEnabled = (mode == InputMode.Crop || mode == InputMode.Annotate || mode == InputMode.SelectedAnnotaion) && mainDisplay.SelectedLayer != null;
			hintProvider.ProvideHint(mode);

			if (mode != InputMode.Annotate)
			{
				mainDisplay.HideAutocompletion();
			}

			toolBox1.SetInputMode(mode);
			SetControlsLockState();
		}

		/// <summary>
		/// In Lock mode, Save stays enabled for the holder of the lock or when locks are not
		/// honored. Outside Lock mode it follows whether a picture is loaded.
		/// </summary>
		private void SetControlsLockState()
		{
			bool lockMode = InputProcessor.InputMode == InputMode.Lock;
			menuButtonAddAnnotation.IsEnabled = !lockMode;
			mainDisplay.SetControlsLockState(lockMode);
			LayerList.Editable = !lockMode;
			if(lockMode)
			{
				SaveEnabled = controller.IsMetadataLockedByCurrentUser() || !AnnotateSettings.Default.HonorAnnotationLocks;
			} else
			{
				SaveEnabled = controller.IsPictureLoaded();
			}
			labelLocked.Visible = lockMode;
		}

		/// <summary>
		/// Moving or resizing the form changes screen positions, so both displays recompute their
		/// bounds.
		/// </summary>
		private void MainForm_LocationChanged(object sender, EventArgs e)
		{
			mainDisplay.RecomputeBounds();
			viewModeControl1.RecomputeBounds();
		}

		private void MainForm_SizeChanged(object sender, EventArgs e)
		{
			mainDisplay.RecomputeBounds();
			viewModeControl1.RecomputeBounds();
		}

		/// <summary>
		/// Only closes by the user are handled; other close reasons pass through without asking.
		/// Unknown cancels. Minimize cancels and minimizes, and MainForm_Resize then sends the
		/// window to the tray. For Close, the result of CloseAllFiles becomes e.Cancel. If anything
		/// throws, the error report is shown and the form still closes.
		/// </summary>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (e.CloseReason != CloseReason.UserClosing)
				return;

			var closeBehavior = GetCloseBehavior();
			bool batchCancelled;
			switch (closeBehavior)
			{
				case CloseBehavior.Unknown:
					e.Cancel = true;
					break;
				case CloseBehavior.Minimize:
					e.Cancel = true;
					WindowState = FormWindowState.Minimized;
					break;
				case CloseBehavior.Close:
					try
					{
						e.Cancel = true;
						batchCancelled = batchController.CloseAllFiles();
						e.Cancel = batchCancelled;
						if (!batchCancelled)
						{
							if (uiMode == UIMode.Preferences)
							{
								preferencesControl1.Save(true, pictureFactory);
							}
							// Only a normal window's size is stored, so maximized or minimized
							// bounds are never saved.
							if (WindowState == FormWindowState.Normal)
							{
								AnnotateSettings.Default.WindowSize = Size;
							}
							AnnotateSettings.Default.Save();
						}
					} catch (Exception ex)
					{
						e.Cancel = false;
						ApplicationWorkflow.ShowErrorReportingDialog(ex);
					}
					break;
			}
		}

		/// <summary>
		/// tempBehavior wins. Next comes a stored behavior other than Unknown. Only otherwise does
		/// the workflow ask the user.
		/// </summary>
		private CloseBehavior GetCloseBehavior()
		{
			if (tempBehavior != null)
				return tempBehavior.Value;

			var value = (CloseBehavior != CloseBehavior.Unknown) ? CloseBehavior : workflow.AskForCloseBehavior(shader, this);
			return value;
		}

		private CloseBehavior CloseBehavior { get { return AnnotateSettings.Default.CloseBehavior; } }

		public bool RunMinimized { get; set; }

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Every key release is forwarded to the input processor, with its key code cast to
			// char, after base handling.
			InputProcessor.Instance.ProcessKeyDown((char)e.KeyCode);
		}

		/// <summary>
		/// KeyPreview is on, so these run before the focused control sees the key. The checks are
		/// independent ifs, so a combination that meets several conditions runs each matching
		/// action in order. Only Alt+V returns early, skipping the view mode controller.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.KeyCode == Keys.T)
			{
				EnableTetheredMode();
			}

			if (e.Control && e.Alt && e.KeyCode == Keys.J)
			{
				// Shows the ClickOnce installs found, with uninstall string, display name and
				// public key token.
				var apps = DeploymentUtilities.DeploymentUtils.GetClickOnceApps();
				var list = "";
                foreach (var a in apps)
                {
					list += "Uninstallstring: " + a.UnInstallString + "\r\n" +
							"DN: " + a.DisplayName + "\r\n" +
							"PCT: " + a.PublicKeyToken ;
					MessageBox.Show(list);
                }
                MessageBox.Show(list);
			}

			if (e.Control && e.KeyCode == Keys.Add)
			{
				mainDisplay.ZoomIn();
			}
			if (e.Control && e.KeyCode == Keys.Subtract)
			{
				mainDisplay.ZoomOut();
			}
			if (e.Control && e.KeyCode == Keys.Multiply)
			{
				mainDisplay.ZoomFit();
			}
			
			#region Send Trial Info

			// Shows the trial debug text and sends it only on Yes. The completion callback reports
			// success or the error.
			if (e.Control && e.Shift && e.Alt && e.KeyCode == Keys.D)
			{
				var flog = TrialController.Instance.GetDebugInfo();
				var result = MessageBox.Show(flog, "Send this debug info?", MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes)
				{
					ApplicationWorkflow.SendErrorDetailsAsync(flog, (o, args) =>
																		{
																			if (args.Error == null)
																				MessageBox.Show("Debug data sent.");
																			else
																				MessageBox.Show("Could not send debug data: " + args.Error);
																		});
				}
			}

			#endregion

			#region Search

			// Every Ctrl+Space opens a new search pad owned by this form.
			if (e.Control && e.KeyCode == Keys.Space)
			{
				new SearchPadForm
				{
					PictureFactory = pictureFactory,
					BatchController = batchController
				}.Show(this);
			}

			#endregion

			if(e.KeyCode == Keys.Return)
			{
				mainDisplay.ProcessEnterKey();
			}

			if(e.KeyCode == Keys.F1)
			{
				ApplicationWorkflow.ShowHelp(this);
			}

			if(e.Control && e.KeyCode == Keys.Z)
			{
				controller.Undo();
			}

			if(e.Control && e.KeyCode == Keys.I)
			{
				GotoImportMode();
			}

			if(e.Control && e.KeyCode == Keys.R)
			{
				PerformCrop();
			}

			// Ctrl+V pastes a picture. Alt+V alone, with no Ctrl or Shift, toggles view mode
			// instead.
			if(e.Control && !e.Alt && e.KeyCode == Keys.V)
			{
				PasteFromClipboard();
			}

			if (!e.Control && !e.Shift && e.Alt && e.KeyCode == Keys.V)
			{
				ToggleViewMode();
				return;
			}

			if(e.Control && e.KeyCode == Keys.S)
			{
				batchController.Save(controller.LoadedFilePath);
			}

			// Shift includes the files open in the batch. Otherwise the uploader gets its recent
			// files.
			if(e.Control && e.KeyCode == Keys.U)
			{
				var withOpenedFiles = e.Shift;
				ShowUploaderDialog(withOpenedFiles);
			}

			if(e.Control && e.KeyCode == Keys.E)
			{
				GoToExportMode();
			}

			if(e.Control && e.KeyCode == Keys.O)
			{
				ShowOpenDialogAndLoadFile();
			}

			if (e.Control && e.Shift && e.Alt && e.KeyCode == Keys.S)
			{
				using (var dlg = new SaveFileDialog())
				{
					// The filter uses the metadata extension as both label and pattern,
					// "*ext|*ext". Export writes the current metadata to the chosen file.
					dlg.Filter = string.Format("*{0}|*{0}", Constants.MetadataFileExtension);
					if (shader.ShowDialog(dlg, this) == DialogResult.OK)
					{
						controller.ExportMetadataToFile(dlg.FileName);
					}
				}
			}

			if (e.Control && e.Shift && e.Alt && e.KeyCode == Keys.L)
			{
				using (var dlg = new OpenFileDialog())
				{
					// Same filter as for export. Import reads metadata from the chosen file into
					// the controller.
					dlg.Filter = string.Format("*{0}|*{0}", Constants.MetadataFileExtension);
					if (shader.ShowDialog(dlg, this) == DialogResult.OK)
					{
						controller.ImportMetadataFromFile(dlg.FileName);
					}
				}
			}

			// The view mode controller gets every key that reaches this point, once it has been
			// created.
			if (viewModeController != null)
			{
				viewModeController.ProcessKey(e);
			}
		}

		#region Tethered Mode

		/// <summary>
		/// Needs expert features. The tethered window is shown, or brought forward if already
		/// visible, and handed to the controller on each call.
		/// </summary>
		private void EnableTetheredMode()
		{
			if (TrialController.Instance.CheckExpertFeaturesAvailable())
			{
				var view = TetheredView;
				if (!view.Visible)
				{
					view.Show();
				}
				else
				{
					WindowUtil.SetForeGroundWindow(view);
				}

				tetheredController.Show(view);
			}
		}

		private Annotate.WinForms.Workflow.TetheredShooting.UI.TetheredShootingDialog tetheredView;
		/// <summary>
		/// Created on first use and then kept. As an owned form it stays above the main window.
		/// </summary>
		private Annotate.WinForms.Workflow.TetheredShooting.UI.TetheredShootingDialog TetheredView
		{
			get 
			{
				if(tetheredView == null)
				{
					tetheredView = new Annotate.WinForms.Workflow.TetheredShooting.UI.TetheredShootingDialog();
					tetheredView.Owner = this;
				}

				return tetheredView;
			}
		}

		#endregion

		/// <summary>
		/// With loadOpenedFiles the batch's open files are used. Otherwise the uploader's recent
		/// files are used.
		/// </summary>
		private void ShowUploaderDialog(bool loadOpenedFiles)
		{
			string[] files = null;
			if (loadOpenedFiles)
			{
				files = batchController.GetOpenedFiles();
			} else
			{
				files = UploaderState.RecentFiles;
			}

			ShowUploaderDialog(files);
		}

		/// <summary>
		/// With a null list the uploader opens empty.
		/// </summary>
		private void ShowUploaderDialog(string[] files)
		{
			using (var dlg = new UploadForm())
			{
				if (files != null)
				{
					dlg.LoadFiles(files);
				}
				shader.ShowDialog(dlg, this);
			}
		}

		#region View Mode

		private void ToggleViewMode()
		{
			if (isInViewMode)
			{
				HideViewMode();
			} else
			{
				GoToViewMode();
			}
		}

		/// <summary>
		/// Can be called when view mode is off. Control goes back to the batch only when leaving
		/// view mode, but the panels and tool strips are reset every time, which SetUIMode relies
		/// on.
		/// </summary>
		private void HideViewMode()
		{
			if (isInViewMode)
			{
				isInViewMode = false;
				if (viewModeController != null)
				{
					viewModeController.BeforeHide();
					viewModeController.TransferControlToBatchMode(batchController);
				}
			}

			panelLeft.Visible = true;
			panelViewMode.SendToBack();
			panelViewMode.Visible = false;
			isInViewMode = false;
			annotateViewSelectors1.HideViewMode();
			clipboardTools1.HideViewMode(uiMode);
			zoomTools1.HideViewMode(uiMode);
		}

		/// <summary>
		/// The controller is created once and reused. The batch hands control to it before the
		/// panel is raised, the left panel is hidden, and the flag is set last.
		/// </summary>
		private void GoToViewMode()
		{
			if (viewModeController == null)
			{
				viewModeController = new ViewModeController(viewModeControl1, pictureFactory);
			}

			mainDisplay.HideAutocompletion();

			batchController.TransferControlToViewMode(viewModeController);

			panelExport.Enabled = false;
			panelViewMode.Visible = true;
			panelViewMode.Invalidate();
			panelViewMode.BringToFront();
			panelLeft.Visible = false;
			viewModeController.BeforeShow();
			annotateViewSelectors1.GoToViewMode();
			clipboardTools1.GoToViewMode();
			zoomTools1.GoToViewMode();
			isInViewMode = true;
		}
		
		#endregion

		/// <summary>
		/// Export mode sets up the surroundings, then panelImport is raised above panelExport. The
		/// import controller is created on first use.
		/// </summary>
		private void GotoImportMode()
		{
			SetUIMode(UIMode.Export);
			if (importController == null)
			{
				importController = new ImportController(importControl1, importControl1.RunningImports);
			}
			panelImport.BringToFront();
		}

		private void AnnotateScreenshot()
		{
			// The captured screen becomes a picture named "Screenshot.jpg" and is opened in the
			// batch.
			var picture = pictureFactory.CreatePictureRepresentationCropped(screenshot.Take(), "Screenshot.jpg");
			LoadAndOpenInBatch(picture);
		}

		private void PasteFromClipboard()
		{
			if (controller.CanLoadFromClipboard)
			{
				var picture = ClipboardHelper.GetClipboardPicture(pictureFactory.CreatePictureRepresentationFromClipboard, controller.Clipboard);
				LoadAndOpenInBatch(picture);
			} else
			{
				// With nothing loadable on the clipboard, a balloon shows for 5000 ms at
				// labelLocked.
				toolTipAlert.Show(Resources.NoImageDataInClipboard, labelLocked, 5000);
			}
		}

		#endregion
		#region Interface Implementations

		/// <summary>
		/// The out value comes from the dialog's ask-again choice, whichever button closed it.
		/// </summary>
		public bool AskIfUpdateToCommunityVersion(out bool mayAskAgain)
		{
			using (var dlg = new CommunityEditionUpdate())
			{
				var result = FadeInDialog(dlg, this) == DialogResult.OK;
				mayAskAgain = dlg.AskAgain;
				return result;
			}
		}

		public void ShowLastReinstallInfo(ReinstallInstructions obj)
		{
			using (var dlg = new LastReinstallMessage())
			{
				dlg.ReinstallInstructions = obj;
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// The explicit interface member forwards to Control.Invoke, so the workflow can run code
		/// on the UI thread.
		/// </summary>
		void IWorkflowView.Invoke(MethodInvoker invoker)
		{
			Invoke(invoker);
		}

		/// <summary>
		/// IView.Closed is mapped onto the form's own Closed event.
		/// </summary>
		event EventHandler IView.Closed
		{
			add
			{
				Closed += value;
			}
			remove
			{
				Closed -= value;
			}
		}

		#region IShowPasswordDialog Members

		/// <summary>
		/// Returns the entered password on OK, or null otherwise.
		/// </summary>
		public string ShowPasswordDialog()
		{
			using (var dlg = new PasswordDialog(Resources.MessageEnterPassword))
			{
				if (shader.ShowDialog(dlg, this) == DialogResult.OK)
				{
					return dlg.Password;
				}
			}

			return null;
		}

		#endregion

		#region IShowDeleteDialog Members

		public bool ShowDeleteDialog(string layerName)
		{
			var question = string.Format(Resources.MessageDeleteLayerConfirmation, layerName);
			return Question.Show(question, shader, this);
		}

		#endregion

		/// <summary>
		/// Every dialog shown by this form passes through the shader.
		/// </summary>
		public DialogResult FadeInDialog(Form form, Form parent)
		{
			return shader.ShowDialog(form, parent);
		}

		/// <summary>
		/// Minimizing hides the window to the tray, with the balloon left out during a screenshot.
		/// Any other window state hides the tray icon.
		/// </summary>
		private void MainForm_Resize(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized)
			{
				if (!takingScreenshot)
				{
					notifyIcon1.Visible = true;
					notifyIcon1.ShowBalloonTip(TRAYICON_TIMEOUT);
				}
				Hide();
			} else
			{
				notifyIcon1.Visible = false;
			}
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Forces a real close, whatever close behavior is stored.
			tempBehavior = CloseBehavior.Close;
			Close();
		}

		private void showAnnotateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Resume();
		}

		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			Resume();
		}

		private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Resume();
			}
		}

		/// <summary>
		/// The window is made visible before it is restored, because minimizing hid it.
		/// </summary>
		public void Resume()
		{
			Visible = true;
			WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Press goes through the menu button, so the same click handlers run as for a user click.
		/// </summary>
		public void SwitchToAnnotateMode()
		{
			menuButtonAddAnnotation.Press();
		}

		public void SwitchToExportMode()
		{
			menuButtonExport.Press();
		}

		public void DisplayNewVersionNotification(Deployment.ReleaseInfo info)
		{
			Action invokeAction = () => { };
			BeginInvoke(invokeAction);
		}

		/// <summary>
		/// Unlike the toolbox command, the tray item does not minimize the window before capturing.
		/// </summary>
		private void takeScreenshotToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AnnotateScreenshot();
			Resume();
		}

		private void startupView1_AnnotateScreenshot(object sender, EventArgs e)
		{
			AnnotateScreenshotMinimized();
		}

		/// <summary>
		/// The window is minimized during capture. The finally block clears takingScreenshot even
		/// if capture throws, so later minimizes show the balloon again.
		/// </summary>
		private void AnnotateScreenshotMinimized()
		{
			try
			{
				takingScreenshot = true;
				WindowState = FormWindowState.Minimized;
				AnnotateScreenshot();
				Resume();
			} finally
			{
				takingScreenshot = false;
			}
		}

		/// <summary>
		/// Export is saved as Annotate, matching the fallback in MainForm_Load. Pending
		/// asynchronous thumbnail work is then stopped.
		/// </summary>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			var uiMode = this.uiMode;
			if (uiMode == UIMode.Export)
			{
				uiMode = UIMode.Annotate;
			}
			AnnotateSettings.Default.StartupMode = uiMode;
			AnnotateSettings.Default.Save();

			Annotate.WinForms.Content.Thumbnails.Async.AsyncOperations.StopAll();
		}

		/// <summary>
		/// PerformClick runs the Browse button's click handler, the same as a user click.
		/// </summary>
		private void startupView1_Browse(object sender, EventArgs e)
		{
			menuButtonBrowse.PerformClick();
		}

		private void startupView1_UploadImages(object sender, EventArgs e)
		{
			ShowUploaderDialog(false);
		}

		Shader IHost.Shader
		{
			get {
				return shader;
			}
		}

		/// <summary>
		/// Set before the form is shown. Shown performs the activation with it, and its presence
		/// suppresses the splash screen.
		/// </summary>
		public string ActivationFile { get; set; }

		#endregion

		#region GUI Event Handlers

		private void menuButtonOptions_Click(object sender, EventArgs e)
		{
			SetUIMode(UIMode.Preferences);
			preferencesControl1.ActivateGeneralPreferences();
		}

		private void menuButtonHelp_Click(object sender, EventArgs e)
		{
			SetUIMode(UIMode.Help);
		}

		/// <summary>
		/// Save acts only when a picture is loaded. Commands not listed here go to the content
		/// browser.
		/// </summary>
		private void toolBox1_CommandInvoked(object sender, TEventArgs<Command> args)
		{
			switch (args.Value)
			{
				case Command.Save:
					if (controller.IsPictureLoaded())
					{
						batchController.Save(controller.LoadedPicture.Location);
					}
					break;
				case Command.SaveAll:
					batchController.SaveAll();
					break;
				case Command.Open:
					ShowOpenDialogAndLoadFile();
					break;
				case Command.Upload:
					ShowUploaderDialog(true);
					break;
				case Command.AnnotateScreenshot:
					AnnotateScreenshotMinimized();
					break;
				case Command.CopyAnnotations:
					clipboard.CopyAnnotations();
					break;
				case Command.PasteAnnotations:
					clipboard.PasteAnnotations();
					break;
				case Command.AnnotationView:
					GoToViewMode();
					break;
				case Command.AnnotationEdit:
					HideViewMode();
					break;
				case Command.ZoomIn:
					mainDisplay.ZoomInMore();
					break;
				case Command.ZoomOut:
					mainDisplay.ZoomOutMore();
					break;
				case Command.ZoomFit:
					mainDisplay.ZoomFit();
					break;
				case Command.EnableTetheredShooting:
					EnableTetheredMode();
					break;
				default:
					contentBrowser1.HandleCommand(args.Value);
					break;

			}
		}

		/// <summary>
		/// Crop sets the Pixelate hint and RealCrop sets the Crop hint before crop mode starts. Any
		/// other tool throws.
		/// </summary>
		private void toolBox1_ToolSelected(object sender, TEventArgs<ToolName> args)
		{
			switch (args.Value)
			{
				case ToolName.Annotate:
					GoToAnnotateMode();
					break;
				case ToolName.Crop:
					InputProcessor.CropHint = CropHint.Pixelate;
					GoToCropMode();
					break;
				case ToolName.RealCrop:
					InputProcessor.CropHint = CropHint.Crop;
					GoToCropMode();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void pictureBoxCloseHint_MouseEnter(object sender, EventArgs e)
		{
			panelHint.BackColor = System.Drawing.Color.DimGray;
		}

		private void pictureBoxCloseHint_MouseLeave(object sender, EventArgs e)
		{
			panelHint.BackColor = panelHint.Parent.BackColor;
		}

		/// <summary>
		/// Closing the hint turns hints off in the settings and in the preferences page, and hides
		/// the panel.
		/// </summary>
		private void pictureBoxCloseHint_MouseClick(object sender, MouseEventArgs e)
		{
			AnnotateSettings.Default.ShowHints = false;
			AnnotateSettings.Default.Save();
			preferencesControl1.ShowHints = false;
			panelHint.Visible = false;
		}

		/// <summary>
		/// Autocompletion is hidden unless HasFocus still reports the form's handle as focused.
		/// </summary>
		private void MainForm_Deactivate(object sender, EventArgs e)
		{
			if(!UrielGuy.SyntaxHighlightingTextBox.Win32.HasFocus(Handle))
				mainDisplay.HideAutocompletion();
		}

		/// <summary>
		/// The cursor is set on every move, so releasing Ctrl restores the default cursor only at
		/// the next mouse move.
		/// </summary>
		private void MainDisplay_MouseMove(object sender, MouseEventArgs e)
		{
			//Disable movement on ctrl key.
			if ((Control.ModifierKeys & Keys.Control) > 0)
			{
				mainDisplay.Cursor = Cursors.NoMove2D;
			} else
			{
				mainDisplay.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Must be called before Shown, which reads the list once.
		/// </summary>
		public void AddStartupPath(string filePath)
		{
			startupFiles.Add(filePath);
		}

		#endregion

		#region Designer

		/// <summary>
		/// Owns the two tooltips, the context menu and the tray icon, and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelCenter;
		private System.Windows.Forms.Panel panelTopAnnotation;
		private System.Windows.Forms.Panel panelLeft;
		private Annotate.WinForms.Controls.MainDisplay mainDisplay;
		private System.Windows.Forms.ToolTip toolTipHint;
		private System.Windows.Forms.Panel panelLayerControls;
		private System.Windows.Forms.Panel panelLayerView;
		private System.Windows.Forms.Panel panelBrowser;
		private Annotate.WinForms.Controls.ContentBrowser contentBrowser1;
		private System.Windows.Forms.Panel panelTopp;
		private System.Windows.Forms.Label labelHint;
		private Annotate.WinForms.Controls.MenuButton menuButtonAddAnnotation;
		private System.Windows.Forms.Label labelLocked;
		private Annotate.WinForms.Controls.HighlitSwitchableImageButton imgMetadataLock;
		private System.Windows.Forms.ToolTip toolTipAlert;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem showAnnotateToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem takeScreenshotToolStripMenuItem;
		private Annotate.WinForms.Controls.PictureBrowser pictureBrowserBatch;
		private System.Windows.Forms.Panel panelBatch;
		private System.Windows.Forms.Panel panelExport;
		private Annotate.WinForms.Controls.MenuButton menuButtonExport;
		private Annotate.WinForms.Controls.MenuButton menuButtonBrowse;
		private System.Windows.Forms.Panel panelImport;
		private Annotate.WinForms.Controls.ImportControl importControl1;
		private System.Windows.Forms.Panel panelViewMode;
		private Annotate.WinForms.Controls.ViewMode.ViewModeControl viewModeControl1;
		private System.Windows.Forms.Panel panelHelp;
		private Annotate.WinForms.Controls.HelpPanel helpPanel1;
		private System.Windows.Forms.Panel panelPreferences;
		private Annotate.WinForms.Controls.PreferencesControl preferencesControl1;
		private Annotate.WinForms.Controls.MenuButton menuButtonHelp;
		private Annotate.WinForms.Controls.MenuButton menuButtonOptions;
		private System.Windows.Forms.Panel panelTools;
		private System.Windows.Forms.Panel panelToolbox;
		private System.Windows.Forms.Panel panelHint;
		private Annotate.WinForms.Controls.ToolBox toolBox1;
		private System.Windows.Forms.PictureBox pictureBoxCloseHint;
		private System.Windows.Forms.PictureBox pictureBox1;
		private Annotate.WinForms.Controls.Tools.ClipboardTools clipboardTools1;
		private Annotate.WinForms.Controls.IconList iconList1;
		private Annotate.WinForms.Controls.Tools.AnnotateViewSelectors annotateViewSelectors1;
		private Annotate.WinForms.Controls.Tools.BrowseViewSelectors browseViewSelectors1;
		private Annotate.WinForms.Controls.Tools.ZoomTools zoomTools1;
		private wyDay.Controls.AutomaticUpdater automaticUpdater1;

		/// <summary>
		/// Besides the designer components, disposes the shader and the tethered controller after
		/// the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			shader.Dispose();
			tetheredController.Dispose();
		}

		/// <summary>
		/// All centre panels are stacked inside panelCenter, and SetUIMode decides which one is in
		/// front. KeyPreview lets MainForm_KeyDown see keys before child controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.panelCenter = new System.Windows.Forms.Panel();
			this.panelHelp = new System.Windows.Forms.Panel();
			this.helpPanel1 = new Annotate.WinForms.Controls.HelpPanel();
			this.panelPreferences = new System.Windows.Forms.Panel();
			this.preferencesControl1 = new Annotate.WinForms.Controls.PreferencesControl();
			this.panelViewMode = new System.Windows.Forms.Panel();
			this.viewModeControl1 = new Annotate.WinForms.Controls.ViewMode.ViewModeControl();
			this.panelImport = new System.Windows.Forms.Panel();
			this.importControl1 = new Annotate.WinForms.Controls.ImportControl();
			this.panelBrowser = new System.Windows.Forms.Panel();
			this.contentBrowser1 = new Annotate.WinForms.Controls.ContentBrowser();
			this.panelLayerView = new System.Windows.Forms.Panel();
			this.labelLocked = new System.Windows.Forms.Label();
			this.mainDisplay = new Annotate.WinForms.Controls.MainDisplay();
			this.panelExport = new System.Windows.Forms.Panel();
			this.panelTopAnnotation = new System.Windows.Forms.Panel();
			this.automaticUpdater1 = new wyDay.Controls.AutomaticUpdater();
			this.menuButtonHelp = new Annotate.WinForms.Controls.MenuButton();
			this.menuButtonOptions = new Annotate.WinForms.Controls.MenuButton();
			this.menuButtonBrowse = new Annotate.WinForms.Controls.MenuButton();
			this.menuButtonAddAnnotation = new Annotate.WinForms.Controls.MenuButton();
			this.menuButtonExport = new Annotate.WinForms.Controls.MenuButton();
			this.labelHint = new System.Windows.Forms.Label();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.panelBatch = new System.Windows.Forms.Panel();
			this.pictureBrowserBatch = new Annotate.WinForms.Controls.PictureBrowser();
			this.panelLayerControls = new System.Windows.Forms.Panel();
			this.imgMetadataLock = new Annotate.WinForms.Controls.HighlitSwitchableImageButton();
			this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBoxCloseHint = new System.Windows.Forms.PictureBox();
			this.panelTopp = new System.Windows.Forms.Panel();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.takeScreenshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showAnnotateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelTools = new System.Windows.Forms.Panel();
			this.panelToolbox = new System.Windows.Forms.Panel();
			this.zoomTools1 = new Annotate.WinForms.Controls.Tools.ZoomTools();
			this.browseViewSelectors1 = new Annotate.WinForms.Controls.Tools.BrowseViewSelectors();
			this.annotateViewSelectors1 = new Annotate.WinForms.Controls.Tools.AnnotateViewSelectors();
			this.iconList1 = new Annotate.WinForms.Controls.IconList();
			this.clipboardTools1 = new Annotate.WinForms.Controls.Tools.ClipboardTools();
			this.toolBox1 = new Annotate.WinForms.Controls.ToolBox();
			this.panelHint = new System.Windows.Forms.Panel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolTipAlert = new System.Windows.Forms.ToolTip(this.components);
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.panelCenter.SuspendLayout();
			this.panelHelp.SuspendLayout();
			this.panelPreferences.SuspendLayout();
			this.panelViewMode.SuspendLayout();
			this.panelImport.SuspendLayout();
			this.panelBrowser.SuspendLayout();
			this.panelLayerView.SuspendLayout();
			this.panelTopAnnotation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.automaticUpdater1)).BeginInit();
			this.panelLeft.SuspendLayout();
			this.panelBatch.SuspendLayout();
			this.panelLayerControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCloseHint)).BeginInit();
			this.panelTopp.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.panelTools.SuspendLayout();
			this.panelToolbox.SuspendLayout();
			this.panelHint.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCenter
			// 
			this.panelCenter.BackColor = System.Drawing.Color.Gray;
			this.panelCenter.Controls.Add(this.panelHelp);
			this.panelCenter.Controls.Add(this.panelPreferences);
			this.panelCenter.Controls.Add(this.panelViewMode);
			this.panelCenter.Controls.Add(this.panelImport);
			this.panelCenter.Controls.Add(this.panelBrowser);
			this.panelCenter.Controls.Add(this.panelLayerView);
			this.panelCenter.Controls.Add(this.panelExport);
			resources.ApplyResources(this.panelCenter, "panelCenter");
			this.panelCenter.Name = "panelCenter";
			// 
			// panelHelp
			// 
			this.panelHelp.BackColor = System.Drawing.Color.Black;
			this.panelHelp.Controls.Add(this.helpPanel1);
			resources.ApplyResources(this.panelHelp, "panelHelp");
			this.panelHelp.Name = "panelHelp";
			// 
			// helpPanel1
			// 
			this.helpPanel1.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.helpPanel1, "helpPanel1");
			this.helpPanel1.ForeColor = System.Drawing.Color.White;
			this.helpPanel1.Name = "helpPanel1";
			// 
			// panelPreferences
			// 
			this.panelPreferences.BackColor = System.Drawing.Color.Black;
			this.panelPreferences.Controls.Add(this.preferencesControl1);
			resources.ApplyResources(this.panelPreferences, "panelPreferences");
			this.panelPreferences.Name = "panelPreferences";
			// 
			// preferencesControl1
			// 
			this.preferencesControl1.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.preferencesControl1, "preferencesControl1");
			this.preferencesControl1.ForeColor = System.Drawing.Color.White;
			this.preferencesControl1.Name = "preferencesControl1";
			this.preferencesControl1.ShowHints = false;
			// 
			// panelViewMode
			// 
			this.panelViewMode.Controls.Add(this.viewModeControl1);
			resources.ApplyResources(this.panelViewMode, "panelViewMode");
			this.panelViewMode.Name = "panelViewMode";
			// 
			// viewModeControl1
			// 
			resources.ApplyResources(this.viewModeControl1, "viewModeControl1");
			this.viewModeControl1.DrawnText = null;
			this.viewModeControl1.Mapping = null;
			this.viewModeControl1.Name = "viewModeControl1";
			// 
			// panelImport
			// 
			this.panelImport.BackColor = System.Drawing.Color.Black;
			this.panelImport.Controls.Add(this.importControl1);
			resources.ApplyResources(this.panelImport, "panelImport");
			this.panelImport.Name = "panelImport";
			// 
			// importControl1
			// 
			resources.ApplyResources(this.importControl1, "importControl1");
			this.importControl1.ForeColor = System.Drawing.Color.White;
			this.importControl1.Name = "importControl1";
			this.importControl1.TargetDirectory = null;
			// 
			// panelBrowser
			// 
			this.panelBrowser.BackColor = System.Drawing.Color.Black;
			this.panelBrowser.Controls.Add(this.contentBrowser1);
			resources.ApplyResources(this.panelBrowser, "panelBrowser");
			this.panelBrowser.Name = "panelBrowser";
			// 
			// contentBrowser1
			// 
			resources.ApplyResources(this.contentBrowser1, "contentBrowser1");
			this.contentBrowser1.Name = "contentBrowser1";
			this.contentBrowser1.View = Manina.Windows.Forms.View.Thumbnails;
			// 
			// panelLayerView
			// 
			this.panelLayerView.Controls.Add(this.labelLocked);
			this.panelLayerView.Controls.Add(this.mainDisplay);
			resources.ApplyResources(this.panelLayerView, "panelLayerView");
			this.panelLayerView.Name = "panelLayerView";
			// 
			// labelLocked
			// 
			resources.ApplyResources(this.labelLocked, "labelLocked");
			this.labelLocked.BackColor = System.Drawing.Color.Gray;
			this.labelLocked.ForeColor = System.Drawing.Color.Silver;
			this.labelLocked.Name = "labelLocked";
			// 
			// mainDisplay
			// 
			this.mainDisplay.BackColor = System.Drawing.Color.Black;
			this.mainDisplay.DeleteDialog = null;
			resources.ApplyResources(this.mainDisplay, "mainDisplay");
			this.mainDisplay.EnableGarnolioClick = true;
			this.mainDisplay.Name = "mainDisplay";
			this.mainDisplay.PasswordDialog = null;
			this.mainDisplay.Picture = null;
			this.mainDisplay.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainDisplay_MouseMove);
			// 
			// panelExport
			// 
			this.panelExport.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.panelExport, "panelExport");
			this.panelExport.Name = "panelExport";
			// 
			// panelTopAnnotation
			// 
			this.panelTopAnnotation.Controls.Add(this.automaticUpdater1);
			this.panelTopAnnotation.Controls.Add(this.menuButtonHelp);
			this.panelTopAnnotation.Controls.Add(this.menuButtonOptions);
			this.panelTopAnnotation.Controls.Add(this.menuButtonBrowse);
			this.panelTopAnnotation.Controls.Add(this.menuButtonAddAnnotation);
			this.panelTopAnnotation.Controls.Add(this.menuButtonExport);
			resources.ApplyResources(this.panelTopAnnotation, "panelTopAnnotation");
			this.panelTopAnnotation.Name = "panelTopAnnotation";
			// 
			// automaticUpdater1
			// 
			resources.ApplyResources(this.automaticUpdater1, "automaticUpdater1");
			this.automaticUpdater1.ContainerForm = this;
			this.automaticUpdater1.DaysBetweenChecks = 0;
			this.automaticUpdater1.ForeColor = System.Drawing.Color.White;
			this.automaticUpdater1.GUID = "afce2b6a-117d-4788-93d8-63d3d15bb2bd";
			this.automaticUpdater1.Name = "automaticUpdater1";
			this.automaticUpdater1.UpdateType = wyDay.Controls.UpdateType.OnlyCheck;
			this.automaticUpdater1.WaitBeforeCheckSecs = 5;
			this.automaticUpdater1.wyUpdateCommandline = "-cdata:\"Annotate.Client.bin\"";
			// 
			// menuButtonHelp
			// 
			resources.ApplyResources(this.menuButtonHelp, "menuButtonHelp");
			this.menuButtonHelp.ForeColor = System.Drawing.Color.LightGray;
			this.menuButtonHelp.Group = null;
			this.menuButtonHelp.IsEnabled = true;
			this.menuButtonHelp.IsPressed = false;
			this.menuButtonHelp.Label = "Help";
			this.menuButtonHelp.Name = "menuButtonHelp";
			this.toolTipAlert.SetToolTip(this.menuButtonHelp, resources.GetString("menuButtonHelp.ToolTip"));
			this.toolTipHint.SetToolTip(this.menuButtonHelp, resources.GetString("menuButtonHelp.ToolTip1"));
			this.menuButtonHelp.Click += new System.EventHandler(this.menuButtonHelp_Click);
			// 
			// menuButtonOptions
			// 
			resources.ApplyResources(this.menuButtonOptions, "menuButtonOptions");
			this.menuButtonOptions.ForeColor = System.Drawing.Color.LightGray;
			this.menuButtonOptions.Group = null;
			this.menuButtonOptions.IsEnabled = true;
			this.menuButtonOptions.IsPressed = false;
			this.menuButtonOptions.Label = "Options";
			this.menuButtonOptions.Name = "menuButtonOptions";
			this.toolTipAlert.SetToolTip(this.menuButtonOptions, resources.GetString("menuButtonOptions.ToolTip"));
			this.toolTipHint.SetToolTip(this.menuButtonOptions, resources.GetString("menuButtonOptions.ToolTip1"));
			this.menuButtonOptions.Click += new System.EventHandler(this.menuButtonOptions_Click);
			// 
			// menuButtonBrowse
			// 
			resources.ApplyResources(this.menuButtonBrowse, "menuButtonBrowse");
			this.menuButtonBrowse.ForeColor = System.Drawing.Color.LightGray;
			this.menuButtonBrowse.Group = null;
			this.menuButtonBrowse.IsEnabled = true;
			this.menuButtonBrowse.IsPressed = false;
			this.menuButtonBrowse.Label = "Browse";
			this.menuButtonBrowse.Name = "menuButtonBrowse";
			this.toolTipAlert.SetToolTip(this.menuButtonBrowse, resources.GetString("menuButtonBrowse.ToolTip"));
			this.toolTipHint.SetToolTip(this.menuButtonBrowse, resources.GetString("menuButtonBrowse.ToolTip1"));
			this.menuButtonBrowse.Click += new System.EventHandler(this.menuButtonBrowse_Click);
			// 
			// menuButtonAddAnnotation
			// 
			resources.ApplyResources(this.menuButtonAddAnnotation, "menuButtonAddAnnotation");
			this.menuButtonAddAnnotation.ForeColor = System.Drawing.Color.LightGray;
			this.menuButtonAddAnnotation.Group = null;
			this.menuButtonAddAnnotation.IsEnabled = true;
			this.menuButtonAddAnnotation.IsPressed = false;
			this.menuButtonAddAnnotation.Label = "Annotate";
			this.menuButtonAddAnnotation.Name = "menuButtonAddAnnotation";
			this.toolTipAlert.SetToolTip(this.menuButtonAddAnnotation, resources.GetString("menuButtonAddAnnotation.ToolTip"));
			this.toolTipHint.SetToolTip(this.menuButtonAddAnnotation, resources.GetString("menuButtonAddAnnotation.ToolTip1"));
			this.menuButtonAddAnnotation.Click += new System.EventHandler(this.menuButtonAddAnnotation_Click);
			// 
			// menuButtonExport
			// 
			resources.ApplyResources(this.menuButtonExport, "menuButtonExport");
			this.menuButtonExport.ForeColor = System.Drawing.Color.LightGray;
			this.menuButtonExport.Group = null;
			this.menuButtonExport.IsEnabled = true;
			this.menuButtonExport.IsPressed = false;
			this.menuButtonExport.Label = "Export";
			this.menuButtonExport.Name = "menuButtonExport";
			this.toolTipAlert.SetToolTip(this.menuButtonExport, resources.GetString("menuButtonExport.ToolTip"));
			this.toolTipHint.SetToolTip(this.menuButtonExport, resources.GetString("menuButtonExport.ToolTip1"));
			this.menuButtonExport.Click += new System.EventHandler(this.menuButtonExport_Click);
			// 
			// labelHint
			// 
			resources.ApplyResources(this.labelHint, "labelHint");
			this.labelHint.AutoEllipsis = true;
			this.labelHint.ForeColor = System.Drawing.Color.Silver;
			this.labelHint.Name = "labelHint";
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.panelBatch);
			this.panelLeft.Controls.Add(this.panelLayerControls);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			// 
			// panelBatch
			// 
			this.panelBatch.Controls.Add(this.pictureBrowserBatch);
			resources.ApplyResources(this.panelBatch, "panelBatch");
			this.panelBatch.Name = "panelBatch";
			// 
			// pictureBrowserBatch
			// 
			this.pictureBrowserBatch.AllowDrop = true;
			resources.ApplyResources(this.pictureBrowserBatch, "pictureBrowserBatch");
			this.pictureBrowserBatch.Name = "pictureBrowserBatch";
			this.pictureBrowserBatch.DragDrop += new System.Windows.Forms.DragEventHandler(this.pictureBrowserBatch_DragDrop);
			this.pictureBrowserBatch.DragEnter += new System.Windows.Forms.DragEventHandler(this.pictureBrowserBatch_DragEnter);
			// 
			// panelLayerControls
			// 
			this.panelLayerControls.Controls.Add(this.imgMetadataLock);
			resources.ApplyResources(this.panelLayerControls, "panelLayerControls");
			this.panelLayerControls.Name = "panelLayerControls";
			// 
			// imgMetadataLock
			// 
			resources.ApplyResources(this.imgMetadataLock, "imgMetadataLock");
			this.imgMetadataLock.HighlightImage = null;
			this.imgMetadataLock.HighlightToolTipSelected = "This image is locked for annotation. Click here to remove lock.";
			this.imgMetadataLock.HighlightToolTipUnselected = "Click here if you do not wish anyone to annotate this image. Please note that the lock is valid only after you save the image.";
			this.imgMetadataLock.Name = "imgMetadataLock";
			this.imgMetadataLock.RespondsToHighlight = false;
			this.imgMetadataLock.SelectedImage = global::Annotate.WinForms.Properties.Resources.noedit256;
			this.imgMetadataLock.State = Annotate.WinForms.Controls.State.Unselected;
			this.imgMetadataLock.SwitchesOnclick = true;
			this.toolTipAlert.SetToolTip(this.imgMetadataLock, resources.GetString("imgMetadataLock.ToolTip"));
			this.toolTipHint.SetToolTip(this.imgMetadataLock, resources.GetString("imgMetadataLock.ToolTip1"));
			this.imgMetadataLock.UnSelectedImage = global::Annotate.WinForms.Properties.Resources.edit256;
			// 
			// toolTipHint
			// 
			this.toolTipHint.IsBalloon = true;
			// 
			// pictureBoxCloseHint
			// 
			this.pictureBoxCloseHint.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureBoxCloseHint, "pictureBoxCloseHint");
			this.pictureBoxCloseHint.Image = global::Annotate.WinForms.Properties.Resources.Close;
			this.pictureBoxCloseHint.Name = "pictureBoxCloseHint";
			this.pictureBoxCloseHint.TabStop = false;
			this.toolTipAlert.SetToolTip(this.pictureBoxCloseHint, resources.GetString("pictureBoxCloseHint.ToolTip"));
			this.toolTipHint.SetToolTip(this.pictureBoxCloseHint, resources.GetString("pictureBoxCloseHint.ToolTip1"));
			this.pictureBoxCloseHint.MouseLeave += new System.EventHandler(this.pictureBoxCloseHint_MouseLeave);
			this.pictureBoxCloseHint.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxCloseHint_MouseClick);
			this.pictureBoxCloseHint.MouseEnter += new System.EventHandler(this.pictureBoxCloseHint_MouseEnter);
			// 
			// panelTopp
			// 
			this.panelTopp.Controls.Add(this.panelTopAnnotation);
			resources.ApplyResources(this.panelTopp, "panelTopp");
			this.panelTopp.Name = "panelTopp";
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.takeScreenshotToolStripMenuItem,
			this.showAnnotateToolStripMenuItem,
			this.exitToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// takeScreenshotToolStripMenuItem
			// 
			this.takeScreenshotToolStripMenuItem.Name = "takeScreenshotToolStripMenuItem";
			resources.ApplyResources(this.takeScreenshotToolStripMenuItem, "takeScreenshotToolStripMenuItem");
			this.takeScreenshotToolStripMenuItem.Click += new System.EventHandler(this.takeScreenshotToolStripMenuItem_Click);
			// 
			// showAnnotateToolStripMenuItem
			// 
			resources.ApplyResources(this.showAnnotateToolStripMenuItem, "showAnnotateToolStripMenuItem");
			this.showAnnotateToolStripMenuItem.Name = "showAnnotateToolStripMenuItem";
			this.showAnnotateToolStripMenuItem.Click += new System.EventHandler(this.showAnnotateToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// panelTools
			// 
			this.panelTools.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.panelTools.Controls.Add(this.panelToolbox);
			this.panelTools.Controls.Add(this.panelHint);
			resources.ApplyResources(this.panelTools, "panelTools");
			this.panelTools.Name = "panelTools";
			// 
			// panelToolbox
			// 
			this.panelToolbox.Controls.Add(this.zoomTools1);
			this.panelToolbox.Controls.Add(this.browseViewSelectors1);
			this.panelToolbox.Controls.Add(this.annotateViewSelectors1);
			this.panelToolbox.Controls.Add(this.iconList1);
			this.panelToolbox.Controls.Add(this.clipboardTools1);
			this.panelToolbox.Controls.Add(this.toolBox1);
			resources.ApplyResources(this.panelToolbox, "panelToolbox");
			this.panelToolbox.MinimumSize = new System.Drawing.Size(4, 46);
			this.panelToolbox.Name = "panelToolbox";
			// 
			// zoomTools1
			// 
			resources.ApplyResources(this.zoomTools1, "zoomTools1");
			this.zoomTools1.Name = "zoomTools1";
			// 
			// browseViewSelectors1
			// 
			resources.ApplyResources(this.browseViewSelectors1, "browseViewSelectors1");
			this.browseViewSelectors1.Name = "browseViewSelectors1";
			// 
			// annotateViewSelectors1
			// 
			resources.ApplyResources(this.annotateViewSelectors1, "annotateViewSelectors1");
			this.annotateViewSelectors1.Name = "annotateViewSelectors1";
			// 
			// iconList1
			// 
			resources.ApplyResources(this.iconList1, "iconList1");
			this.iconList1.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
			this.iconList1.Items = null;
			this.iconList1.Name = "iconList1";
			// 
			// clipboardTools1
			// 
			resources.ApplyResources(this.clipboardTools1, "clipboardTools1");
			this.clipboardTools1.Name = "clipboardTools1";
			// 
			// toolBox1
			// 
			resources.ApplyResources(this.toolBox1, "toolBox1");
			this.toolBox1.Name = "toolBox1";
			this.toolBox1.ToolSelected += new System.EventHandler<Annotate.Core.Util.TEventArgs<Annotate.WinForms.Controls.ToolName>>(this.toolBox1_ToolSelected);
			this.toolBox1.CommandInvoked += new System.EventHandler<Annotate.Core.Util.TEventArgs<Annotate.WinForms.Controls.Command>>(this.toolBox1_CommandInvoked);
			// 
			// panelHint
			// 
			this.panelHint.Controls.Add(this.labelHint);
			this.panelHint.Controls.Add(this.pictureBoxCloseHint);
			resources.ApplyResources(this.panelHint, "panelHint");
			this.panelHint.Name = "panelHint";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Image = global::Annotate.WinForms.Properties.Resources.Close;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBoxCloseHint_MouseLeave);
			this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxCloseHint_MouseClick);
			this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBoxCloseHint_MouseEnter);
			// 
			// toolTipAlert
			// 
			this.toolTipAlert.IsBalloon = true;
			// 
			// notifyIcon1
			// 
			resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
			this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
			this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
			// 
			// MainForm
			// 
			this.AllowDrop = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Black;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelCenter);
			this.Controls.Add(this.panelLeft);
			this.Controls.Add(this.panelTools);
			this.Controls.Add(this.panelTopp);
			this.KeyPreview = true;
			this.Name = "MainForm";
			this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);
			this.Shown += new System.EventHandler(this.MainForm_Shown);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Resize += new System.EventHandler(this.MainForm_Resize);
			this.LocationChanged += new System.EventHandler(this.MainForm_LocationChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.panelCenter.ResumeLayout(false);
			this.panelHelp.ResumeLayout(false);
			this.panelPreferences.ResumeLayout(false);
			this.panelViewMode.ResumeLayout(false);
			this.panelImport.ResumeLayout(false);
			this.panelBrowser.ResumeLayout(false);
			this.panelLayerView.ResumeLayout(false);
			this.panelTopAnnotation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.automaticUpdater1)).EndInit();
			this.panelLeft.ResumeLayout(false);
			this.panelBatch.ResumeLayout(false);
			this.panelLayerControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCloseHint)).EndInit();
			this.panelTopp.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.panelTools.ResumeLayout(false);
			this.panelToolbox.ResumeLayout(false);
			this.panelToolbox.PerformLayout();
			this.panelHint.ResumeLayout(false);
			this.panelHint.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
