using System;

namespace Annotate.WinForms.Controls.Search
{
	partial class QuickSearchBar : System.Windows.Forms.UserControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Annotate.WinForms.Controls.Search.QuickSearchBar));
			this.buttonSearch = new System.Windows.Forms.Button();
			this.loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
			this.textBoxQueryText = new Annotate.WinForms.Controls.CueTextBox();
			this.SuspendLayout();
			// 
			// buttonSearch
			// 
			resources.ApplyResources(this.buttonSearch, "buttonSearch");
			this.buttonSearch.BackgroundImage = global::Annotate.WinForms.Properties.Resources.Search_16x16;
			this.buttonSearch.Name = "buttonSearch";
			this.buttonSearch.UseVisualStyleBackColor = true;
			this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
			// 
			// loadingCircle1
			// 
			this.loadingCircle1.Active = false;
			resources.ApplyResources(this.loadingCircle1, "loadingCircle1");
			this.loadingCircle1.Color = System.Drawing.Color.DarkGray;
			this.loadingCircle1.InnerCircleRadius = 6;
			this.loadingCircle1.Name = "loadingCircle1";
			this.loadingCircle1.NumberSpoke = 9;
			this.loadingCircle1.OuterCircleRadius = 7;
			this.loadingCircle1.RotationSpeed = 100;
			this.loadingCircle1.SpokeThickness = 4;
			this.loadingCircle1.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.Firefox;
			// 
			// textBoxQueryText
			// 
			resources.ApplyResources(this.textBoxQueryText, "textBoxQueryText");
			this.textBoxQueryText.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.textBoxQueryText.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.HistoryList;
			this.textBoxQueryText.Cue = "Enter search phrase";
			this.textBoxQueryText.Name = "textBoxQueryText";
			this.textBoxQueryText.TextChanged += new System.EventHandler(this.textBoxQueryText_TextChanged);
			this.textBoxQueryText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxQueryText_KeyUp);
			// 
			// QuickSearchBar
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonSearch);
			this.Controls.Add(this.loadingCircle1);
			this.Controls.Add(this.textBoxQueryText);
			this.Name = "QuickSearchBar";
			this.Load += new System.EventHandler(this.SearchBar_Load);
			this.Enter += new System.EventHandler(this.SearchBar_Enter);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Annotate.WinForms.Controls.CueTextBox textBoxQueryText;
		private System.Windows.Forms.Button buttonSearch;
		private MRG.Controls.UI.LoadingCircle loadingCircle1;
	}
}
