/*
 * Borderless, self-sizing popup form that shows picture items in a horizontal icon list and is
 * shown owned by the form containing the given parent button. The constructor hands GetOffset to a
 * sticky helper as its location callback and attaches a fader to the form. The caller loads items,
 * then calls Popup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Dialogs {
	public class ExportSelectionPopup : AnnotateDialog, IExportSelectionView {
		readonly Control parentButton;
		StickyForm sticky;
		FormFader fader;
		private IContainer components;
		private IconList iconList1;

		public ExportSelectionPopup(Control parentButton) {
			this.parentButton = parentButton;
			InitializeComponent();
			// Replaces the TopDown flow set by the designer, so the icons run in a row.
			iconList1.FlowDirection = FlowDirection.LeftToRight;
			sticky = new StickyForm(this, new LocationGetter(GetOffset), parentButton, parentButton.FindForm());
			fader = new FormFader(this);
		}

		Point GetOffset(Control parent) {
			// Gives the screen coordinates of the parent control's top-left corner.
			return parent.PointToScreen(new Point(0, 0));
		}

		public void LoadItems(List<PictureItem> items) {
			iconList1.Items = items;
		}

		#region IExportSelectionView Members

		void IExportSelectionView.Close() {
			this.Close();
		}


		#endregion

		public void Popup() {
			// Showing only when hidden avoids calling Show on a form that is already open, and
			// Manual start position lets code place the form.
			if (!Visible) {
				this.StartPosition = FormStartPosition.Manual;
				Show(parentButton.FindForm());
			}
		}

		private void iconList1_MouseEnter(object sender, EventArgs e) {
			// Focus follows the pointer so the list gets keyboard input without a click.
			iconList1.Focus();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.iconList1 = new IconList();
			this.SuspendLayout();
			// 
			// iconList1
			// 
			this.iconList1.AutoSize = true;
			this.iconList1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.iconList1.FlowDirection = FlowDirection.TopDown;
			this.iconList1.Items = null;
			this.iconList1.Location = new Point(2, 3);
			this.iconList1.Margin = new Padding(4);
			this.iconList1.Name = "iconList1";
			this.iconList1.Size = new Size(8, 8);
			this.iconList1.TabIndex = 0;
			this.iconList1.MouseEnter += new EventHandler(this.iconList1_MouseEnter);
			// 
			// ExportSelectionPopup
			// 
			this.AutoScaleDimensions = new SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ClientSize = new Size(55, 139);
			this.Controls.Add(this.iconList1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "ExportSelectionPopup";
			this.Text = "ExportSelectionPopup";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
