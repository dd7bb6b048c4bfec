/*
 * Previews an annotated picture at a chosen export size and passes it to an export module.
 * Init(options, picture, layerID) builds the coordinate transform, the viewport and three layouts
 * that all receive the same options, fills the layout combo box (whose first selection applies a
 * layout), loads the picture into the controller, restores the last-used settings and renders the
 * preview. The UI handlers write into the options and the current layout. Repaint requests only
 * set isDirty, which a 40 ms timer turns into a single picture box invalidation. The second Init
 * overload creates the export selector, so it has to run before the export button is hovered or
 * clicked.
 */
#region ================== NAMESPACES ==================

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Drawing.Layouting;
using Annotate.WinForms.Exif;
using Annotate.WinForms.Properties;

using Annotate.Core;
using Annotate.Core.Util;

#endregion

namespace Annotate.WinForms
{
    public partial class ExportDialog : UserControl, IViewTransform, IExportDialog, IInvalidate
    {
        /// <summary>
        /// Assigned only by Init(Func&lt;IExportSelectionView&gt;). The export button handlers use
        /// it directly, while OnEnabledChanged checks it for null first.
        /// </summary>
        private ExportSelectionController exportSelector;


        #region ================== VARIABLES
        
        private Picture picture;
        private Layer layer;
        /// <summary>
        /// The setter hands the new list to the export view and the list controller. It then makes
        /// it the only child of the list panel, so the previous list is removed from the pane.
        /// </summary>
        public AnnotationList AnnotationList
        {
            get
            {
                return annotationList1;
            }
            set
            {
                editView.List = value;
                annListController.View = value;

                annotationList1 = value;
                panelAnnotationList.Controls.Clear();
                panelAnnotationList.Controls.Add(annotationList1);
            }
        }

        /// <summary>
        /// The list has gone back to the main window: the export view lets go of it.
        /// </summary>
        public void ReleaseAnnotationList()
        {
            editView.ReleaseList();
        }
        
        /// <summary>
        /// Lower bound that IncrementValue applies to the file size limit box.
        /// </summary>
        int MinimumJpegSize { get { return Annotate.WinForms.Properties.Settings.Default.MinimumJpegSize; } }

        private Controller layerController;

        private ExifReader exifReader = new ExifReader();

        /// <summary>
        /// Handed to the viewport and to each layout in Init, and written by the checkbox, size and
        /// export handlers below.
        /// </summary>
        RenderOptions options;

        /// <summary>
        /// Set by InitLayout from the picture's EXIF data. While it is true, the render-EXIF box is
        /// kept Indeterminate.
        /// </summary>
        private bool exifUnavailable = false;


        // Decorates picturebox with interactions necessary for interactive text drawing.
        // Also provides transformation of coordinates.
        InteractiveLayoutBase interactiveLayout;
        InteractiveLayoutBase insetLayout;
        InteractiveLayoutBase arrowLayout;

        ExportAnnotationListController annListController = new ExportAnnotationListController();

        ExportView editView = new ExportView();

        /// <summary>
        /// Each setter disposes the layout it replaces, so a repeated Init releases the layouts
        /// built by the previous call.
        /// </summary>
        InteractiveLayoutBase InteractiveLayout { set { if (interactiveLayout != null) interactiveLayout.Dispose(); interactiveLayout = value; } }
        InteractiveLayoutBase InsetLayout { set { if (insetLayout != null) insetLayout.Dispose(); insetLayout = value; } }
        InteractiveLayoutBase ArrowLayout { set { if (arrowLayout != null) arrowLayout.Dispose(); arrowLayout = value; } }

        /// <summary>
        /// The layout picked in comboBoxLayouts. It is null until ApplyLayout first runs.
        /// </summary>
        public InteractiveLayoutBase CurrentLayout { get { return currentLayout; } }
        InteractiveLayoutBase currentLayout;
        /// <summary>
        /// Offset is the picture box margin plus the options margin. For example, a picture box
        /// LeftMargin of 20 and options.LeftMargin of 10 put annotation x = 0 at screen x = 30.
        /// </summary>
        IAnnotationCoordinateTransform transform;
        Viewport viewport;

        #endregion

        #region ================== 

        public ExportDialog()
        {
            InitializeComponent();
            // The controller drives editView, so the LoadPicture call in Init feeds the export
            // view.
            layerController = new Controller(editView);

            annotationList1.HeaderText = Resources.CommentsSlashAnnotations;
        }

        /// <summary>
        /// Order matters here. The options and the picture must be set before InitLayout, which
        /// reads picture.Contents. Selecting index 0 must come before ReRenderPreview, which needs
        /// currentLayout.
        /// </summary>
        public void Init(RenderOptions options, Picture picture, string layerID)
        {
            this.options = options;
            this.picture = picture;
            layer = this.picture.Metadata.GetLayerById(layerID);
            exportSizeChooser1.OriginalSize = options.OriginalSize;
            exportSizeChooser1.PreferredExportWidth = 500;

            // The size and offset are passed as delegates, so they are re-evaluated on each use
            // and follow later resizes of the picture box.
            transform = new AnnotationTransform(ExportSizeInScreen, () => new Point((int)(smartPictureBox1.LeftMargin + LeftMarginScreen()), (int)(smartPictureBox1.TopMargin + TopMarginScreen())));
            viewport = new Viewport(options, this, () => new Size((int)smartPictureBox1.LeftMargin, (int)smartPictureBox1.TopMargin));
            // Each InitLayout call reads the EXIF data from the picture again. All three calls use
            // the same picture, so exifUnavailable ends with the same value.
            InteractiveLayout = InitLayout(new InteractiveLayout(this.options, transform, this, () => (Bitmap)smartPictureBox1.Image));
            InsetLayout = InitLayout(new InsetLayout(this.options, transform, this, () => (Bitmap)smartPictureBox1.Image));
            ArrowLayout = InitLayout(new ArrowLayout(this.options, transform, this, () => (Bitmap)smartPictureBox1.Image));


            // Items.Clear resets the selection to -1, so setting index 0 below raises
            // SelectedIndexChanged even when Init runs again.
            comboBoxLayouts.Items.Clear();
            comboBoxLayouts.Items.Add(new LayoutItem(Resources.OnBorders, interactiveLayout));
            comboBoxLayouts.Items.Add(new LayoutItem(Resources.InsetLayoutDescription, insetLayout));
            comboBoxLayouts.Items.Add(new LayoutItem(Resources.ArrowLayoutDescription, arrowLayout));
            // This raises comboBoxLayouts_SelectedIndexChanged, and ApplyLayout sets currentLayout
            // through it.
            comboBoxLayouts.SelectedIndex = 0;

            // Switches the shared InputProcessor to interactive mode. The picture box mouse
            // handlers below forward to this same instance.
            InputProcessor.InputMode = InputMode.Interactive;
            InputProcessor.Instance.EnableGlobalHandlers = true;

            layerController.LoadPicture(picture, false);

            // Setting the checkboxes here can raise their CheckedChanged handlers, which copy the
            // restored values into options.
            LoadRecents();
            ReRenderPreview();
        }

        #endregion

        public Metadata GetMetadata()
        {
            return CurrentLayout.GetMetadata();
        }

        /// <summary>
        /// Returns true only when the given picture is the one this control holds. Afterwards
        /// picture is null, so RedrawImage and the SizeChanged handler do nothing.
        /// </summary>
        public bool ClosePicture(Picture picture)
        {
            if (this.picture == picture)
            {
                // clear any references
                smartPictureBox1.Image = null;
                this.picture.Dispose();
                this.picture = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs a current layout and an open picture. The layout renders from picture.Contents.
        /// </summary>
        public Bitmap Render()
        {
            return CurrentLayout.Render(picture.Contents);
        }

        void exportSelector_SelectedModuleChanged(object sender, TEventArgs<IExportModule> e)
        {
            buttonExport.Text = e.Value.Verb;
        }

        /// <summary>
        /// Gives the layout the EXIF data and the layer, and routes its Redraw event to
        /// RedrawImage.
        /// </summary>
        private InteractiveLayoutBase InitLayout(InteractiveLayoutBase res)
        {
            // Exif Shooting data
            ExifWrapper exif = new ExifWrapper(exifReader.ReadExif(picture.Contents));
            exifUnavailable = !exif.SomeValuesAvailable;

            if (exifUnavailable)
            {
                checkBoxRenderExif.CheckState = CheckState.Indeterminate;
            }
            
            res.Exif = exif;
            res.Layer = layer;
            res.Redraw += new EventHandler(interactiveLayout_Redraw);

            return res;
        }

        void interactiveLayout_Redraw(object sender, EventArgs e)
        {
            RedrawImage();
        }

        /// <summary>
        /// Picture size in the box minus the margins from the options. For example, PictureWidth
        /// 600 with HorizontalMargin 40 gives a width of 560.
        /// </summary>
        Size ExportSizeInScreen()
        {
            int w = (int)smartPictureBox1.PictureWidth - options.HorizontalMargin;
            int h = (int)smartPictureBox1.PictureHeight - options.VerticalMargin;

            return new Size(w, h);
        }

        public Size ViewPortSize
        {
            get { return smartPictureBox1.Size; }
        }


        float TopMarginScreen()
        {
            return options.TopMargin;
        }

        float LeftMarginScreen()
        {
            return options.LeftMargin;
        }


        private void exportSizeChooser1_ChosenSizeChanged(object sender, EventArgs e)
        {
            // apparently initalizing it will trigger it with zero size
            options.ExportSize = exportSizeChooser1.ChosenSize;
            // Margins are recomputed and the preview redrawn only for a positive size and once a
            // layout exists. Invalidate here is the override below, which only marks the control
            // dirty.
            if (options.ExportSize.Width > 0 && options.ExportSize.Height > 0)
            {
                if (currentLayout != null)
                {
                    currentLayout.RecomputeMargins(transform);
                    RedrawImage();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Set by both Invalidate methods and cleared by timerRepaint_Tick. Any number of requests
        /// within one 40 ms tick collapse into one repaint.
        /// </summary>
        private bool isDirty = false;

        #region IInvalidate Members

        void IInvalidate.Invalidate()
        {
            isDirty = true;
        }

        #endregion

        /// <summary>
        /// Hides Control.Invalidate. A call through an ExportDialog reference only marks the
        /// control dirty, while a call through a Control reference still runs the base method.
        /// </summary>
        public new void Invalidate()
        {
            isDirty = true;
        }

        private void checkBoxRenderExif_CheckedChanged(object sender, EventArgs e)
        {
            // Exif not available for the loaded image, inform the user with tooltip
            if (exifUnavailable)
            {
                checkBoxRenderExif.CheckState = CheckState.Indeterminate;
                toolTipAlert.Show("Exif shooting data is not available for current image.", checkBoxRenderExif, 2000);
            }

            // A box forced to Indeterminate above is not Checked, so RenderExif becomes false
            // whenever EXIF data is missing.
            options.RenderExif = checkBoxRenderExif.CheckState == CheckState.Checked;
        }

        private void checkBoxIncludeCredentials_CheckedChanged(object sender, EventArgs e)
        {
            // options is null before Init, so a change made earlier is not stored.
            if (options != null)
            {
                options.IncludeUserCredentials = checkBoxIncludeCredentials.Checked;
            }
        }

        /// <summary>
        /// Copies the UI values into options, records the loaded file name, runs the selected
        /// module's Export, and only then saves the recent settings.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            if(options == null) { return; }
            BindOptionsFromUI();

            options.LoadedFileName = Path.GetFileName(picture.Location);

            exportSelector.CurrentModule.Export(picture, options);

            StoreRecents();
        }

        private void LoadRecents()
        {
            AnnotateSettings s = AnnotateSettings.Default;
            
            exportSizeChooser1.PreferredExportWidth = s.Export_ExportSize.Width;
            textBoxSizeLimit.Text = s.Export_FileSizeLimit.ToString();
            checkBoxLimitSize.Checked = s.Export_LimitSize;
            checkBoxIncludeCredentials.Checked = s.Export_IncludeCredentials;
            checkBoxRenderExif.Checked = s.Export_IncludeExif;
        }

        /// <summary>
        /// The size limit is saved only when the text parses as an integer. Otherwise the
        /// previously stored limit is kept.
        /// </summary>
        private void StoreRecents()
        {
            AnnotateSettings s = AnnotateSettings.Default;

            s.Export_ExportSize = exportSizeChooser1.ChosenSize;

            int value;
            if (int.TryParse(textBoxSizeLimit.Text, out value))
            {
                s.Export_FileSizeLimit = value;
            }

            s.Export_LimitSize = checkBoxLimitSize.Checked;
            s.Export_IncludeCredentials = checkBoxIncludeCredentials.Checked;
            s.Export_IncludeExif = checkBoxRenderExif.Checked;
            
            s.Export_RecentLayout = comboBoxLayouts.SelectedText;

            s.Save();
        }

        /// <summary>
        /// With the limit on, text that is not a number falls back to 150 (for example "abc" gives
        /// 150). With the limit off, -1 is stored.
        /// </summary>
        private void BindOptionsFromUI()
        {
            // save here as well in case user didn't lose focus
            options.ExportSize = exportSizeChooser1.ChosenSize;
            if (checkBoxLimitSize.Checked)
            {
                int limit;
                if (!int.TryParse(textBoxSizeLimit.Text, out limit))
                {
                    limit = 150;
                }
                options.FileSizeLimit = limit;
            }
            else
            {
                options.FileSizeLimit = -1;
            }

            options.IncludeUserCredentials = checkBoxIncludeCredentials.Checked;
        }

        // Loads the picture, updates it and redraws the preview
        private void ReRenderPreview()
        {
            RedrawImage();

            currentLayout.Layer = layer;
            currentLayout.PerformLayout();
            
            RedrawImage();
        }

        /// <summary>
        /// Does nothing once the picture is closed or disposed. Otherwise the viewport renders the
        /// contents with a border, and the result replaces the picture box image.
        /// </summary>
        private void RedrawImage()
        {
            if(picture == null || picture.IsDisposed)
            {
                return;
            }
            Image i = viewport.DrawWithBorder(picture.Contents);

            smartPictureBox1.Image = i;
        }

        /// <summary>
        /// Skipped until a layout exists and while no open picture is held, because recomputing
        /// margins needs both.
        /// </summary>
        private void SaveAsForm_SizeChanged(object sender, EventArgs e)
        {
            if (currentLayout != null && picture != null && !picture.IsDisposed)
            {
                currentLayout.RecomputeMargins(transform);
                RedrawImage();
            }
        }

        private void ExportDialog_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets the button caption from the current module. Later module changes update the caption
        /// through SelectedModuleChanged.
        /// </summary>
        public void Init(Annotate.Core.Util.Func<IExportSelectionView> view)
        {
            exportSelector = new ExportSelectionController(view);
            exportSelector.SelectedModuleChanged += new EventHandler<TEventArgs<IExportModule>>(exportSelector_SelectedModuleChanged);

            buttonExport.Text = exportSelector.CurrentModule.Verb;
        }

        /// <summary>
        /// Closes the module popup when the control is disabled and shows it again when re-enabled.
        /// Both steps apply only once the selector exists.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (!Enabled)
            {
                if (exportSelector != null)
                {
                    exportSelector.ClosePopup();
                }
            }
            else
            {
                if (exportSelector != null)
                {
                    exportSelector.ShowPopup();
                }
            }
        }

        /// <summary>
        /// Up and Down change the limit in steps of 50. The key is marked handled so the text box
        /// does not process it further.
        /// </summary>
        private void textBoxSizeLimit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                IncrementValue(textBoxSizeLimit, 50);
                e.Handled = true;
            }
            if(e.KeyCode == Keys.Down)
            {
                IncrementValue(textBoxSizeLimit, -50);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Non-numeric text is left unchanged. For example, with a minimum of 100, 120 stepped down
        /// by 50 gives 70, which is raised to 100. The text is written with invariant culture
        /// digits.
        /// </summary>
        private void IncrementValue(TextBox txt, int inc)
        {
            int value;
            if (int.TryParse(txt.Text, out value))
            {
                value += inc;
                value = Math.Max(MinimumJpegSize, value);
                txt.Text = value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        /// <summary>
        /// The layout draws its overlay over the preview image on every repaint of the box.
        /// </summary>
        private void smartPictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if(currentLayout != null)
            {
                currentLayout.Draw(e.Graphics, transform);
            }
        }

        private void smartPictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            InputProcessor.Instance.ProcessMouseDown(e.Location);
        }

        /// <summary>
        /// Mouse moves are forwarded and hit-tested only when a layout exists. Mouse down and up
        /// are always forwarded.
        /// </summary>
        private void smartPictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (currentLayout != null)
            {
                InputProcessor.Instance.ProcessMouseMove(e.Location);
                currentLayout.HighlightTest(e.Location);
            }
        }

        private void smartPictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            InputProcessor.Instance.ProcessMouseUp(e.Location);
        }

        /// <summary>
        /// The designer limits the value to 50 to 300, with 100 as the default. Only the inset
        /// layout is laid out again. The others just repaint.
        /// </summary>
        private void trackBarFontSize_ValueChanged(object sender, EventArgs e)
        {
            currentLayout.FontSize = trackBarFontSize.Value;
            Invalidate();

            if (currentLayout is InsetLayout)
            {
                // insets only working for fixed fonts so we need to recompute
                ReRenderPreview();
            }
        }

        private void comboBoxLayouts_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyLayout((LayoutItem)comboBoxLayouts.SelectedItem);
        }

        /// <summary>
        /// A memento carries font size, panning and zoom from the old layout to the new one. The
        /// old layout is cleared and disabled so that only one layout is active. On the first call,
        /// m is null. The track bar value then overrides the font size, and the list controller is
        /// pointed at the new layout.
        /// </summary>
        private void ApplyLayout(LayoutItem item)
        {
            InteractiveLayoutBase layout = item.Layout;

            // copy properties from old to new layout
            // (fontsize, panning, zoom)
            LayoutMemento m = null;
            if (currentLayout != null)
            {
                m = currentLayout.CreateMemento();
                currentLayout.Clear();
                currentLayout.Enabled = false;
            }

            layout.Enabled = true;
            layout.ApplyMemento(m);

            currentLayout = layout;
            currentLayout.FontSize = trackBarFontSize.Value;

            annListController.Layout = layout;
            
            ReRenderPreview();
        }

        private void buttonExport_MouseEnter(object sender, EventArgs e)
        {
            exportSelector.ShowPopup();
        }

        private void buttonExport_MouseLeave(object sender, EventArgs e)
        {

        }

        private void checkBoxFill_CheckedChanged(object sender, EventArgs e)
        {
            CurrentLayout.FillBox = checkBoxFill.Checked;
        }

        private void checkBoxBorders_CheckedChanged(object sender, EventArgs e)
        {
            CurrentLayout.DrawBoxBorders = checkBoxBorders.Checked;
        }

        /// <summary>
        /// Repaints the picture box at most once per 40 ms interval, and only after something
        /// marked it dirty.
        /// </summary>
        private void timerRepaint_Tick(object sender, EventArgs e)
        {
            if (isDirty)
            {
                smartPictureBox1.Invalidate();
                isDirty = false;
            }
        }

        private void buttonOriginalSize_Click(object sender, EventArgs e)
        {
            exportSizeChooser1.ChooseOriginalSize();
        }

        /// <summary>
        /// Before a layout exists, the checkbox state is not passed on.
        /// </summary>
        private void checkBoxHideColorControls_CheckedChanged(object sender, EventArgs e)
        {
            if (CurrentLayout != null)
            {
                CurrentLayout.EnableColorControls = !checkBoxHideColorControls.Checked;
            }
        }

        #region ================== DISPOSE

        /// <summary>
        /// components are disposed only when disposing is true. The three layouts are disposed on
        /// both paths, and any exception they throw is ignored.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            try
            {
                if (interactiveLayout != null)
                    interactiveLayout.Dispose();
                if (insetLayout != null)
                    insetLayout.Dispose();
                if (arrowLayout != null)
                    arrowLayout.Dispose();
            }
            catch(Exception) { } // occurs when messing with main window after loading image

            base.Dispose(disposing);
        }

        #endregion
    }
}
