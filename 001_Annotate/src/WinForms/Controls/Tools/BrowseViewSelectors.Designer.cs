namespace Annotate.WinForms.Controls.Tools
{
    partial class BrowseViewSelectors
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseViewSelectors));
            this.toolPane = new Annotate.WinForms.Controls.Tools.Tool();
            this.toolThumbs = new Annotate.WinForms.Controls.Tools.Tool();
            this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
            this.toolDetails = new Annotate.WinForms.Controls.Tools.Tool();
            this.SuspendLayout();
            // 
            // toolPane
            // 
            this.toolPane.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolPane.ActiveImage")));
            resources.ApplyResources(this.toolPane, "toolPane");
            this.toolPane.BackColor = System.Drawing.Color.Transparent;
            this.toolPane.Group = "BrowseViewSelectors";
            this.toolPane.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolPane.HoverImage")));
            this.toolPane.Image = ((System.Drawing.Image)(resources.GetObject("toolPane.Image")));
            this.toolPane.IsSelected = false;
            this.toolPane.Name = "toolPane";
            this.toolPane.Tag = "BrowsePane";
            this.toolTipHint.SetToolTip(this.toolPane, resources.GetString("toolPane.ToolTip"));
            // 
            // toolThumbs
            // 
            this.toolThumbs.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolThumbs.ActiveImage")));
            resources.ApplyResources(this.toolThumbs, "toolThumbs");
            this.toolThumbs.BackColor = System.Drawing.Color.Transparent;
            this.toolThumbs.Group = "BrowseViewSelectors";
            this.toolThumbs.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolThumbs.HoverImage")));
            this.toolThumbs.Image = ((System.Drawing.Image)(resources.GetObject("toolThumbs.Image")));
            this.toolThumbs.IsSelected = false;
            this.toolThumbs.Name = "toolThumbs";
            this.toolThumbs.Tag = "BrowseThumbs";
            this.toolTipHint.SetToolTip(this.toolThumbs, resources.GetString("toolThumbs.ToolTip"));
            // 
            // toolDetails
            // 
            this.toolDetails.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolDetails.ActiveImage")));
            resources.ApplyResources(this.toolDetails, "toolDetails");
            this.toolDetails.BackColor = System.Drawing.Color.Transparent;
            this.toolDetails.Group = "BrowseViewSelectors";
            this.toolDetails.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolDetails.HoverImage")));
            this.toolDetails.Image = ((System.Drawing.Image)(resources.GetObject("toolDetails.Image")));
            this.toolDetails.IsSelected = false;
            this.toolDetails.Name = "toolDetails";
            this.toolDetails.Tag = "BrowseDetails";
            this.toolTipHint.SetToolTip(this.toolDetails, resources.GetString("toolDetails.ToolTip"));
            this.toolDetails.Load += new System.EventHandler(this.toolDetails_Load);
            // 
            // BrowseViewSelectors
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.toolDetails);
            this.Controls.Add(this.toolPane);
            this.Controls.Add(this.toolThumbs);
            this.Name = "BrowseViewSelectors";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        private Tool toolPane;
        private System.Windows.Forms.ToolTip toolTipHint;
        private Tool toolThumbs;
        private Tool toolDetails;
    }
}
