/*
 * Lets the user pick a custom stamp image, choose whether it is rendered, and set its relative
 * size. `LoadSettings` fills the controls from `AnnotateSettings` and `Watermark`. A new image,
 * chosen through a file dialog or by dropping one file, goes straight to `CustomLogo` and
 * `Watermark` through `LoadCustomLogoFromFile`. The checkbox and slider are written back only when
 * `Save` runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Annotate.Core;
using System.Drawing.Imaging;
using Annotate.WinForms.Customization;
using Annotate.WinForms.OnlineAccess;
using Annotate.Core.Export;

namespace Annotate.WinForms.Controls.Preferences
{
	public class Customization : UserControl
	{
		private IContainer components;
		private Label labelLogo;
		private PictureBox pictureBox1;
		private LeftPaneButton buttonChange;
		private CheckBox checkBoxRenderLogo;
		private Label label2;
		private ToolTip toolTip1;
		private TrackBar trackBar1;
		private Label labelSpecifySize;
		private Label labelPercent;

		public Customization()
		{
			InitializeComponent();
		}

		public void Save(bool closing)
		{
			AnnotateSettings.Default.RenderStamp = this.checkBoxRenderLogo.Checked;
			// The slider holds a percentage from 1 to 100, but `Watermark` stores its reciprocal
			// as a whole ratio, with truncation. For example, 12 gives 100/12 = 8.33, so 8 is
			// stored.
			int ratio = (int)(100.0 / this.trackBar1.Value);
			Watermark.SetStampRatio(ratio, !closing);
		}

		public void LoadSettings()
		{
			this.pictureBox1.Image = Watermark.GetStamp();
			this.checkBoxRenderLogo.Checked = AnnotateSettings.Default.RenderStamp;
			// This inverts the stored ratio back into a percentage. A ratio of 8 gives 12.5, so
			// the slider shows 12. A saved 30 becomes ratio 3, which reloads as 33.
			this.trackBar1.Value = (int)(100.0 * (1.0 / Watermark.GetStampRatio()));
			this.RecomputePercentage();
		}

		private void buttonChange_Click(object sender, EventArgs e)
		{
			var a = WorkflowController.ShowOpenFileSelectionDialog(FileType.Jpg, FileType.Png, FileType.Bmp);
			if (a != null)
			{
				LoadCustomLogoFromFile(a);
			}
		}

		private void LoadCustomLogoFromFile(string fileName)
		{
			// Loading a new logo also switches rendering on in the checkbox. The setting itself is
			// written only by `Save`.
			checkBoxRenderLogo.Checked = true;
			var img = Image.FromFile(fileName);
			pictureBox1.Image = img;
			CustomLogo.Set(fileName);
			Watermark.OnStampChanged();
		}

		private void Customization_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				if (files.Length == 1)
				{
					string[] extensions = new string[] { ".jpg", ".png", ".bmp" };
					// The drag is accepted only for exactly one file with one of these extensions.
					// Any other payload falls through to `None`, so the drop handler is not
					// reached for it.
					if (Array.Exists<string>(files, (file) => { return FileDrop.HasExtension(file, extensions); }))
					{
						e.Effect = DragDropEffects.Copy;
						return;
					}
				}
			}
			e.Effect = DragDropEffects.None;
		}

		private void Customization_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				// Only a single dropped file is loaded. The extension was already checked in
				// `DragEnter`.
				if (files.Length == 1)
				{
					string file = files[0];
					LoadCustomLogoFromFile(file);
				}
			}
		}

		private void trackBar1_Scroll(object sender, EventArgs e)
		{
			this.RecomputePercentage();
		}

		private void RecomputePercentage()
		{
			// The resource string receives the raw slider value as its format argument.
			this.labelPercent.Text = string.Format(Properties.Resources.RelativeStampSize, this.trackBar1.Value);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(Customization));
			this.labelLogo = new Label();
			this.pictureBox1 = new PictureBox();
			this.checkBoxRenderLogo = new CheckBox();
			this.label2 = new Label();
			this.toolTip1 = new ToolTip(this.components);
			this.trackBar1 = new TrackBar();
			this.buttonChange = new LeftPaneButton();
			this.labelSpecifySize = new Label();
			this.labelPercent = new Label();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			((ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// labelLogo
			// 
			this.labelLogo.AccessibleDescription = null;
			this.labelLogo.AccessibleName = null;
			resources.ApplyResources(this.labelLogo, "labelLogo");
			this.labelLogo.Font = null;
			this.labelLogo.Name = "labelLogo";
			this.toolTip1.SetToolTip(this.labelLogo, resources.GetString("labelLogo.ToolTip"));
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = null;
			this.pictureBox1.AccessibleName = null;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.BackgroundImage = null;
			this.pictureBox1.Font = null;
			this.pictureBox1.ImageLocation = null;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox1, resources.GetString("pictureBox1.ToolTip"));
			// 
			// checkBoxRenderLogo
			// 
			this.checkBoxRenderLogo.AccessibleDescription = null;
			this.checkBoxRenderLogo.AccessibleName = null;
			resources.ApplyResources(this.checkBoxRenderLogo, "checkBoxRenderLogo");
			this.checkBoxRenderLogo.BackgroundImage = null;
			this.checkBoxRenderLogo.Font = null;
			this.checkBoxRenderLogo.Name = "checkBoxRenderLogo";
			this.toolTip1.SetToolTip(this.checkBoxRenderLogo, resources.GetString("checkBoxRenderLogo.ToolTip"));
			this.checkBoxRenderLogo.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// trackBar1
			// 
			this.trackBar1.AccessibleDescription = null;
			this.trackBar1.AccessibleName = null;
			resources.ApplyResources(this.trackBar1, "trackBar1");
			this.trackBar1.BackgroundImage = null;
			this.trackBar1.Font = null;
			this.trackBar1.LargeChange = 10;
			this.trackBar1.Maximum = 100;
			this.trackBar1.Minimum = 1;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.TickStyle = TickStyle.None;
			this.toolTip1.SetToolTip(this.trackBar1, resources.GetString("trackBar1.ToolTip"));
			this.trackBar1.Value = 12;
			this.trackBar1.Scroll += new EventHandler(this.trackBar1_Scroll);
			// 
			// buttonChange
			// 
			this.buttonChange.AccessibleDescription = null;
			this.buttonChange.AccessibleName = null;
			resources.ApplyResources(this.buttonChange, "buttonChange");
			this.buttonChange.BackColor = Color.DarkGray;
			this.buttonChange.FlatAppearance.BorderColor = Color.DimGray;
			this.buttonChange.Font = null;
			this.buttonChange.ForeColor = Color.LightGray;
			this.buttonChange.Name = "buttonChange";
			this.toolTip1.SetToolTip(this.buttonChange, resources.GetString("buttonChange.ToolTip"));
			this.buttonChange.UseVisualStyleBackColor = true;
			this.buttonChange.Click += new EventHandler(this.buttonChange_Click);
			// 
			// labelSpecifySize
			// 
			this.labelSpecifySize.AccessibleDescription = null;
			this.labelSpecifySize.AccessibleName = null;
			resources.ApplyResources(this.labelSpecifySize, "labelSpecifySize");
			this.labelSpecifySize.Font = null;
			this.labelSpecifySize.Name = "labelSpecifySize";
			this.toolTip1.SetToolTip(this.labelSpecifySize, resources.GetString("labelSpecifySize.ToolTip"));
			// 
			// labelPercent
			// 
			this.labelPercent.AccessibleDescription = null;
			this.labelPercent.AccessibleName = null;
			resources.ApplyResources(this.labelPercent, "labelPercent");
			this.labelPercent.Font = null;
			this.labelPercent.Name = "labelPercent";
			this.toolTip1.SetToolTip(this.labelPercent, resources.GetString("labelPercent.ToolTip"));
			// 
			// Customization
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AllowDrop = true;
			this.AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.labelPercent);
			this.Controls.Add(this.trackBar1);
			this.Controls.Add(this.labelSpecifySize);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxRenderLogo);
			this.Controls.Add(this.buttonChange);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.labelLogo);
			this.Name = "Customization";
			this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.DragDrop += new DragEventHandler(this.Customization_DragDrop);
			this.DragEnter += new DragEventHandler(this.Customization_DragEnter);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			((ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
