namespace Annotate.WinForms.Controls
{
	partial class MainDisplay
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDisplay));
			this.panelBottom = new System.Windows.Forms.Panel();
			this.panelRight = new System.Windows.Forms.Panel();
			this.panelAnnList = new System.Windows.Forms.Panel();
			this.panelSpacer = new System.Windows.Forms.Panel();
			this.panelLogo = new System.Windows.Forms.Panel();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuPasteFromClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.labelLoading = new System.Windows.Forms.Label();
			this.panelCenter = new System.Windows.Forms.Panel();
			this.panelFail = new System.Windows.Forms.Panel();
			this.labelFailText = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timerRepaint = new System.Windows.Forms.Timer(this.components);
			this.labelDetails = new System.Windows.Forms.Label();
			this.loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
			this.startupView1 = new Annotate.WinForms.Controls.StartupView();
			this.pictureBoxMain = new Annotate.WinForms.Controls.SmartPictureBox();
			this.syntaxHighlightingTextBox1 = new UrielGuy.SyntaxHighlightingTextBox.SyntaxHighlightingTextBox();
			this.annotationListAnnotations = new Annotate.WinForms.Controls.AnnotationList();
			this.buttonAddAnnotation = new Annotate.WinForms.Controls.LeftPaneButton();
			this.panelBottom.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.panelAnnList.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.panelCenter.SuspendLayout();
			this.panelFail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.BackColor = System.Drawing.Color.Black;
			this.panelBottom.Controls.Add(this.syntaxHighlightingTextBox1);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.panelAnnList);
			this.panelRight.Controls.Add(this.buttonAddAnnotation);
			this.panelRight.Controls.Add(this.panelSpacer);
			this.panelRight.Controls.Add(this.panelLogo);
			resources.ApplyResources(this.panelRight, "panelRight");
			this.panelRight.Name = "panelRight";
			// 
			// panelAnnList
			// 
			this.panelAnnList.Controls.Add(this.annotationListAnnotations);
			resources.ApplyResources(this.panelAnnList, "panelAnnList");
			this.panelAnnList.Name = "panelAnnList";
			// 
			// panelSpacer
			// 
			resources.ApplyResources(this.panelSpacer, "panelSpacer");
			this.panelSpacer.Name = "panelSpacer";
			// 
			// panelLogo
			// 
			this.panelLogo.BackgroundImage = global::Annotate.WinForms.Properties.Resources.Garnolio_Logo_Annotate;
			resources.ApplyResources(this.panelLogo, "panelLogo");
			this.panelLogo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.panelLogo.Name = "panelLogo";
			this.toolTip1.SetToolTip(this.panelLogo, resources.GetString("panelLogo.ToolTip"));
			this.panelLogo.Click += new System.EventHandler(this.panelLogo_Click);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuPasteFromClipboard});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// menuPasteFromClipboard
			// 
			this.menuPasteFromClipboard.Name = "menuPasteFromClipboard";
			resources.ApplyResources(this.menuPasteFromClipboard, "menuPasteFromClipboard");
			this.menuPasteFromClipboard.Click += new System.EventHandler(this.pasteImageFromClipboardToolStripMenuItem_Click);
			// 
			// labelLoading
			// 
			resources.ApplyResources(this.labelLoading, "labelLoading");
			this.labelLoading.BackColor = System.Drawing.Color.Gray;
			this.labelLoading.ForeColor = System.Drawing.Color.Black;
			this.labelLoading.Name = "labelLoading";
			// 
			// panelCenter
			// 
			this.panelCenter.BackColor = System.Drawing.Color.Gray;
			this.panelCenter.Controls.Add(this.panelFail);
			this.panelCenter.Controls.Add(this.labelLoading);
			this.panelCenter.Controls.Add(this.loadingCircle1);
			this.panelCenter.Controls.Add(this.startupView1);
			this.panelCenter.Controls.Add(this.pictureBoxMain);
			resources.ApplyResources(this.panelCenter, "panelCenter");
			this.panelCenter.Name = "panelCenter";
			// 
			// panelFail
			// 
			resources.ApplyResources(this.panelFail, "panelFail");
			this.panelFail.Controls.Add(this.labelDetails);
			this.panelFail.Controls.Add(this.labelFailText);
			this.panelFail.Controls.Add(this.pictureBox1);
			this.panelFail.Name = "panelFail";
			// 
			// labelFailText
			// 
			resources.ApplyResources(this.labelFailText, "labelFailText");
			this.labelFailText.ForeColor = System.Drawing.Color.LightGray;
			this.labelFailText.Name = "labelFailText";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Annotate.WinForms.Properties.Resources.Error_48x48;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// timerRepaint
			// 
			this.timerRepaint.Enabled = true;
			this.timerRepaint.Interval = 33;
			this.timerRepaint.Tick += new System.EventHandler(this.timerRepaint_Tick);
			// 
			// labelDetails
			// 
			resources.ApplyResources(this.labelDetails, "labelDetails");
			this.labelDetails.ForeColor = System.Drawing.Color.LightGray;
			this.labelDetails.Name = "labelDetails";
			// 
			// loadingCircle1
			// 
			this.loadingCircle1.Active = false;
			this.loadingCircle1.BackColor = System.Drawing.Color.Gray;
			this.loadingCircle1.Color = System.Drawing.Color.WhiteSmoke;
			this.loadingCircle1.ForeColor = System.Drawing.Color.DarkGreen;
			this.loadingCircle1.InnerCircleRadius = 8;
			resources.ApplyResources(this.loadingCircle1, "loadingCircle1");
			this.loadingCircle1.Name = "loadingCircle1";
			this.loadingCircle1.NumberSpoke = 24;
			this.loadingCircle1.OuterCircleRadius = 9;
			this.loadingCircle1.RotationSpeed = 60;
			this.loadingCircle1.SpokeThickness = 4;
			this.loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.IE7;
			// 
			// startupView1
			// 
			resources.ApplyResources(this.startupView1, "startupView1");
			this.startupView1.Name = "startupView1";
			// 
			// pictureBoxMain
			// 
			this.pictureBoxMain.BackColor = System.Drawing.Color.Gray;
			this.pictureBoxMain.ContextMenuStrip = this.contextMenuStrip1;
			resources.ApplyResources(this.pictureBoxMain, "pictureBoxMain");
			this.pictureBoxMain.EnablePanning = true;
			this.pictureBoxMain.Image = null;
			this.pictureBoxMain.Name = "pictureBoxMain";
			this.pictureBoxMain.Picture = null;
			this.pictureBoxMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBoxMain.TabStop = false;
			this.pictureBoxMain.Paint += new System.Windows.Forms.PaintEventHandler(this.smartPictureBox1_Paint);
			this.pictureBoxMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
			this.pictureBoxMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
			this.pictureBoxMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
			// 
			// syntaxHighlightingTextBox1
			// 
			this.syntaxHighlightingTextBox1.BackColor = System.Drawing.Color.DarkGray;
			this.syntaxHighlightingTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.syntaxHighlightingTextBox1.CaseSensitive = false;
			this.syntaxHighlightingTextBox1.DefaultText = null;
			resources.ApplyResources(this.syntaxHighlightingTextBox1, "syntaxHighlightingTextBox1");
			this.syntaxHighlightingTextBox1.FilterAutoComplete = true;
			this.syntaxHighlightingTextBox1.ForeColor = System.Drawing.Color.Black;
			this.syntaxHighlightingTextBox1.MaxUndoRedoSteps = 50;
			this.syntaxHighlightingTextBox1.Name = "syntaxHighlightingTextBox1";
			this.syntaxHighlightingTextBox1.UserText = "";
			// 
			// annotationListAnnotations
			// 
			this.annotationListAnnotations.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.annotationListAnnotations, "annotationListAnnotations");
			this.annotationListAnnotations.Editable = false;
			this.annotationListAnnotations.HeaderText = "Comments / Annotations";
			this.annotationListAnnotations.LayerView = null;
			this.annotationListAnnotations.Name = "annotationListAnnotations";
			this.annotationListAnnotations.Picture = null;
			// 
			// buttonAddAnnotation
			// 
			this.buttonAddAnnotation.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.buttonAddAnnotation, "buttonAddAnnotation");
			this.buttonAddAnnotation.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonAddAnnotation.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonAddAnnotation.ForeColor = System.Drawing.Color.LightGray;
			this.buttonAddAnnotation.Name = "buttonAddAnnotation";
			this.toolTip1.SetToolTip(this.buttonAddAnnotation, resources.GetString("buttonAddAnnotation.ToolTip"));
			this.buttonAddAnnotation.UseVisualStyleBackColor = true;
			this.buttonAddAnnotation.Click += new System.EventHandler(this.buttonAddAnnotation_Click);
			// 
			// MainDisplay
			// 
			this.BackColor = System.Drawing.Color.Black;
			this.Controls.Add(this.panelCenter);
			this.Controls.Add(this.panelBottom);
			this.Controls.Add(this.panelRight);
			this.Name = "MainDisplay";
			resources.ApplyResources(this, "$this");
			this.SizeChanged += new System.EventHandler(this.MainDisplay_SizeChanged);
			this.panelBottom.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panelAnnList.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.panelCenter.ResumeLayout(false);
			this.panelCenter.PerformLayout();
			this.panelFail.ResumeLayout(false);
			this.panelFail.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private Annotate.WinForms.Controls.SmartPictureBox pictureBoxMain;
		private System.Windows.Forms.Panel panelBottom;
		private System.Windows.Forms.Panel panelRight;
		private System.Windows.Forms.Panel panelLogo;
		private Annotate.WinForms.Controls.AnnotationList annotationListAnnotations;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuPasteFromClipboard;
		private System.Windows.Forms.ToolTip toolTip1;
		private Annotate.WinForms.Controls.LeftPaneButton buttonAddAnnotation;
		private MRG.Controls.UI.LoadingCircle loadingCircle1;
		private System.Windows.Forms.Label labelLoading;
		private System.Windows.Forms.Panel panelAnnList;
		private System.Windows.Forms.Panel panelCenter;
		private Annotate.WinForms.Controls.StartupView startupView1;
		private UrielGuy.SyntaxHighlightingTextBox.SyntaxHighlightingTextBox syntaxHighlightingTextBox1;
		private System.Windows.Forms.Timer timerRepaint;
		private System.Windows.Forms.Panel panelSpacer;
		private System.Windows.Forms.Panel panelFail;
		private System.Windows.Forms.Label labelFailText;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label labelDetails;
	}
}
