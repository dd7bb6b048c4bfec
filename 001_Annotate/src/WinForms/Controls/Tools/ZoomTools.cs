/*
 * Zoom in, zoom out and fit tools that are visible only in Annotate mode. Selecting zoom in pops
 * up a balloon hint about panning.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Controls.Tools
{
	public class ZoomTools : ToolBoxBase
	{
		private System.ComponentModel.IContainer components;
		private ToolTip toolTip1;
		private Tool toolZoomIn;
		private Tool toolZoomOut;
		private Tool toolFit;
		private ToolTip toolTipHint;

		public ZoomTools()
		{
			InitializeComponent();
			DrawBevelBorder = false;
			Register(toolTip1);
		}

		public override void SetUIMode(UIMode value)
		{
			// Does not call the base implementation. Only visibility follows the UI mode here.
			Visible = value == UIMode.Annotate;
		}

		private void toolZoomIn_Selected(object sender, EventArgs e)
		{
			// Shows the hint 50 pixels right of and 50 pixels above the zoom-in tool's origin, for
			// 3000 milliseconds.
			toolTipHint.Show(Resources.PanHint, toolZoomIn,
			                 50,
			                 -50,
							 3000);
		}

		public void GoToViewMode()
		{
			Visible = false;
		}

		/// <summary>
		/// Calls the base SetUIMode directly and bypasses the override above, so this call does not
		/// change Visible.
		/// </summary>
		public void HideViewMode(UIMode uiMode)
		{
			base.SetUIMode(uiMode);
		}


		#region Designer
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZoomTools));
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolZoomIn = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolZoomOut = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolFit = new Annotate.WinForms.Controls.Tools.Tool();
			this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// toolZoomIn
			// 
			this.toolZoomIn.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolZoomIn.ActiveImage")));
			resources.ApplyResources(this.toolZoomIn, "toolZoomIn");
			this.toolZoomIn.BackColor = System.Drawing.Color.Transparent;
			this.toolZoomIn.DisabledImage = null;
			this.toolZoomIn.Group = "Zoom";
			this.toolZoomIn.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolZoomIn.HoverImage")));
			this.toolZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("toolZoomIn.Image")));
			this.toolZoomIn.IsSelectable = false;
			this.toolZoomIn.IsSelected = false;
			this.toolZoomIn.Name = "toolZoomIn";
			this.toolZoomIn.Tag = "ZoomIn";
			this.toolTip1.SetToolTip(this.toolZoomIn, resources.GetString("toolZoomIn.ToolTip"));
			this.toolZoomIn.Selected += new System.EventHandler(this.toolZoomIn_Selected);
			// 
			// toolZoomOut
			// 
			this.toolZoomOut.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolZoomOut.ActiveImage")));
			resources.ApplyResources(this.toolZoomOut, "toolZoomOut");
			this.toolZoomOut.BackColor = System.Drawing.Color.Transparent;
			this.toolZoomOut.DisabledImage = null;
			this.toolZoomOut.Group = "Zoom";
			this.toolZoomOut.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolZoomOut.HoverImage")));
			this.toolZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("toolZoomOut.Image")));
			this.toolZoomOut.IsSelectable = false;
			this.toolZoomOut.IsSelected = false;
			this.toolZoomOut.Name = "toolZoomOut";
			this.toolZoomOut.Tag = "ZoomOut";
			this.toolTip1.SetToolTip(this.toolZoomOut, resources.GetString("toolZoomOut.ToolTip"));
			// 
			// toolFit
			// 
			this.toolFit.ActiveImage = ((System.Drawing.Image)(resources.GetObject("toolFit.ActiveImage")));
			resources.ApplyResources(this.toolFit, "toolFit");
			this.toolFit.BackColor = System.Drawing.Color.Transparent;
			this.toolFit.DisabledImage = null;
			this.toolFit.Group = "Zoom";
			this.toolFit.HoverImage = ((System.Drawing.Image)(resources.GetObject("toolFit.HoverImage")));
			this.toolFit.Image = ((System.Drawing.Image)(resources.GetObject("toolFit.Image")));
			this.toolFit.IsSelectable = false;
			this.toolFit.IsSelected = false;
			this.toolFit.Name = "toolFit";
			this.toolFit.Tag = "ZoomFit";
			this.toolTip1.SetToolTip(this.toolFit, resources.GetString("toolFit.ToolTip"));
			// 
			// toolTipHint
			// 
			this.toolTipHint.IsBalloon = true;
			this.toolTipHint.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTipHint.ToolTipTitle = "Panning";
			// 
			// ZoomTools
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolFit);
			this.Controls.Add(this.toolZoomOut);
			this.Controls.Add(this.toolZoomIn);
			this.Name = "ZoomTools";
			this.ResumeLayout(false);
		}

		#endregion

		#endregion
	}
}
