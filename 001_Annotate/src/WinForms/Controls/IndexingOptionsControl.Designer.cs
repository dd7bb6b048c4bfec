namespace Annotate.WinForms.Controls
{
    partial class IndexingOptionsControl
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
            Annotate.WinForms.Search.FileIndexer.Instance.Progress -= Instance_Progress;
            Annotate.WinForms.Search.FileIndexer.Instance.Finished -= Instance_Finished;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexingOptionsControl));
            this.labelRunIndexing = new System.Windows.Forms.Label();
            this.checkBoxEnableIndex = new System.Windows.Forms.CheckBox();
            this.listBoxFolders = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelIndexingStatus = new System.Windows.Forms.Label();
            this.buttonPurge = new Annotate.WinForms.Controls.LeftPaneButton();
            this.buttonAddFolder = new Annotate.WinForms.Controls.LeftPaneButton();
            this.SuspendLayout();
            // 
            // labelRunIndexing
            // 
            resources.ApplyResources(this.labelRunIndexing, "labelRunIndexing");
            this.labelRunIndexing.Name = "labelRunIndexing";
            // 
            // checkBoxEnableIndex
            // 
            resources.ApplyResources(this.checkBoxEnableIndex, "checkBoxEnableIndex");
            this.checkBoxEnableIndex.Name = "checkBoxEnableIndex";
            this.checkBoxEnableIndex.UseVisualStyleBackColor = true;
            this.checkBoxEnableIndex.CheckedChanged += new System.EventHandler(this.checkBoxEnableIndex_CheckedChanged);
            // 
            // listBoxFolders
            // 
            resources.ApplyResources(this.listBoxFolders, "listBoxFolders");
            this.listBoxFolders.FormattingEnabled = true;
            this.listBoxFolders.Name = "listBoxFolders";
            this.listBoxFolders.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listBoxFolders_KeyUp);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelIndexingStatus
            // 
            resources.ApplyResources(this.labelIndexingStatus, "labelIndexingStatus");
            this.labelIndexingStatus.Name = "labelIndexingStatus";
            // 
            // buttonPurge
            // 
            resources.ApplyResources(this.buttonPurge, "buttonPurge");
            this.buttonPurge.BackColor = System.Drawing.Color.DarkGray;
            this.buttonPurge.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonPurge.ForeColor = System.Drawing.Color.LightGray;
            this.buttonPurge.Name = "buttonPurge";
            this.buttonPurge.UseVisualStyleBackColor = true;
            this.buttonPurge.Click += new System.EventHandler(this.buttonPurge_Click);
            // 
            // buttonAddFolder
            // 
            this.buttonAddFolder.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.buttonAddFolder, "buttonAddFolder");
            this.buttonAddFolder.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonAddFolder.ForeColor = System.Drawing.Color.LightGray;
            this.buttonAddFolder.Name = "buttonAddFolder";
            this.buttonAddFolder.UseVisualStyleBackColor = true;
            this.buttonAddFolder.Click += new System.EventHandler(this.buttonAddFolder_Click);
            // 
            // IndexingOptionsControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.buttonPurge);
            this.Controls.Add(this.labelIndexingStatus);
            this.Controls.Add(this.buttonAddFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBoxFolders);
            this.Controls.Add(this.checkBoxEnableIndex);
            this.Controls.Add(this.labelRunIndexing);
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "IndexingOptionsControl";
            this.Load += new System.EventHandler(this.IndexingOptionsControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelRunIndexing;
        private System.Windows.Forms.CheckBox checkBoxEnableIndex;
        private System.Windows.Forms.ListBox listBoxFolders;
        private System.Windows.Forms.Label label1;
        private LeftPaneButton buttonAddFolder;
        private System.Windows.Forms.Label labelIndexingStatus;
        private LeftPaneButton buttonPurge;
    }
}
