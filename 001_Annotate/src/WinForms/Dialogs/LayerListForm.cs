/*
 * Hosts a LayerList control in a borderless dialog with a header and a New layer button, and
 * re-raises the list's selection and visibility events as events of its own. Add, Remove and Clear
 * pass straight through to the list, and Editable keeps the button and the list in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using System.Drawing;
using Annotate.WinForms.Properties;
using Annotate.Core;

namespace Annotate.WinForms.Dialogs
{
	public class LayerListForm : AnnotateDialog
	{
		public event EventHandler NewLayer;
		public event EventHandler<TEventArgs<string>> SelectedLayerChanged;
		public event EventHandler<LayerVisibilityEventArgs> LayerVisibilityChanged;
		bool editable = true;

		private System.ComponentModel.IContainer components;
		private LayerList layerList1;
		private Panel panel1;
		private LeftPaneButton btnNewLayer;
		private PaneHeader paneHeader1;

		public LayerListForm()
		{
			this.InitializeComponent();
			// These are subscribed after InitializeComponent because layerList1 is created there.
			// The events are forwarded with the list's original sender, not this form.
			layerList1.SelectedLayerChanged += this.OnSelectedLayerChanged;
			layerList1.LayerVisibilityChanged += this.OnLayerVisibilityChanged;
		}

		public bool Editable
		{
			get { return editable; }
			set
			{
				editable = value;
				// Turning editing off disables both adding layers and editing in the list.
				this.btnNewLayer.Enabled = value;
				layerList1.Editable = value;
			}
		}

		private void OnSelectedLayerChanged(object sender, TEventArgs<string> e)
		{
			EventHandler<TEventArgs<string>> handler = this.SelectedLayerChanged;
			if (handler != null)
				handler(sender, e);
		}

		private void OnLayerVisibilityChanged(object sender, LayerVisibilityEventArgs e)
		{
			EventHandler<LayerVisibilityEventArgs> handler = this.LayerVisibilityChanged;
			if (handler != null)
				handler(sender, e);
		}


		private void btnNewLayer_Click(object sender, EventArgs e)
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// snapshot of subscribers. Unlike the forwarded list events, the sender here is the
			// form.
			EventHandler handler = this.NewLayer;
			if (handler != null)
				handler(this, e);
		}

		public ILayerMeta Add(Annotate.Core.Domain.Layer layer)
		{
			// Returns the metadata object that the list creates for the added layer.
			return layerList1.Add(layer);
		}

		public void Remove(string layerId)
		{
			layerList1.Remove(layerId);
		}

		public void Clear()
		{
			layerList1.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerListForm));
			this.layerList1 = new Annotate.WinForms.Controls.LayerList();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnNewLayer = new Annotate.WinForms.Controls.LeftPaneButton();
			this.paneHeader1 = new Annotate.WinForms.Controls.PaneHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// layerList1
			// 
			this.layerList1.AutoSize = true;
			this.layerList1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layerList1.Editable = true;
			this.layerList1.Location = new System.Drawing.Point(0, 69);
			this.layerList1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.layerList1.Name = "layerList1";
			this.layerList1.Size = new System.Drawing.Size(232, 270);
			this.layerList1.TabIndex = 0;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnNewLayer);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 25);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(232, 44);
			this.panel1.TabIndex = 1;
			// 
			// btnNewLayer
			// 
			this.btnNewLayer.BackColor = System.Drawing.Color.DarkGray;
			this.btnNewLayer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnNewLayer.BackgroundImage")));
			this.btnNewLayer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnNewLayer.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.btnNewLayer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnNewLayer.ForeColor = System.Drawing.Color.LightGray;
			this.btnNewLayer.Location = new System.Drawing.Point(4, 4);
			this.btnNewLayer.Name = "btnNewLayer";
			this.btnNewLayer.Size = new System.Drawing.Size(102, 36);
			this.btnNewLayer.TabIndex = 5;
			this.btnNewLayer.Text = "New layer";
			this.btnNewLayer.UseVisualStyleBackColor = true;
			this.btnNewLayer.Click += new System.EventHandler(this.btnNewLayer_Click);
			// 
			// paneHeader1
			// 
			this.paneHeader1.Dock = System.Windows.Forms.DockStyle.Top;
			this.paneHeader1.Location = new System.Drawing.Point(0, 0);
			this.paneHeader1.Margin = new System.Windows.Forms.Padding(4);
			this.paneHeader1.Name = "paneHeader1";
			this.paneHeader1.Size = new System.Drawing.Size(232, 25);
			this.paneHeader1.TabIndex = 6;
			// 
			// $this
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.ClientSize = new System.Drawing.Size(232, 339);
			this.Controls.Add(this.layerList1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.paneHeader1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "LayerListForm";
			this.Text = "LayerListForm";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
