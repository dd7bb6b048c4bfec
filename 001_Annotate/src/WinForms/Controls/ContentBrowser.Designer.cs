namespace Annotate.WinForms.Controls
{
    partial class ContentBrowser
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentBrowser));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelFull = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.searchBar1 = new Annotate.WinForms.Controls.Search.QuickSearchBar();
            this.folderBrowser1 = new Annotate.WinForms.Controls.FolderBrowser();
            this.imageListView1 = new Manina.Windows.Forms.ImageListView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.annotateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadToGarnolioGalleriesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelStatus = new System.Windows.Forms.Label();
            this.panelFull.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFull
            // 
            resources.ApplyResources(this.panelFull, "panelFull");
            this.panelFull.Controls.Add(this.imageListView1);
            this.panelFull.Controls.Add(this.labelStatus);
            this.panelFull.Controls.Add(this.panel1);
            this.panelFull.Controls.Add(this.splitter1);
            this.panelFull.Controls.Add(this.panelLeft);
            this.panelFull.Name = "panelFull";
            this.toolTip1.SetToolTip(this.panelFull, resources.GetString("panelFull.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.searchBar1);
            this.panel1.Name = "panel1";
            this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.BackColor = System.Drawing.Color.Gray;
            this.splitter1.MinimumSize = new System.Drawing.Size(2, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            this.toolTip1.SetToolTip(this.splitter1, resources.GetString("splitter1.ToolTip"));
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Controls.Add(this.folderBrowser1);
            this.panelLeft.MinimumSize = new System.Drawing.Size(150, 0);
            this.panelLeft.Name = "panelLeft";
            this.toolTip1.SetToolTip(this.panelLeft, resources.GetString("panelLeft.ToolTip"));
            // 
            // searchBar1
            // 
            resources.ApplyResources(this.searchBar1, "searchBar1");
            this.searchBar1.Name = "searchBar1";
            this.toolTip1.SetToolTip(this.searchBar1, resources.GetString("searchBar1.ToolTip"));
            // 
            // folderBrowser1
            // 
            resources.ApplyResources(this.folderBrowser1, "folderBrowser1");
            this.folderBrowser1.Name = "folderBrowser1";
            this.toolTip1.SetToolTip(this.folderBrowser1, resources.GetString("folderBrowser1.ToolTip"));
            // 
            // imageListView1
            // 
            this.imageListView1.AllowDrag = true;
            resources.ApplyResources(this.imageListView1, "imageListView1");
            this.imageListView1.BackColor = System.Drawing.Color.Black;
            this.imageListView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageListView1.CacheLimit = "30MB";
            this.imageListView1.ContextMenuStrip = this.contextMenuStrip1;
            this.imageListView1.DefaultImage = ((System.Drawing.Image)(resources.GetObject("imageListView1.DefaultImage")));
            this.imageListView1.ErrorImage = ((System.Drawing.Image)(resources.GetObject("imageListView1.ErrorImage")));
            this.imageListView1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imageListView1.Name = "imageListView1";
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(0)), 222, 0, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(17)), 100, 17, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(16)), 100, 16, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(14)), 100, 14, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(15)), 100, 15, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(11)), 100, 11, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(12)), 100, 12, true);
            this.imageListView1.SetColumnHeader(((Manina.Windows.Forms.ColumnType)(20)), 100, 20, true);
            this.imageListView1.Text = null;
            this.toolTip1.SetToolTip(this.imageListView1, resources.GetString("imageListView1.ToolTip"));
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.annotateToolStripMenuItem,
            this.uploadToGarnolioGalleriesToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.toolTip1.SetToolTip(this.contextMenuStrip1, resources.GetString("contextMenuStrip1.ToolTip"));
            // 
            // annotateToolStripMenuItem
            // 
            resources.ApplyResources(this.annotateToolStripMenuItem, "annotateToolStripMenuItem");
            this.annotateToolStripMenuItem.Name = "annotateToolStripMenuItem";
            this.annotateToolStripMenuItem.Click += new System.EventHandler(this.annotateToolStripMenuItem_Click);
            // 
            // uploadToGarnolioGalleriesToolStripMenuItem
            // 
            resources.ApplyResources(this.uploadToGarnolioGalleriesToolStripMenuItem, "uploadToGarnolioGalleriesToolStripMenuItem");
            this.uploadToGarnolioGalleriesToolStripMenuItem.Image = global::Annotate.WinForms.Properties.Resources.GarnolioFavicon;
            this.uploadToGarnolioGalleriesToolStripMenuItem.Name = "uploadToGarnolioGalleriesToolStripMenuItem";
            this.uploadToGarnolioGalleriesToolStripMenuItem.Click += new System.EventHandler(this.uploadToGarnolioGalleriesToolStripMenuItem_Click);
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.ForeColor = System.Drawing.Color.White;
            this.labelStatus.Name = "labelStatus";
            this.toolTip1.SetToolTip(this.labelStatus, resources.GetString("labelStatus.ToolTip"));
            // 
            // ContentBrowser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFull);
            this.Name = "ContentBrowser";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.ContentBrowser_Load);
            this.panelFull.ResumeLayout(false);
            this.panelFull.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelFull;
        private System.Windows.Forms.Panel panelLeft;
        private FolderBrowser folderBrowser1;
        private System.Windows.Forms.Splitter splitter1;
        private Manina.Windows.Forms.ImageListView imageListView1;
        private Search.QuickSearchBar searchBar1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem uploadToGarnolioGalleriesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem annotateToolStripMenuItem;
        private System.Windows.Forms.Label labelStatus;

    }
}
