namespace Annotate.WinForms.Export.Modules.Mantis
{
    partial class MantisSettings
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelMantisUrl;
        private System.Windows.Forms.TextBox textBoxBaseUrl;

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
            this.labelMantisUrl = new System.Windows.Forms.Label();
            this.textBoxBaseUrl = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelMantisUrl
            // 
            this.labelMantisUrl.AutoSize = true;
            this.labelMantisUrl.Location = new System.Drawing.Point(4, 4);
            this.labelMantisUrl.Name = "labelMantisUrl";
            this.labelMantisUrl.Size = new System.Drawing.Size(52, 13);
            this.labelMantisUrl.TabIndex = 0;
            this.labelMantisUrl.Text = "Mantis url";
            // 
            // textBoxBaseUrl
            // 
            this.textBoxBaseUrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxBaseUrl.Location = new System.Drawing.Point(62, 1);
            this.textBoxBaseUrl.MaximumSize = new System.Drawing.Size(290, 20);
            this.textBoxBaseUrl.Name = "textBoxBaseUrl";
            this.textBoxBaseUrl.Size = new System.Drawing.Size(207, 20);
            this.textBoxBaseUrl.TabIndex = 1;
            // 
            // MantisSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxBaseUrl);
            this.Controls.Add(this.labelMantisUrl);
            this.Name = "MantisSettings";
            this.Size = new System.Drawing.Size(277, 25);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
