namespace Annotate.WinForms.Controls.Tools
{
    partial class ClipboardTools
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClipboardTools));
            this.toolCopy = new Annotate.WinForms.Controls.Tools.Tool();
            this.toolPaste = new Annotate.WinForms.Controls.Tools.Tool();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipError = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolCopy
            // 
            this.toolCopy.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolCopy.ActiveImage")));
            resources.ApplyResources(this.toolCopy, "toolCopy");
            this.toolCopy.BackColor = System.Drawing.Color.Transparent;
            this.toolCopy.Group = "Clipboard";
            this.toolCopy.HoverIfSelected = true;
            this.toolCopy.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolCopy.HoverImage")));
            this.toolCopy.Image = ((System.Drawing.Image)(resources.GetObject("toolCopy.Image")));
            this.toolCopy.IsPersistentCommand = true;
            this.toolCopy.IsSelected = false;
            this.toolCopy.Name = "toolCopy";
            this.toolCopy.Tag = "CopyAnnotations";
            this.toolTip1.SetToolTip(this.toolCopy, resources.GetString("toolCopy.ToolTip"));
            // 
            // toolPaste
            // 
            this.toolPaste.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolPaste.ActiveImage")));
            resources.ApplyResources(this.toolPaste, "toolPaste");
            this.toolPaste.BackColor = System.Drawing.Color.Transparent;
            this.toolPaste.Group = "Clipboard";
            this.toolPaste.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolPaste.HoverImage")));
            this.toolPaste.Image = ((System.Drawing.Image)(resources.GetObject("toolPaste.Image")));
            this.toolPaste.IsSelectable = false;
            this.toolPaste.IsSelected = false;
            this.toolPaste.Name = "toolPaste";
            this.toolPaste.Tag = "PasteAnnotations";
            this.toolTip1.SetToolTip(this.toolPaste, resources.GetString("toolPaste.ToolTip"));
            // 
            // toolTipError
            // 
            this.toolTipError.IsBalloon = true;
            this.toolTipError.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            // 
            // ClipboardTools
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.toolPaste);
            this.Controls.Add(this.toolCopy);
            this.Name = "ClipboardTools";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        private Tool toolCopy;
        private Tool toolPaste;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTipError;
    }
}
