/*
 * Supplies a borderless, half-transparent dim gray form that shades whatever lies under it.
 * Closing it only hides it, so one instance can be shown and hidden again and again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms
{
    /// <summary>
    /// A form that appears behind all open dialogs when the program is doing an operation. <para/>
    /// Call BringToFront() any time after a dialog is opened.
    /// </summary>
    public class ShadeForm : Form
    {
        #region Construction

        public ShadeForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Closing is cancelled and the form is hidden instead, so the instance and its window
        /// survive for later reuse.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
        #endregion

        #region Windows Form Designer generated code
        private IContainer components = null;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.DimGray;
            ClientSize = new Size(292, 266);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ShadeForm";
            Opacity = 0.5;
            ShowInTaskbar = false;
            Text = "ShadeForm";
            TransparencyKey = Color.Magenta;
            ResumeLayout(false);
        }
        #endregion
    }
}
