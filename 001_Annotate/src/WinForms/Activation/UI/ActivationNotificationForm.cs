/*
 * Shows a dialog with a title, two messages, a picture and a feature list for one version, plus
 * go-pro and cancel buttons. The properties write straight into controls built by
 * InitializeComponent, so they work only after the constructor has run. Cancel, by button or Esc,
 * closes with DialogResult.Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Deployment;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Activation.UI
{
    public class ActivationNotificationForm : AnnotateDialog
    {
        private IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private LeftPaneButton buttonGoPro;
        private LeftPaneButton buttonCancel;
        private PictureBox pictureBox1;
        private Label label4;
        private FeatureView featureView1;
        private Panel panelTop;
        private Panel panelBottom;
        private Panel panelCenter;

        public event EventHandler GoPro;

        public ApplicationVersion ExpertFeatures
        {
            get { return featureView1.Version; }
            set { featureView1.Version = value; }
        }

        public string ButtonTitle
        {
            get { return buttonGoPro.Text; }
            set { buttonGoPro.Text = value; }
        }

        /// <summary>
        /// Sets both the window caption and the orange heading label, so the two always show the
        /// same text.
        /// </summary>
        public string Title
        {
            get { return Text; }
            set
            {
                Text = value;
                label1.Text = value;
            }
        }

        /// <summary>
        /// Message1 lives in label3 and Message2 in label2; the label numbers do not follow the
        /// message order.
        /// </summary>
        public string Message1
        {
            get { return label3.Text; }
            set { label3.Text = value; }
        }

        public string Message2
        {
            get { return label2.Text; }
            set { label2.Text = value; }
        }

        public ActivationNotificationForm()
        {
            InitializeComponent();
        }

        private void leftPaneButton2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Only raises GoPro and leaves the form open with no DialogResult set, so any closing is
        /// up to the subscriber; with no subscriber a click does nothing.
        /// </summary>
        private void buttonGoPro_Click(object sender, EventArgs e)
        {
            EventHandler handler = GoPro;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ActivationNotificationForm));
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            buttonGoPro = new LeftPaneButton();
            buttonCancel = new LeftPaneButton();
            pictureBox1 = new PictureBox();
            label4 = new Label();
            featureView1 = new FeatureView();
            panelTop = new Panel();
            panelBottom = new Panel();
            panelCenter = new Panel();
            ((ISupportInitialize)pictureBox1).BeginInit();
            panelTop.SuspendLayout();
            panelBottom.SuspendLayout();
            panelCenter.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = Color.Orange;
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // buttonGoPro
            // 
            resources.ApplyResources(buttonGoPro, "buttonGoPro");
            buttonGoPro.BackColor = Color.DarkGray;
            buttonGoPro.FlatAppearance.BorderColor = Color.DimGray;
            buttonGoPro.ForeColor = Color.LightGray;
            buttonGoPro.Name = "buttonGoPro";
            buttonGoPro.UseVisualStyleBackColor = true;
            buttonGoPro.Click += buttonGoPro_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.BackColor = Color.DarkGray;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.FlatAppearance.BorderColor = Color.DimGray;
            buttonCancel.ForeColor = Color.LightGray;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += leftPaneButton2_Click;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Resources.AE_startup;
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // featureView1
            // 
            resources.ApplyResources(featureView1, "featureView1");
            featureView1.Name = "featureView1";
            featureView1.Version = null;
            // 
            // panelTop
            // 
            panelTop.Controls.Add(label4);
            panelTop.Controls.Add(label3);
            panelTop.Controls.Add(label2);
            panelTop.Controls.Add(label1);
            panelTop.Controls.Add(pictureBox1);
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Name = "panelTop";
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(buttonGoPro);
            panelBottom.Controls.Add(buttonCancel);
            resources.ApplyResources(panelBottom, "panelBottom");
            panelBottom.Name = "panelBottom";
            // 
            // panelCenter
            // 
            panelCenter.Controls.Add(featureView1);
            resources.ApplyResources(panelCenter, "panelCenter");
            panelCenter.Name = "panelCenter";
            // 
            // ActivationNotificationForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(panelCenter);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            Name = "ActivationNotificationForm";
            ((ISupportInitialize)pictureBox1).EndInit();
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelBottom.ResumeLayout(false);
            panelCenter.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
