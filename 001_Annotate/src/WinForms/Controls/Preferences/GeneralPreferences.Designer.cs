using System;

namespace Annotate.WinForms.Controls.Preferences
{
	partial class GeneralPreferences : System.Windows.Forms.UserControl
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
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Annotate.WinForms.Controls.Preferences.GeneralPreferences));
			this.checkBoxMinimize = new System.Windows.Forms.CheckBox();
			this.checkBoxShowSplash = new System.Windows.Forms.CheckBox();
			this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
			this.labelCulture = new System.Windows.Forms.Label();
			this.comboBoxLanguages = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxShowHints = new System.Windows.Forms.CheckBox();
			this.checkBoxEnableSingleClickAnnotations = new System.Windows.Forms.CheckBox();
			this.checkBoxLaunchAtStartup = new System.Windows.Forms.CheckBox();
			this.buttonPickBrowser = new Annotate.WinForms.Controls.LeftPaneButton();
			this.cueTextBoxBrowserPath = new Annotate.WinForms.Controls.CueTextBox();
			this.buttonClear = new Annotate.WinForms.Controls.LeftPaneButton();
			this.credentialsControl1 = new Annotate.WinForms.Controls.Preferences.CredentialsControl();
			this.SuspendLayout();
			// 
			// checkBoxMinimize
			// 
			resources.ApplyResources(this.checkBoxMinimize, "checkBoxMinimize");
			this.checkBoxMinimize.Checked = true;
			this.checkBoxMinimize.CheckState = System.Windows.Forms.CheckState.Indeterminate;
			this.checkBoxMinimize.Name = "checkBoxMinimize";
			this.checkBoxMinimize.UseVisualStyleBackColor = true;
			// 
			// checkBoxShowSplash
			// 
			resources.ApplyResources(this.checkBoxShowSplash, "checkBoxShowSplash");
			this.checkBoxShowSplash.Name = "checkBoxShowSplash";
			this.checkBoxShowSplash.UseVisualStyleBackColor = true;
			// 
			// toolTipHint
			// 
			this.toolTipHint.AutoPopDelay = 30000;
			this.toolTipHint.InitialDelay = 500;
			this.toolTipHint.IsBalloon = true;
			this.toolTipHint.ReshowDelay = 100;
			// 
			// labelCulture
			// 
			resources.ApplyResources(this.labelCulture, "labelCulture");
			this.labelCulture.Name = "labelCulture";
			// 
			// comboBoxLanguages
			// 
			this.comboBoxLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLanguages.FormattingEnabled = true;
			resources.ApplyResources(this.comboBoxLanguages, "comboBoxLanguages");
			this.comboBoxLanguages.Name = "comboBoxLanguages";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkBoxShowHints
			// 
			resources.ApplyResources(this.checkBoxShowHints, "checkBoxShowHints");
			this.checkBoxShowHints.Name = "checkBoxShowHints";
			this.checkBoxShowHints.UseVisualStyleBackColor = true;
			// 
			// checkBoxEnableSingleClickAnnotations
			// 
			resources.ApplyResources(this.checkBoxEnableSingleClickAnnotations, "checkBoxEnableSingleClickAnnotations");
			this.checkBoxEnableSingleClickAnnotations.Name = "checkBoxEnableSingleClickAnnotations";
			this.checkBoxEnableSingleClickAnnotations.UseVisualStyleBackColor = true;
			// 
			// checkBoxLaunchAtStartup
			// 
			resources.ApplyResources(this.checkBoxLaunchAtStartup, "checkBoxLaunchAtStartup");
			this.checkBoxLaunchAtStartup.Name = "checkBoxLaunchAtStartup";
			this.checkBoxLaunchAtStartup.UseVisualStyleBackColor = true;
			// 
			// buttonPickBrowser
			// 
			this.buttonPickBrowser.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.buttonPickBrowser, "buttonPickBrowser");
			this.buttonPickBrowser.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonPickBrowser.ForeColor = System.Drawing.Color.LightGray;
			this.buttonPickBrowser.Name = "buttonPickBrowser";
			this.toolTipHint.SetToolTip(this.buttonPickBrowser, resources.GetString("buttonPickBrowser.ToolTip"));
			this.buttonPickBrowser.UseVisualStyleBackColor = true;
			this.buttonPickBrowser.Click += new System.EventHandler(this.buttonPickBrowser_Click);
			// 
			// cueTextBoxBrowserPath
			// 
			this.cueTextBoxBrowserPath.Cue = "Browser for uploads (leave empty for default browser)";
			resources.ApplyResources(this.cueTextBoxBrowserPath, "cueTextBoxBrowserPath");
			this.cueTextBoxBrowserPath.Name = "cueTextBoxBrowserPath";
			this.toolTipHint.SetToolTip(this.cueTextBoxBrowserPath, resources.GetString("cueTextBoxBrowserPath.ToolTip"));
			// 
			// buttonClear
			// 
			this.buttonClear.BackColor = System.Drawing.Color.DarkGray;
			resources.ApplyResources(this.buttonClear, "buttonClear");
			this.buttonClear.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.buttonClear.ForeColor = System.Drawing.Color.LightGray;
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.UseVisualStyleBackColor = true;
			this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
			// 
			// credentialsControl1
			// 
			resources.ApplyResources(this.credentialsControl1, "credentialsControl1");
			this.credentialsControl1.Name = "credentialsControl1";
			this.credentialsControl1.ShowAsterisk = false;
			// 
			// GeneralPreferences
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonPickBrowser);
			this.Controls.Add(this.cueTextBoxBrowserPath);
			this.Controls.Add(this.checkBoxLaunchAtStartup);
			this.Controls.Add(this.checkBoxEnableSingleClickAnnotations);
			this.Controls.Add(this.checkBoxShowHints);
			this.Controls.Add(this.buttonClear);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBoxLanguages);
			this.Controls.Add(this.labelCulture);
			this.Controls.Add(this.checkBoxMinimize);
			this.Controls.Add(this.credentialsControl1);
			this.Controls.Add(this.checkBoxShowSplash);
			this.Name = "GeneralPreferences";
			this.Load += new System.EventHandler(this.GeneralPreferences_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.CheckBox checkBoxMinimize;
		private CredentialsControl credentialsControl1;
		private System.Windows.Forms.CheckBox checkBoxShowSplash;
		private System.Windows.Forms.ToolTip toolTipHint;
		private System.Windows.Forms.Label labelCulture;
		private System.Windows.Forms.ComboBox comboBoxLanguages;
		private System.Windows.Forms.Label label1;
		private LeftPaneButton buttonClear;
		private System.Windows.Forms.CheckBox checkBoxShowHints;
		private System.Windows.Forms.CheckBox checkBoxEnableSingleClickAnnotations;
		private System.Windows.Forms.CheckBox checkBoxLaunchAtStartup;
		private CueTextBox cueTextBoxBrowserPath;
		private LeftPaneButton buttonPickBrowser;
	}
}
