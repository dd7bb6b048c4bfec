namespace Annotate.WinForms
{
    partial class ExportDialog
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
            this.checkBoxRenderExif = new System.Windows.Forms.CheckBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelImage = new System.Windows.Forms.Panel();
            this.smartPictureBox1 = new Annotate.WinForms.Controls.SmartPictureBoxBase();
            this.panelAnnotationList = new System.Windows.Forms.Panel();
            this.annotationList1 = new Annotate.WinForms.Controls.AnnotationList();
            this.panelTop = new System.Windows.Forms.Panel();
            this.checkBoxHideColorControls = new System.Windows.Forms.CheckBox();
            this.buttonOriginalSize = new Annotate.WinForms.Controls.LeftPaneButton();
            this.checkBoxBorders = new System.Windows.Forms.CheckBox();
            this.checkBoxFill = new System.Windows.Forms.CheckBox();
            this.panelBlack = new System.Windows.Forms.Panel();
            this.buttonExport = new Annotate.WinForms.Controls.LeftPaneButton();
            this.labelLayout = new System.Windows.Forms.Label();
            this.comboBoxLayouts = new System.Windows.Forms.ComboBox();
            this.trackBarFontSize = new System.Windows.Forms.TrackBar();
            this.labelFont = new System.Windows.Forms.Label();
            this.panelSizeLimit = new System.Windows.Forms.Panel();
            this.labelKB = new System.Windows.Forms.Label();
            this.textBoxSizeLimit = new System.Windows.Forms.TextBox();
            this.checkBoxLimitSize = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeCredentials = new System.Windows.Forms.CheckBox();
            this.exportSizeChooser1 = new Annotate.WinForms.Controls.ExportSizeChooser();
            this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipAlert = new System.Windows.Forms.ToolTip(this.components);
            this.timerRepaint = new System.Windows.Forms.Timer(this.components);
            this.panelBottom.SuspendLayout();
            this.panelImage.SuspendLayout();
            this.panelAnnotationList.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBlack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFontSize)).BeginInit();
            this.panelSizeLimit.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxRenderExif
            // 
            resources.ApplyResources(this.checkBoxRenderExif, "checkBoxRenderExif");
            this.checkBoxRenderExif.Name = "checkBoxRenderExif";
            this.toolTipAlert.SetToolTip(this.checkBoxRenderExif, resources.GetString("checkBoxRenderExif.ToolTip"));
            this.toolTipHint.SetToolTip(this.checkBoxRenderExif, resources.GetString("checkBoxRenderExif.ToolTip1"));
            this.checkBoxRenderExif.UseVisualStyleBackColor = true;
            this.checkBoxRenderExif.CheckedChanged += new System.EventHandler(this.checkBoxRenderExif_CheckedChanged);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelImage);
            this.panelBottom.Controls.Add(this.panelAnnotationList);
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Name = "panelBottom";
            // 
            // panelImage
            // 
            this.panelImage.Controls.Add(this.smartPictureBox1);
            resources.ApplyResources(this.panelImage, "panelImage");
            this.panelImage.Name = "panelImage";
            // 
            // smartPictureBox1
            // 
            this.smartPictureBox1.AutoAdjustSizeMode = false;
            this.smartPictureBox1.BackColor = System.Drawing.Color.Gray;
            resources.ApplyResources(this.smartPictureBox1, "smartPictureBox1");
            this.smartPictureBox1.EnablePanning = false;
            this.smartPictureBox1.Image = null;
            this.smartPictureBox1.Name = "smartPictureBox1";
            this.smartPictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.smartPictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.smartPictureBox1_Paint);
            this.smartPictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.smartPictureBox1_MouseMove);
            this.smartPictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.smartPictureBox1_MouseUp);
            this.smartPictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.smartPictureBox1_MouseDown);
            // 
            // panelAnnotationList
            // 
            this.panelAnnotationList.Controls.Add(this.annotationList1);
            resources.ApplyResources(this.panelAnnotationList, "panelAnnotationList");
            this.panelAnnotationList.Name = "panelAnnotationList";
            // 
            // annotationList1
            // 
            this.annotationList1.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.annotationList1, "annotationList1");
            this.annotationList1.Editable = false;
            this.annotationList1.HeaderText = "";
            this.annotationList1.LayerView = null;
            this.annotationList1.Name = "annotationList1";
            this.annotationList1.Picture = null;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.checkBoxHideColorControls);
            this.panelTop.Controls.Add(this.buttonOriginalSize);
            this.panelTop.Controls.Add(this.checkBoxBorders);
            this.panelTop.Controls.Add(this.checkBoxFill);
            this.panelTop.Controls.Add(this.panelBlack);
            this.panelTop.Controls.Add(this.labelLayout);
            this.panelTop.Controls.Add(this.comboBoxLayouts);
            this.panelTop.Controls.Add(this.trackBarFontSize);
            this.panelTop.Controls.Add(this.labelFont);
            this.panelTop.Controls.Add(this.panelSizeLimit);
            this.panelTop.Controls.Add(this.checkBoxIncludeCredentials);
            this.panelTop.Controls.Add(this.exportSizeChooser1);
            this.panelTop.Controls.Add(this.checkBoxRenderExif);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // checkBoxHideColorControls
            // 
            resources.ApplyResources(this.checkBoxHideColorControls, "checkBoxHideColorControls");
            this.checkBoxHideColorControls.Name = "checkBoxHideColorControls";
            this.toolTipAlert.SetToolTip(this.checkBoxHideColorControls, resources.GetString("checkBoxHideColorControls.ToolTip"));
            this.toolTipHint.SetToolTip(this.checkBoxHideColorControls, resources.GetString("checkBoxHideColorControls.ToolTip1"));
            this.checkBoxHideColorControls.UseVisualStyleBackColor = true;
            this.checkBoxHideColorControls.CheckedChanged += new System.EventHandler(this.checkBoxHideColorControls_CheckedChanged);
            // 
            // buttonOriginalSize
            // 
            this.buttonOriginalSize.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.buttonOriginalSize, "buttonOriginalSize");
            this.buttonOriginalSize.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonOriginalSize.ForeColor = System.Drawing.Color.LightGray;
            this.buttonOriginalSize.Name = "buttonOriginalSize";
            this.toolTipHint.SetToolTip(this.buttonOriginalSize, resources.GetString("buttonOriginalSize.ToolTip"));
            this.buttonOriginalSize.UseVisualStyleBackColor = true;
            this.buttonOriginalSize.Click += new System.EventHandler(this.buttonOriginalSize_Click);
            // 
            // checkBoxBorders
            // 
            resources.ApplyResources(this.checkBoxBorders, "checkBoxBorders");
            this.checkBoxBorders.Checked = true;
            this.checkBoxBorders.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxBorders.Name = "checkBoxBorders";
            this.checkBoxBorders.UseVisualStyleBackColor = true;
            this.checkBoxBorders.CheckedChanged += new System.EventHandler(this.checkBoxBorders_CheckedChanged);
            // 
            // checkBoxFill
            // 
            resources.ApplyResources(this.checkBoxFill, "checkBoxFill");
            this.checkBoxFill.Checked = true;
            this.checkBoxFill.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFill.Name = "checkBoxFill";
            this.checkBoxFill.UseVisualStyleBackColor = true;
            this.checkBoxFill.CheckedChanged += new System.EventHandler(this.checkBoxFill_CheckedChanged);
            // 
            // panelBlack
            // 
            resources.ApplyResources(this.panelBlack, "panelBlack");
            this.panelBlack.Controls.Add(this.buttonExport);
            this.panelBlack.Name = "panelBlack";
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.BackColor = System.Drawing.Color.DarkGray;
            this.buttonExport.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonExport.ForeColor = System.Drawing.Color.White;
            this.buttonExport.Name = "buttonExport";
            this.toolTipAlert.SetToolTip(this.buttonExport, resources.GetString("buttonExport.ToolTip"));
            this.toolTipHint.SetToolTip(this.buttonExport, resources.GetString("buttonExport.ToolTip1"));
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.MouseLeave += new System.EventHandler(this.buttonExport_MouseLeave);
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            this.buttonExport.MouseEnter += new System.EventHandler(this.buttonExport_MouseEnter);
            // 
            // labelLayout
            // 
            resources.ApplyResources(this.labelLayout, "labelLayout");
            this.labelLayout.Name = "labelLayout";
            // 
            // comboBoxLayouts
            // 
            this.comboBoxLayouts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLayouts.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLayouts, "comboBoxLayouts");
            this.comboBoxLayouts.Name = "comboBoxLayouts";
            this.comboBoxLayouts.SelectedIndexChanged += new System.EventHandler(this.comboBoxLayouts_SelectedIndexChanged);
            // 
            // trackBarFontSize
            // 
            resources.ApplyResources(this.trackBarFontSize, "trackBarFontSize");
            this.trackBarFontSize.Maximum = 300;
            this.trackBarFontSize.Minimum = 50;
            this.trackBarFontSize.Name = "trackBarFontSize";
            this.trackBarFontSize.TickFrequency = 10;
            this.trackBarFontSize.Value = 100;
            this.trackBarFontSize.ValueChanged += new System.EventHandler(this.trackBarFontSize_ValueChanged);
            // 
            // labelFont
            // 
            resources.ApplyResources(this.labelFont, "labelFont");
            this.labelFont.Name = "labelFont";
            // 
            // panelSizeLimit
            // 
            this.panelSizeLimit.Controls.Add(this.labelKB);
            this.panelSizeLimit.Controls.Add(this.textBoxSizeLimit);
            this.panelSizeLimit.Controls.Add(this.checkBoxLimitSize);
            resources.ApplyResources(this.panelSizeLimit, "panelSizeLimit");
            this.panelSizeLimit.Name = "panelSizeLimit";
            // 
            // labelKB
            // 
            resources.ApplyResources(this.labelKB, "labelKB");
            this.labelKB.Name = "labelKB";
            // 
            // textBoxSizeLimit
            // 
            this.textBoxSizeLimit.BackColor = System.Drawing.Color.DimGray;
            this.textBoxSizeLimit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSizeLimit.ForeColor = System.Drawing.Color.White;
            resources.ApplyResources(this.textBoxSizeLimit, "textBoxSizeLimit");
            this.textBoxSizeLimit.Name = "textBoxSizeLimit";
            this.textBoxSizeLimit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxSizeLimit_KeyDown);
            // 
            // checkBoxLimitSize
            // 
            resources.ApplyResources(this.checkBoxLimitSize, "checkBoxLimitSize");
            this.checkBoxLimitSize.Checked = true;
            this.checkBoxLimitSize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxLimitSize.Name = "checkBoxLimitSize";
            this.checkBoxLimitSize.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludeCredentials
            // 
            resources.ApplyResources(this.checkBoxIncludeCredentials, "checkBoxIncludeCredentials");
            this.checkBoxIncludeCredentials.Name = "checkBoxIncludeCredentials";
            this.toolTipAlert.SetToolTip(this.checkBoxIncludeCredentials, resources.GetString("checkBoxIncludeCredentials.ToolTip"));
            this.toolTipHint.SetToolTip(this.checkBoxIncludeCredentials, resources.GetString("checkBoxIncludeCredentials.ToolTip1"));
            this.checkBoxIncludeCredentials.UseVisualStyleBackColor = true;
            this.checkBoxIncludeCredentials.CheckedChanged += new System.EventHandler(this.checkBoxIncludeCredentials_CheckedChanged);
            // 
            // exportSizeChooser1
            // 
            resources.ApplyResources(this.exportSizeChooser1, "exportSizeChooser1");
            this.exportSizeChooser1.KeepAspect = true;
            this.exportSizeChooser1.MaxSize = new System.Drawing.Size(3000, 3000);
            this.exportSizeChooser1.MinSize = new System.Drawing.Size(300, 300);
            this.exportSizeChooser1.Name = "exportSizeChooser1";
            this.exportSizeChooser1.OriginalSize = new System.Drawing.Size(0, 0);
            this.exportSizeChooser1.PreferredExportWidth = 500;
            this.exportSizeChooser1.ChosenSizeChanged += new System.EventHandler(this.exportSizeChooser1_ChosenSizeChanged);
            // 
            // toolTipHint
            // 
            this.toolTipHint.AutoPopDelay = 15000;
            this.toolTipHint.InitialDelay = 250;
            this.toolTipHint.IsBalloon = true;
            this.toolTipHint.ReshowDelay = 100;
            // 
            // toolTipAlert
            // 
            this.toolTipAlert.IsBalloon = true;
            // 
            // timerRepaint
            // 
            this.timerRepaint.Enabled = true;
            this.timerRepaint.Interval = 40;
            this.timerRepaint.Tick += new System.EventHandler(this.timerRepaint_Tick);
            // 
            // ExportDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.ForeColor = System.Drawing.Color.White;
            this.MinimumSize = new System.Drawing.Size(525, 325);
            this.Name = "ExportDialog";
            this.Load += new System.EventHandler(this.ExportDialog_Load);
            this.SizeChanged += new System.EventHandler(this.SaveAsForm_SizeChanged);
            this.panelBottom.ResumeLayout(false);
            this.panelImage.ResumeLayout(false);
            this.panelAnnotationList.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBlack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarFontSize)).EndInit();
            this.panelSizeLimit.ResumeLayout(false);
            this.panelSizeLimit.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Annotate.WinForms.Controls.SmartPictureBoxBase smartPictureBox1;
        private Annotate.WinForms.Controls.ExportSizeChooser exportSizeChooser1;
        private Annotate.WinForms.Controls.LeftPaneButton buttonExport;
        private System.Windows.Forms.CheckBox checkBoxRenderExif;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ToolTip toolTipHint;
        private System.Windows.Forms.CheckBox checkBoxIncludeCredentials;
        private System.Windows.Forms.Panel panelSizeLimit;
        private System.Windows.Forms.Label labelKB;
        private System.Windows.Forms.TextBox textBoxSizeLimit;
        private System.Windows.Forms.CheckBox checkBoxLimitSize;
        private System.Windows.Forms.Label labelFont;
        private System.Windows.Forms.TrackBar trackBarFontSize;
        private System.Windows.Forms.Label labelLayout;
        private System.Windows.Forms.ComboBox comboBoxLayouts;
        private System.Windows.Forms.ToolTip toolTipAlert;
        private System.Windows.Forms.Panel panelBlack;
        private System.Windows.Forms.Panel panelImage;
        private System.Windows.Forms.Panel panelAnnotationList;
        private Annotate.WinForms.Controls.AnnotationList annotationList1;
        private System.Windows.Forms.CheckBox checkBoxBorders;
        private System.Windows.Forms.CheckBox checkBoxFill;
        private System.Windows.Forms.Timer timerRepaint;
        private Annotate.WinForms.Controls.LeftPaneButton buttonOriginalSize;
        private System.Windows.Forms.CheckBox checkBoxHideColorControls;
    }
}
