using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Annotate.WinForms.Controls;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Workflow.TetheredShooting.UI
{
    partial class TetheredShootingDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TetheredShootingDialog));
            this.buttonPickFolder = new Annotate.WinForms.Controls.LeftPaneButton();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonOn = new Annotate.WinForms.Controls.LeftPaneButton();
            this.buttonOff = new Annotate.WinForms.Controls.LeftPaneButton();
            this.imageListView1 = new Manina.Windows.Forms.ImageListView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipHint = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxAnnotate = new System.Windows.Forms.CheckBox();
            this.checkBoxDelete = new System.Windows.Forms.CheckBox();
            this.toolTipError = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxSource = new System.Windows.Forms.ComboBox();
            this.radioButtonCamera = new System.Windows.Forms.RadioButton();
            this.radioButtonFolder = new System.Windows.Forms.RadioButton();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonCapture = new Annotate.WinForms.Controls.LeftPaneButton();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();

            this.buttonPickFolder.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.buttonPickFolder, "buttonPickFolder");
            this.buttonPickFolder.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonPickFolder.ForeColor = System.Drawing.Color.LightGray;
            this.buttonPickFolder.Name = "buttonPickFolder";
            this.buttonPickFolder.UseVisualStyleBackColor = true;
            this.buttonPickFolder.Click += new System.EventHandler(this.buttonPickFolder_Click);

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.buttonOn, "buttonOn");
            this.buttonOn.BackColor = System.Drawing.Color.DarkGray;
            this.buttonOn.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonOn.ForeColor = System.Drawing.Color.DimGray;
            this.buttonOn.Name = "buttonOn";
            this.buttonOn.UseVisualStyleBackColor = true;
            this.buttonOn.Click += new System.EventHandler(this.buttonOn_Click);

            resources.ApplyResources(this.buttonOff, "buttonOff");
            this.buttonOff.BackColor = System.Drawing.Color.DarkGray;
            this.buttonOff.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonOff.ForeColor = System.Drawing.Color.LightGray;
            this.buttonOff.Name = "buttonOff";
            this.buttonOff.UseVisualStyleBackColor = false;
            this.buttonOff.Click += new System.EventHandler(this.buttonOff_Click);

            resources.ApplyResources(this.imageListView1, "imageListView1");
            this.imageListView1.BackColor = System.Drawing.Color.Black;
            this.imageListView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageListView1.ContextMenuStrip = this.contextMenuStrip1;
            this.imageListView1.DefaultImage = ((System.Drawing.Image)(resources.GetObject("imageListView1.DefaultImage")));
            this.imageListView1.ErrorImage = ((System.Drawing.Image)(resources.GetObject("imageListView1.ErrorImage")));
            this.imageListView1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imageListView1.Name = "imageListView1";
            this.imageListView1.View = Manina.Windows.Forms.View.Gallery;
            this.imageListView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.imageListView1_KeyPress);
            this.imageListView1.ItemDoubleClick += new Manina.Windows.Forms.ItemDoubleClickEventHandler(this.imageListView1_ItemDoubleClick);

            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");

            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);

            resources.ApplyResources(this.checkBoxAnnotate, "checkBoxAnnotate");
            this.checkBoxAnnotate.Name = "checkBoxAnnotate";
            this.toolTipHint.SetToolTip(this.checkBoxAnnotate, resources.GetString("checkBoxAnnotate.ToolTip"));
            this.checkBoxAnnotate.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.checkBoxDelete, "checkBoxDelete");
            this.checkBoxDelete.Name = "checkBoxDelete";
            this.toolTipHint.SetToolTip(this.checkBoxDelete, resources.GetString("checkBoxDelete.ToolTip"));
            this.checkBoxDelete.UseVisualStyleBackColor = true;

            this.toolTipError.IsBalloon = true;
            this.toolTipError.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            this.toolTipError.ToolTipTitle = "Folder not found";

            this.comboBoxSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSource.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSource, "comboBoxSource");
            this.comboBoxSource.Name = "comboBoxSource";
            this.comboBoxSource.SelectedIndexChanged += new System.EventHandler(this.comboBoxSource_SelectedIndexChanged);

            resources.ApplyResources(this.radioButtonCamera, "radioButtonCamera");
            this.radioButtonCamera.Name = "radioButtonCamera";
            this.radioButtonCamera.TabStop = true;
            this.radioButtonCamera.UseVisualStyleBackColor = true;
            this.radioButtonCamera.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);

            resources.ApplyResources(this.radioButtonFolder, "radioButtonFolder");
            this.radioButtonFolder.Name = "radioButtonFolder";
            this.radioButtonFolder.TabStop = true;
            this.radioButtonFolder.UseVisualStyleBackColor = true;
            this.radioButtonFolder.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);

            resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxPath_KeyPress);

            this.buttonCapture.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.buttonCapture, "buttonCapture");
            this.buttonCapture.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
            this.buttonCapture.ForeColor = System.Drawing.Color.LightGray;
            this.buttonCapture.Name = "buttonCapture";
            this.buttonCapture.UseVisualStyleBackColor = true;
            this.buttonCapture.Click += new System.EventHandler(this.buttonCapture_Click);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonFolder);
            this.Controls.Add(this.buttonCapture);
            this.Controls.Add(this.textBoxFolder);
            this.Controls.Add(this.comboBoxSource);
            this.Controls.Add(this.radioButtonCamera);
            this.Controls.Add(this.checkBoxDelete);
            this.Controls.Add(this.checkBoxAnnotate);
            this.Controls.Add(this.imageListView1);
            this.Controls.Add(this.buttonOff);
            this.Controls.Add(this.buttonOn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonPickFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "TetheredShootingDialog";
            this.ShowInTaskbar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TetheredShootingDialog_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Annotate.WinForms.Controls.LeftPaneButton buttonPickFolder;
        private System.Windows.Forms.Label label1;
        private LeftPaneButton buttonOn;
        private LeftPaneButton buttonOff;
        private ImageListView imageListView1;
        private ToolTip toolTipHint;
        private ToolTip toolTipError;
        private CheckBox checkBoxAnnotate;
        private CheckBox checkBoxDelete;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ComboBox comboBoxSource;
        private RadioButton radioButtonCamera;
        private RadioButton radioButtonFolder;
        private TextBox textBoxFolder;
        private LeftPaneButton buttonCapture;

    }
}
