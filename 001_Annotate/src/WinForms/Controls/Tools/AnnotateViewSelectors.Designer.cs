namespace Annotate.WinForms.Controls.Tools
{
    partial class AnnotateViewSelectors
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotateViewSelectors));
            this.toolEditMode = new Annotate.WinForms.Controls.Tools.Tool();
            this.toolViewMode = new Annotate.WinForms.Controls.Tools.Tool();
            this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolEditMode
            // 
            this.toolEditMode.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolEditMode.ActiveImage")));
            resources.ApplyResources(this.toolEditMode, "toolEditMode");
            this.toolEditMode.BackColor = System.Drawing.Color.Transparent;
            this.toolEditMode.Group = "AnnotateViewSelectors";
            this.toolEditMode.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolEditMode.HoverImage")));
            this.toolEditMode.Image = ((System.Drawing.Image)(resources.GetObject("toolEditMode.Image")));
            this.toolEditMode.IsSelected = false;
            this.toolEditMode.Name = "toolEditMode";
            this.toolEditMode.Tag = "AnnotationEdit";
            this.toolTipHint.SetToolTip(this.toolEditMode, resources.GetString("toolEditMode.ToolTip"));
            // 
            // toolViewMode
            // 
            this.toolViewMode.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolViewMode.ActiveImage")));
            resources.ApplyResources(this.toolViewMode, "toolViewMode");
            this.toolViewMode.BackColor = System.Drawing.Color.Transparent;
            this.toolViewMode.Group = "AnnotateViewSelectors";
            this.toolViewMode.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolViewMode.HoverImage")));
            this.toolViewMode.Image = ((System.Drawing.Image)(resources.GetObject("toolViewMode.Image")));
            this.toolViewMode.IsSelected = false;
            this.toolViewMode.Name = "toolViewMode";
            this.toolViewMode.Tag = "AnnotationView";
            this.toolTipHint.SetToolTip(this.toolViewMode, resources.GetString("toolViewMode.ToolTip"));
            // 
            // AnnotateViewSelectors
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.toolViewMode);
            this.Controls.Add(this.toolEditMode);
            this.Name = "AnnotateViewSelectors";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        private Tool toolEditMode;
        private Tool toolViewMode;
        private System.Windows.Forms.ToolTip toolTipHint;
    }
}
