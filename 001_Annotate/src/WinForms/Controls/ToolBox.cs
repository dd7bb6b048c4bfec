/*
 * Main tool strip of Tool controls. The constructor hands the tooltip to ToolBoxBase through
 * Register. SetInputMode keeps the selected tool in step with the current input mode. SetUIMode
 * first applies the base behaviour and then turns the image-editing tools on or off.
 */
using System;
using System.Windows.Forms;
using Annotate.WinForms.Controls.Tools;

namespace Annotate.WinForms.Controls
{
	public class ToolBox : ToolBoxBase
	{
		private System.ComponentModel.IContainer components;
		private Tool toolAnnotate;
		private Tool toolCrop;
		private Tool toolRealCrop;
		private Tool toolUploader;
		private Tool toolOpen;
		private Tool toolSave;
		private Tool toolSaveAll;
		private Tool toolScreenshot;
		private System.Windows.Forms.ToolTip toolTip1;
		private Tool toolTethered;

		public ToolBox()
		{
			InitializeComponent();
			DrawGradient = true;
			Register(toolTip1);
		}

		public void SetInputMode(InputMode mode)
		{
			// CanSelect, CanPan and CanDelete leave the current selection unchanged. Any other
			// unlisted value throws.
			switch (mode)
			{
				case InputMode.CanAnnotate:
					DeselectAll();
					toolAnnotate.IsSelected = true;
					break;
				case InputMode.CanCrop:
					DeselectAll();
					// The crop hint picks between the two crop tools. RealPhotoCrop selects
					// toolRealCrop, and every other hint selects toolCrop.
					if (InputProcessor.CropHint == CropHint.RealPhotoCrop)
					{
						toolRealCrop.IsSelected = true;
					}
					else
					{
						toolCrop.IsSelected = true;
					}
					break;
				case InputMode.CanDropFiles:
					DeselectAll();
					break;
				case InputMode.CanSelect:
				case InputMode.CanPan:
				case InputMode.CanDelete:
					break;
				default:
					throw new ArgumentOutOfRangeException("mode");
			}
		}

		/// <summary>
		/// Clears IsSelected on every direct child that is a Tool. Other controls are skipped.
		/// </summary>
		private void DeselectAll()
		{
			foreach (Control c in Controls)
			{
				if (c is Tool)
				{
					((Tool) c).IsSelected = false;
				}
			}
		}

		public override void SetUIMode(UIMode value)
		{
			base.SetUIMode(value);
			// NoImage and Export disable annotate, both crop tools and save, and every other mode
			// enables them. Open, upload, save all, screenshot and tethered are not touched here.
			if (value == UIMode.NoImage || value == UIMode.Export)
			{
				toolAnnotate.IsEnabled = false;
				toolCrop.IsEnabled = false;
				toolRealCrop.IsEnabled = false;
				toolSave.IsEnabled = false;
			}
			else
			{
				toolAnnotate.IsEnabled = true;
				toolCrop.IsEnabled = true;
				toolRealCrop.IsEnabled = true;
				toolSave.IsEnabled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolBox));
			this.toolSaveAll = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolSave = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolOpen = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolUploader = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolRealCrop = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolCrop = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolAnnotate = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolScreenshot = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolTethered = new Annotate.WinForms.Controls.Tools.Tool();
			this.SuspendLayout();
			// 
			// toolSaveAll
			// 
			this.toolSaveAll.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolSaveAll.ActiveImage")));
			resources.ApplyResources(this.toolSaveAll, "toolSaveAll");
			this.toolSaveAll.BackColor = System.Drawing.Color.Transparent;
			this.toolSaveAll.DisabledImage = null;
			this.toolSaveAll.Group = "MainToolBox";
			this.toolSaveAll.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolSaveAll.HoverImage")));
			this.toolSaveAll.Image = ((System.Drawing.Image)(resources.GetObject("toolSaveAll.Image")));
			this.toolSaveAll.IsSelectable = false;
			this.toolSaveAll.IsSelected = false;
			this.toolSaveAll.Name = "toolSaveAll";
			this.toolSaveAll.Tag = "SaveAll";
			this.toolTip1.SetToolTip(this.toolSaveAll, resources.GetString("toolSaveAll.ToolTip"));
			// 
			// toolSave
			// 
			this.toolSave.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolSave.ActiveImage")));
			resources.ApplyResources(this.toolSave, "toolSave");
			this.toolSave.BackColor = System.Drawing.Color.Transparent;
			this.toolSave.DisabledImage = ((System.Drawing.Image)(resources.GetObject("toolSave.DisabledImage")));
			this.toolSave.Group = "MainToolBox";
			this.toolSave.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolSave.HoverImage")));
			this.toolSave.Image = ((System.Drawing.Image)(resources.GetObject("toolSave.Image")));
			this.toolSave.IsSelectable = false;
			this.toolSave.IsSelected = false;
			this.toolSave.Name = "toolSave";
			this.toolSave.Tag = "Save";
			this.toolTip1.SetToolTip(this.toolSave, resources.GetString("toolSave.ToolTip"));
			// 
			// toolOpen
			// 
			this.toolOpen.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolOpen.ActiveImage")));
			resources.ApplyResources(this.toolOpen, "toolOpen");
			this.toolOpen.BackColor = System.Drawing.Color.Transparent;
			this.toolOpen.DisabledImage = null;
			this.toolOpen.Group = "MainToolBox";
			this.toolOpen.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolOpen.HoverImage")));
			this.toolOpen.Image = ((System.Drawing.Image)(resources.GetObject("toolOpen.Image")));
			this.toolOpen.IsSelectable = false;
			this.toolOpen.IsSelected = false;
			this.toolOpen.Name = "toolOpen";
			this.toolOpen.Tag = "Open";
			this.toolTip1.SetToolTip(this.toolOpen, resources.GetString("toolOpen.ToolTip"));
			// 
			// toolUploader
			// 
			this.toolUploader.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolUploader.ActiveImage")));
			resources.ApplyResources(this.toolUploader, "toolUploader");
			this.toolUploader.BackColor = System.Drawing.Color.Transparent;
			this.toolUploader.DisabledImage = null;
			this.toolUploader.Group = "MainToolBox";
			this.toolUploader.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolUploader.HoverImage")));
			this.toolUploader.Image = ((System.Drawing.Image)(resources.GetObject("toolUploader.Image")));
			this.toolUploader.IsSelectable = false;
			this.toolUploader.IsSelected = false;
			this.toolUploader.Name = "toolUploader";
			this.toolUploader.Tag = "Upload";
			this.toolTip1.SetToolTip(this.toolUploader, resources.GetString("toolUploader.ToolTip"));
			// 
			// toolRealCrop
			// 
			this.toolRealCrop.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolRealCrop.ActiveImage")));
			resources.ApplyResources(this.toolRealCrop, "toolRealCrop");
			this.toolRealCrop.BackColor = System.Drawing.Color.Transparent;
			this.toolRealCrop.DisabledImage = ((System.Drawing.Image)(resources.GetObject("toolRealCrop.DisabledImage")));
			this.toolRealCrop.Group = "MainToolBox";
			this.toolRealCrop.HoverImage = null;
			this.toolRealCrop.Image = ((System.Drawing.Image)(resources.GetObject("toolRealCrop.Image")));
			this.toolRealCrop.IsSelected = false;
			this.toolRealCrop.Name = "toolRealCrop";
			this.toolRealCrop.Tag = "RealCrop";
			this.toolTip1.SetToolTip(this.toolRealCrop, resources.GetString("toolRealCrop.ToolTip"));
			// 
			// toolCrop
			// 
			this.toolCrop.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolCrop.ActiveImage")));
			resources.ApplyResources(this.toolCrop, "toolCrop");
			this.toolCrop.BackColor = System.Drawing.Color.Transparent;
			this.toolCrop.DisabledImage = ((System.Drawing.Image)(resources.GetObject("toolCrop.DisabledImage")));
			this.toolCrop.Group = "MainToolBox";
			this.toolCrop.HoverImage = null;
			this.toolCrop.Image = ((System.Drawing.Image)(resources.GetObject("toolCrop.Image")));
			this.toolCrop.IsSelected = false;
			this.toolCrop.Name = "toolCrop";
			this.toolCrop.Tag = "Crop";
			this.toolTip1.SetToolTip(this.toolCrop, resources.GetString("toolCrop.ToolTip"));
			// 
			// toolAnnotate
			// 
			this.toolAnnotate.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolAnnotate.ActiveImage")));
			resources.ApplyResources(this.toolAnnotate, "toolAnnotate");
			this.toolAnnotate.BackColor = System.Drawing.Color.Transparent;
			this.toolAnnotate.DisabledImage = ((System.Drawing.Image)(resources.GetObject("toolAnnotate.DisabledImage")));
			this.toolAnnotate.Group = "MainToolBox";
			this.toolAnnotate.HoverImage = null;
			this.toolAnnotate.Image = ((System.Drawing.Image)(resources.GetObject("toolAnnotate.Image")));
			this.toolAnnotate.IsSelected = false;
			this.toolAnnotate.Name = "toolAnnotate";
			this.toolAnnotate.Tag = "Annotate";
			this.toolTip1.SetToolTip(this.toolAnnotate, resources.GetString("toolAnnotate.ToolTip"));
			// 
			// toolScreenshot
			// 
			this.toolScreenshot.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolScreenshot.ActiveImage")));
			resources.ApplyResources(this.toolScreenshot, "toolScreenshot");
			this.toolScreenshot.BackColor = System.Drawing.Color.Transparent;
			this.toolScreenshot.DisabledImage = null;
			this.toolScreenshot.Group = "MainToolBox";
			this.toolScreenshot.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolScreenshot.HoverImage")));
			this.toolScreenshot.Image = ((System.Drawing.Image)(resources.GetObject("toolScreenshot.Image")));
			this.toolScreenshot.IsSelectable = false;
			this.toolScreenshot.IsSelected = false;
			this.toolScreenshot.Name = "toolScreenshot";
			this.toolScreenshot.Tag = "AnnotateScreenshot";
			this.toolTip1.SetToolTip(
					this.toolScreenshot,
					resources.GetString("toolScreenshot.ToolTip"));
			// 
			// toolTethered
			// 
			this.toolTethered.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolTethered.ActiveImage")));
			resources.ApplyResources(this.toolTethered, "toolTethered");
			this.toolTethered.BackColor = System.Drawing.Color.Transparent;
			this.toolTethered.DisabledImage = null;
			this.toolTethered.Group = "MainToolBox";
			this.toolTethered.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolTethered.HoverImage")));
			this.toolTethered.Image = ((System.Drawing.Image)(resources.GetObject("toolTethered.Image")));
			this.toolTethered.IsSelectable = false;
			this.toolTethered.IsSelected = false;
			this.toolTethered.Name = "toolTethered";
			this.toolTethered.Tag = "EnableTetheredShooting";
			this.toolTip1.SetToolTip(this.toolTethered, resources.GetString("toolTethered.ToolTip"));
			// 
			// ToolBox
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.toolTethered);
			this.Controls.Add(this.toolScreenshot);
			this.Controls.Add(this.toolSaveAll);
			this.Controls.Add(this.toolSave);
			this.Controls.Add(this.toolOpen);
			this.Controls.Add(this.toolUploader);
			this.Controls.Add(this.toolRealCrop);
			this.Controls.Add(this.toolCrop);
			this.Controls.Add(this.toolAnnotate);
			this.Name = "ToolBox";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
