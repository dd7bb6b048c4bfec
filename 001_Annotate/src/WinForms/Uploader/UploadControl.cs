using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Annotate.WinForms.Properties;
using Manina.Windows.Forms;
using View = Manina.Windows.Forms.View;
using EvmeLio;
using EvmeLio.UI;
using MRG.Controls.UI;
using Annotate.WinForms.Drawing.ListViewRendering;
using Annotate.WinForms.Uploader.Views;

namespace Annotate.WinForms.Uploader
{
    /// <summary>
    /// Implements the upload view: holds the list of files to send, raises Upload, CancelUpload and
    /// CreateAlbum, and reflects progress and results sent back from any thread.
    /// </summary>
    public class UploadControl : UserControl, IUploadView
    {
        /// <summary>
        /// True only while a target is selected; the upload button also needs a non-empty list.
        /// </summary>
        private bool uploadEnabled;
        /// <summary>
        /// Result of the last finished upload, reused when the size label's link is clicked.
        /// </summary>
        private UploadComplete lastUploadResult;

        private IContainer components;
        private Panel panelBottom;
        private Panel panelTop;
        private LeftPaneButton buttonUpload;
        private ImageListView imageListView1;
        private ProgressBar progressBar;
        private LoadingCircle loadingCircle1;
        private UploadTargetControl uploadTargetControl1;
        private Panel panel1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;
        private Panel panelMiddle;
        private LeftPaneButton buttonClear;
        private Label label1;
        private ComboBox comboBoxView;
        private Panel panelProgress;
        private Label labelStatus;
        private LinkLabel labelSize;
        private LeftPaneButton buttonCancel;
        private Label labelDDHere;
        private LeftPaneButton buttonBrowse;

        private bool UploadEnabled
        {
            get
            {
                return uploadEnabled;
            }

            // Setting true does not enable the button directly: the refresh enables it only when
            // the list has items.
            set
            {
                uploadEnabled = value;
                if (!value)
                {
                    this.buttonUpload.Enabled = false;
                    return;
                }
                OnFileListRefresh();
            }
        }

        /// <summary>
        /// Builds a new list of new Photo objects on every read, in list order.
        /// </summary>
        public List<Photo> Files
        {
            get
            {
                List<Photo> list = new List<Photo>();
                foreach (ImageListViewItem item in imageListView1.Items)
                {
                    list.Add(new Photo(item.FileName));
                }
                return list;
            }
        }

        public UploadOptions Options
        {
            get
            {
                return new UploadOptions
                {
                    Target = uploadTargetControl1.SelectedTarget
                };
            }
        }

        public event EventHandler Upload;
        public event EventHandler CancelUpload;
        public event EventHandler<AlbumInfoEventArgs> CreateAlbum;

        /// <summary>
        /// Photos rejected as too large during the current upload; cleared when an upload starts.
        /// </summary>
        private List<Photo> skipped = new List<Photo>();

        public UploadControl()
        {
            InitializeComponent();

            this.imageListView1.SetFileFilter(GalleryInfo.HasSupportedFileType);

            SetupLoadingCircle();

            this.comboBoxView.Items.AddRange(new object[]{
                new ViewItem(View.Thumbnails, Resources.ThumbnailsView),
                new ViewItem(View.List, Resources.ListView)});
            // Must follow AddRange; selecting index 0 raises SelectedIndexChanged, which switches
            // the list to thumbnails.
            this.comboBoxView.SelectedIndex = 0;
        }

        private void imageListView1_DragEnter(object sender, DragEventArgs e)
        {
            HandleDragEnter(e);
        }

        /// <summary>
        /// Without file-drop data the effect is left as it was; a drop is accepted if any of the
        /// files has a supported type.
        /// </summary>
        private void HandleDragEnter(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (GalleryInfo.ContainsSupportedFileType(files))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Unsupported files are skipped silently; an array with none supported still refreshes the
        /// labels.
        /// </summary>
        private void AddFiles(string[] files)
        {
            foreach (string file in files)
            {
                if (GalleryInfo.HasSupportedFileType(file))
                {
                    imageListView1.Items.Add(new ImageListViewItem(file));
                }
            }

            OnFileListRefresh();
        }

        private void OnFileListRefresh()
        {
            // Callers such as the UploadEnabled setter may run off the UI thread, so the work is
            // moved to it.
            if (InvokeRequired)
            {
                Invoke(new Annotate.Core.Util.Action(OnFileListRefresh));
                return;
            }

            if (imageListView1.Items.Count > 0)
            {
                this.buttonUpload.Enabled = UploadEnabled;
                long totalBytes = SumSize();
                // Clears any link left by a finished upload so the size text is not clickable.
                this.labelSize.LinkArea = new LinkArea(0, 0);
                this.labelSize.Text = string.Format(
                    Resources.UploadSize,
                    FileSizeFormatter.GetFileSizeAsString(totalBytes)
                );
                this.labelSize.Visible = true;
                this.labelDDHere.Visible = false;
            }
            else
            {
                this.buttonUpload.Enabled = false;
                this.labelSize.Visible = false;
                this.labelDDHere.Visible = true;
            }
        }

        /// <summary>
        /// Summed as long so many large files do not overflow.
        /// </summary>
        private long SumSize()
        {
            long total = 0;
            foreach (ImageListViewItem item in this.imageListView1.Items)
            {
                total += item.FileSize;
            }
            return total;
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            OnUpload();
        }

        private void OnUpload()
        {
            if (Upload != null)
            {
                Upload(this, new EventArgs());
            }
        }

        private void OnCancelUpload()
        {
            if (CancelUpload != null)
            {
                CancelUpload(this, new EventArgs());
            }
        }

        private void UploadControl_Load(object sender, EventArgs e)
        {
            ImageListView.ImageListViewRenderer renderer =
                new CustomNoirRenderer();
            this.imageListView1.SetRenderer(renderer);
        }


        public void IndicateUploadInProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new Annotate.Core.Util.Action(IndicateUploadInProgress));
                return;
            }

            // Must run before photos are reported as too large, or the previous upload's list
            // would be shown again.
            skipped.Clear();

            this.uploadTargetControl1.Enabled = false;
            this.panelMiddle.Enabled = false;
            this.progressBar.Visible = true;
            // Brings the progress bar and panel above the list view that shares their panel.
            this.progressBar.BringToFront();
            this.panelProgress.BringToFront();
            this.loadingCircle1.Active = true;
            this.panelProgress.Visible = true;
            this.buttonBrowse.Visible = false;
            this.imageListView1.Enabled = false;
            this.buttonCancel.Text = Resources.Cancel;
            this.buttonCancel.Visible = true;
            this.buttonCancel.Enabled = true;
        }

        public void IndicateUploadComplete(UploadComplete complete)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action<UploadComplete>(IndicateUploadComplete), complete);
                return;
            }

            this.buttonCancel.Visible = false;
            this.uploadTargetControl1.Enabled = true;
            this.panelMiddle.Enabled = true;
            this.loadingCircle1.Active = false;
            this.panelProgress.Visible = false;
            this.buttonBrowse.Visible = true;
            this.progressBar.Visible = false;
            this.imageListView1.Enabled = true;
            // Sets the link text before the list is trimmed; trimming does not refresh the label,
            // so the uploaded size and link stay visible.
            DisplayCompleteMessage(complete);
            UploadComplete.HandleDefaultContinuation(complete, AnnotateSettings.Default.BrowserPath);

            // Keeps only the skipped photos so the user can see what was not sent.
            RemoveAllButSkipped();
            if (skipped.Count > 0)
            {
                using (SkippedItemsForm form = new SkippedItemsForm())
                {
                    form.Items = ToStringArray(skipped.ToArray());
                    form.ShowDialog(this);
                }
            }
        }

        private void RemoveAllButSkipped()
        {
            imageListView1.SuspendLayout();

            // Items are matched by exact path string, FileName against FullPath.
            Set<String> list = new Set<string>();
            foreach (Photo photo in skipped)
            {
                list.Add(photo.FullPath);
            }

            // Collected first because removing from Items while enumerating it would change the
            // collection mid-loop.
            List<ImageListViewItem> itemsToRemove = new List<ImageListViewItem>();
            foreach (ImageListViewItem item in imageListView1.Items)
            {
                if (!list.Contains(item.FileName))
                {
                    itemsToRemove.Add(item);
                }
            }

            foreach (ImageListViewItem item in itemsToRemove)
            {
                imageListView1.Items.Remove(item);
            }

            imageListView1.ResumeLayout();
        }

        private void DisplayCompleteMessage(UploadComplete complete)
        {
            lastUploadResult = complete;
            // With nothing uploaded the label keeps its text, but lastUploadResult is still replaced.
            if (complete.UploadedBytes > 0)
            {
                string uploaded = string.Format(Resources.Uploaded, FileSizeFormatter.GetFileSizeAsString(complete.UploadedBytes));
                string link = Resources.Link;
                this.labelSize.Text = uploaded + " " + link;
                // The link covers only the text after the space; e.g. "Uploaded 2 MB" (13 chars)
                // and "View" give LinkArea(14, 4).
                this.labelSize.LinkArea = new LinkArea(uploaded.Length + 1, link.Length);
            }
        }

        private string[] ToStringArray(Photo[] photos)
        {
            List<string> list = new List<string>();
            foreach (Photo photo in photos)
            {
                list.Add(photo.FullPath);
            }
            return list.ToArray();
        }

        public void SetProgressInfo(int value, int maxValue)
        {
            if (InvokeRequired)
            {
                Invoke(new Annotate.Core.Util.Action<int, int>(SetProgressInfo), value, maxValue);
                return;
            }

            // Maximum is set first so a Value above the old maximum does not throw; Value must
            // stay between 0 and maxValue.
            progressBar.Maximum = maxValue;
            progressBar.Value = value;
        }

        public void DisplayError(Exception exception)
        {
            ApplicationWorkflow.ShowErrorReportingDialog(exception);
        }

        public void IndicateTargetsLoadingInProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new Annotate.Core.Util.Action(IndicateTargetsLoadingInProgress));
                return;
            }

            // Blocks uploading until a target is chosen again after loading.
            UploadEnabled = false;
            this.uploadTargetControl1.IndicateTargetsLoadingInProgress();
        }

        public void SetTargets(UploadTargets targets)
        {
            this.uploadTargetControl1.SetTargets(targets);
        }


        public void IndicateProgress(UploadProgress uploaded)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action<UploadProgress>(IndicateProgress), uploaded);
                return;
            }

            // Percentage is a fraction scaled to 0–100 and truncated, e.g. 0.375 gives 37; without
            // it the raw value and maximum are used.
            if (uploaded.Percentage != null)
            {
                SetProgressInfo((int)((uploaded.Percentage * 100) ?? 0), 100);
            }
            else
            {
                SetProgressInfo(uploaded.Value, uploaded.MaxValue);
            }
            this.labelStatus.Text = string.Format(
                Resources.UploadStatusMessage,
                uploaded.Photo.FileNameWithoutPath,
                uploaded.GetProgressStatusMessage()
            );
        }

        public void IndicatePhotoExceedsSize(Photo photo)
        {
            if (InvokeRequired)
            {
                Invoke(new System.Action<Photo>(IndicatePhotoExceedsSize), photo);
                return;
            }

            // Only collected here; the list is shown when the upload completes.
            skipped.Add(photo);
        }

        public void ShowDialog()
        {
        }

        private void InvokeCreateAlbum(AlbumInfoEventArgs e)
        {
            if (CreateAlbum != null)
            {
                CreateAlbum(this, e);
            }
        }

        private void uploadTargetControl1_SelectedTargetChanged(object sender, EventArgs e)
        {
            // A null target means nothing is selected, which disables uploading.
            UploadEnabled = uploadTargetControl1.SelectedTarget != null;
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveAllItems();
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            RemoveAllItems();
        }

        private void RemoveSelectedItems()
        {
            imageListView1.SuspendLayout();
            ImageListView.ImageListViewSelectedItemCollection collection = this.imageListView1.SelectedItems;
            foreach (ImageListViewItem item in new List<ImageListViewItem>(collection))
            {
                this.imageListView1.Items.Remove(item);
            }
            this.imageListView1.ResumeLayout(true);
            OnFileListRefresh();
        }

        private void RemoveAllItems()
        {
            if (imageListView1.Items.Count > 0)
            {
                this.imageListView1.Items.Clear();
                OnFileListRefresh();
            }
        }

        private void comboBoxView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ViewItem item = this.comboBoxView.SelectedItem as ViewItem;
            if (item != null)
            {
                this.imageListView1.View = item.View;
                // The drop hint only shows in thumbnail view with an empty list.
                this.labelDDHere.Visible = item.View == View.Thumbnails
                    && this.imageListView1.Items.Count == 0;
            }
        }

        private void SetupLoadingCircle()
        {
            // Custom is set first so the values below are the ones in effect instead of the
            // designer's MacOSX preset.
            loadingCircle1.StylePreset = LoadingCircle.StylePresets.Custom;
            loadingCircle1.NumberSpoke = 9;
            loadingCircle1.SpokeThickness = 7;
            loadingCircle1.InnerCircleRadius = 20;
            loadingCircle1.OuterCircleRadius = 22;
            loadingCircle1.RotationSpeed = 222;
        }

        public void LoadFiles(string[] filenames)
        {
            AddFiles(filenames);
        }

        /// <summary>
        /// Adds nothing itself; it only refreshes the size label and buttons after the drop.
        /// </summary>
        private void imageListView1_DragDrop(object sender, DragEventArgs e)
        {
            OnFileListRefresh();
        }

        private void labelSize_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UploadComplete.HandleDefaultContinuation(lastUploadResult, AnnotateSettings.Default.BrowserPath);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Reset to the normal caption at the start of the next upload.
            this.buttonCancel.Text = Resources.Cancelling;
            OnCancelUpload();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = Resources.JpegFilenameFilter;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string[] files = dialog.FileNames;
                    AddFiles(files);
                }
            }
        }

        /// <summary>
        /// Passes a null target ID when no target is selected, along with the paths in list order.
        /// </summary>
        public void SaveState(Annotate.Core.Util.Action<string, string[]> action)
        {
            ImageListView.ImageListViewItemCollection items = imageListView1.Items;
            List<string> itemList = new List<string>();
            foreach (ImageListViewItem item in items)
            {
                itemList.Add(item.FileName);
            }
            UploadTarget target = uploadTargetControl1.SelectedTarget;
            action(target == null ? null : target.ID, itemList.ToArray());
        }

        public void SetSelectedTarget(string targetID)
        {
            this.uploadTargetControl1.SetSelectedTarget(targetID);
        }

        private void uploadTargetControl1_CreateAlbum(object sender, EventArgs e)
        {
            AskAndCreateAlbum();
        }

        private void AskAndCreateAlbum()
        {
            AlbumInfo albumInfo = AskForAlbumInfo();
            if (albumInfo != null)
            {
                // The name is shown before CreateAlbum is raised so the selection reflects the new
                // album while it is created.
                this.uploadTargetControl1.SetSelectedTargetName(albumInfo.Name);
                InvokeCreateAlbum(new AlbumInfoEventArgs(albumInfo));
            }
        }

        /// <summary>
        /// Returns null when the dialog is not confirmed with OK.
        /// </summary>
        private AlbumInfo AskForAlbumInfo()
        {
            using (AlbumInfoDialog dialog = new AlbumInfoDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.AlbumInfo;
                }
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UploadControl));
            this.panelBottom = new Panel();
            this.labelDDHere = new Label();
            this.panelProgress = new Panel();
            this.labelStatus = new Label();
            this.loadingCircle1 = new LoadingCircle();
            this.progressBar = new ProgressBar();
            this.imageListView1 = new ImageListView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.clearToolStripMenuItem = new ToolStripMenuItem();
            this.panelTop = new Panel();
            this.uploadTargetControl1 = new UploadTargetControl();
            this.panel1 = new Panel();
            this.buttonCancel = new LeftPaneButton();
            this.buttonUpload = new LeftPaneButton();
            this.panelMiddle = new Panel();
            this.buttonBrowse = new LeftPaneButton();
            this.labelSize = new LinkLabel();
            this.buttonClear = new LeftPaneButton();
            this.label1 = new Label();
            this.comboBoxView = new ComboBox();
            this.panelBottom.SuspendLayout();
            this.panelProgress.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.AccessibleDescription = null;
            this.panelBottom.AccessibleName = null;
            this.panelBottom.AllowDrop = true;
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.BackgroundImage = null;
            this.panelBottom.Controls.Add(this.labelDDHere);
            this.panelBottom.Controls.Add(this.panelProgress);
            this.panelBottom.Controls.Add(this.progressBar);
            this.panelBottom.Controls.Add(this.imageListView1);
            this.panelBottom.Font = null;
            this.panelBottom.Name = "panelBottom";
            // 
            // labelDDHere
            // 
            this.labelDDHere.AccessibleDescription = null;
            this.labelDDHere.AccessibleName = null;
            resources.ApplyResources(this.labelDDHere, "labelDDHere");
            this.labelDDHere.BackColor = Color.Transparent;
            this.labelDDHere.ForeColor = Color.White;
            this.labelDDHere.Name = "labelDDHere";
            // 
            // panelProgress
            // 
            this.panelProgress.AccessibleDescription = null;
            this.panelProgress.AccessibleName = null;
            resources.ApplyResources(this.panelProgress, "panelProgress");
            this.panelProgress.BackgroundImage = null;
            this.panelProgress.Controls.Add(this.labelStatus);
            this.panelProgress.Controls.Add(this.loadingCircle1);
            this.panelProgress.Font = null;
            this.panelProgress.Name = "panelProgress";
            // 
            // labelStatus
            // 
            this.labelStatus.AccessibleDescription = null;
            this.labelStatus.AccessibleName = null;
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.AutoEllipsis = true;
            this.labelStatus.Font = null;
            this.labelStatus.Name = "labelStatus";
            // 
            // loadingCircle1
            // 
            this.loadingCircle1.AccessibleDescription = null;
            this.loadingCircle1.AccessibleName = null;
            this.loadingCircle1.Active = false;
            resources.ApplyResources(this.loadingCircle1, "loadingCircle1");
            this.loadingCircle1.BackColor = Color.Transparent;
            this.loadingCircle1.BackgroundImage = null;
            this.loadingCircle1.Color = Color.Green;
            this.loadingCircle1.Font = null;
            this.loadingCircle1.InnerCircleRadius = 5;
            this.loadingCircle1.Name = "loadingCircle1";
            this.loadingCircle1.NumberSpoke = 12;
            this.loadingCircle1.OuterCircleRadius = 11;
            this.loadingCircle1.RotationSpeed = 333;
            this.loadingCircle1.SpokeThickness = 2;
            this.loadingCircle1.StylePreset = LoadingCircle.StylePresets.MacOSX;
            // 
            // progressBar
            // 
            this.progressBar.AccessibleDescription = null;
            this.progressBar.AccessibleName = null;
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackgroundImage = null;
            this.progressBar.Font = null;
            this.progressBar.Name = "progressBar";
            // 
            // imageListView1
            // 
            this.imageListView1.AccessibleDescription = null;
            this.imageListView1.AccessibleName = null;
            this.imageListView1.AllowDrag = true;
            this.imageListView1.AllowDrop = true;
            resources.ApplyResources(this.imageListView1, "imageListView1");
            this.imageListView1.BackgroundImage = null;
            this.imageListView1.BorderStyle = BorderStyle.None;
            this.imageListView1.ContextMenuStrip = this.contextMenuStrip1;
            this.imageListView1.DefaultImage = (Image)resources.GetObject("imageListView1.DefaultImage");
            this.imageListView1.ErrorImage = (Image)resources.GetObject("imageListView1.ErrorImage");
            this.imageListView1.Font = null;
            this.imageListView1.HeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.imageListView1.Name = "imageListView1";
            this.imageListView1.Text = null;
            this.imageListView1.DragDrop += new DragEventHandler(this.imageListView1_DragDrop);
            this.imageListView1.DragEnter += new DragEventHandler(this.imageListView1_DragEnter);
            this.imageListView1.SetColumnHeader(ColumnType.Name, 222, 0, true);
            this.imageListView1.SetColumnHeader(ColumnType.EquipmentModel, 100, 11, true);
            this.imageListView1.SetColumnHeader(ColumnType.DateTaken, 100, 12, true);
            this.imageListView1.SetColumnHeader(ColumnType.UserComment, 100, 20, true);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.AccessibleDescription = null;
            this.contextMenuStrip1.AccessibleName = null;
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.BackgroundImage = null;
            this.contextMenuStrip1.Font = null;
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.clearToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.AccessibleDescription = null;
            this.removeToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            this.removeToolStripMenuItem.BackgroundImage = null;
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.removeToolStripMenuItem.Click += new EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.AccessibleDescription = null;
            this.clearToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.BackgroundImage = null;
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.clearToolStripMenuItem.Click += new EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // panelTop
            // 
            this.panelTop.AccessibleDescription = null;
            this.panelTop.AccessibleName = null;
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.BackgroundImage = null;
            this.panelTop.Controls.Add(this.uploadTargetControl1);
            this.panelTop.Controls.Add(this.panel1);
            this.panelTop.Controls.Add(this.panelMiddle);
            this.panelTop.Font = null;
            this.panelTop.Name = "panelTop";
            // 
            // uploadTargetControl1
            // 
            this.uploadTargetControl1.AccessibleDescription = null;
            this.uploadTargetControl1.AccessibleName = null;
            this.uploadTargetControl1.AllowCreateAlbum = true;
            resources.ApplyResources(this.uploadTargetControl1, "uploadTargetControl1");
            this.uploadTargetControl1.BackgroundImage = null;
            this.uploadTargetControl1.Name = "uploadTargetControl1";
            this.uploadTargetControl1.CreateAlbum += new EventHandler(this.uploadTargetControl1_CreateAlbum);
            this.uploadTargetControl1.SelectedTargetChanged += new EventHandler(this.uploadTargetControl1_SelectedTargetChanged);
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonUpload);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = Color.DarkGray;
            this.buttonCancel.FlatAppearance.BorderColor = Color.DimGray;
            this.buttonCancel.Font = null;
            this.buttonCancel.ForeColor = Color.LightGray;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonUpload
            // 
            this.buttonUpload.AccessibleDescription = null;
            this.buttonUpload.AccessibleName = null;
            resources.ApplyResources(this.buttonUpload, "buttonUpload");
            this.buttonUpload.BackColor = Color.DarkGray;
            this.buttonUpload.FlatAppearance.BorderColor = Color.DimGray;
            this.buttonUpload.Font = null;
            this.buttonUpload.ForeColor = Color.LightGray;
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new EventHandler(this.buttonUpload_Click);
            // 
            // panelMiddle
            // 
            this.panelMiddle.AccessibleDescription = null;
            this.panelMiddle.AccessibleName = null;
            resources.ApplyResources(this.panelMiddle, "panelMiddle");
            this.panelMiddle.BackgroundImage = null;
            this.panelMiddle.Controls.Add(this.buttonBrowse);
            this.panelMiddle.Controls.Add(this.labelSize);
            this.panelMiddle.Controls.Add(this.buttonClear);
            this.panelMiddle.Controls.Add(this.label1);
            this.panelMiddle.Controls.Add(this.comboBoxView);
            this.panelMiddle.Font = null;
            this.panelMiddle.Name = "panelMiddle";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.AccessibleDescription = null;
            this.buttonBrowse.AccessibleName = null;
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.BackColor = Color.DarkGray;
            this.buttonBrowse.FlatAppearance.BorderColor = Color.DimGray;
            this.buttonBrowse.Font = null;
            this.buttonBrowse.ForeColor = Color.LightGray;
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // labelSize
            // 
            this.labelSize.AccessibleDescription = null;
            this.labelSize.AccessibleName = null;
            resources.ApplyResources(this.labelSize, "labelSize");
            this.labelSize.Font = null;
            this.labelSize.LinkColor = Color.White;
            this.labelSize.Name = "labelSize";
            this.labelSize.VisitedLinkColor = Color.White;
            this.labelSize.LinkClicked += new LinkLabelLinkClickedEventHandler(this.labelSize_LinkClicked);
            // 
            // buttonClear
            // 
            this.buttonClear.AccessibleDescription = null;
            this.buttonClear.AccessibleName = null;
            resources.ApplyResources(this.buttonClear, "buttonClear");
            this.buttonClear.BackColor = Color.DarkGray;
            this.buttonClear.FlatAppearance.BorderColor = Color.DimGray;
            this.buttonClear.Font = null;
            this.buttonClear.ForeColor = Color.LightGray;
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new EventHandler(this.buttonClear_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // comboBoxView
            // 
            this.comboBoxView.AccessibleDescription = null;
            this.comboBoxView.AccessibleName = null;
            resources.ApplyResources(this.comboBoxView, "comboBoxView");
            this.comboBoxView.BackgroundImage = null;
            this.comboBoxView.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxView.Font = null;
            this.comboBoxView.FormattingEnabled = true;
            this.comboBoxView.Name = "comboBoxView";
            this.comboBoxView.SelectedIndexChanged += new EventHandler(this.comboBoxView_SelectedIndexChanged);
            // 
            // UploadControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.MinimumSize = new Size(484, 284);
            this.Name = "UploadControl";
            this.Load += new EventHandler(this.UploadControl_Load);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.panelProgress.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.panelMiddle.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
