/*
 * Asks whether to save changes to a file and records the answer in Result. Save, DontSave and
 * Cancel each have a button whose click handler sets the value and closes the dialog. The message
 * text is a format string filled with the file's name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Annotate.WinForms.Controls;
using System.Windows.Forms;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms
{
    public class UnsavedChangesDialog : AnnotateDialog
    {
        private IContainer components;
        private Label labelMessage;
        private LeftPaneButton leftPaneButtonSave;
        private LeftPaneButton leftPaneButtonDontSave;
        private ToolTip toolTip1;
        private LeftPaneButton leftPaneButtonCancel;

        public SaveOrNot Result
        {
            get; set;
        }

        public UnsavedChangesDialog(string file)
        {
            InitializeComponent();
            var name = Path.GetFileNameWithoutExtension(file);
            // The resource text holds a placeholder for the name. For example, the file
            // C:\docs\report.txt gives report.
            labelMessage.Text = string.Format(labelMessage.Text, name);
            // Cancel is the default, so closing by any other means, such as the title bar, reports
            // Cancel.
            Result = SaveOrNot.Cancel;
        }

        #region Button handling

        private void leftPaneButtonSave_Click(object sender, EventArgs e)
        {
            Result = SaveOrNot.Save;
            Close();
        }

        private void leftPaneButtonDontSave_Click(object sender, EventArgs e)
        {
            Result = SaveOrNot.DontSave;
            Close();
        }

        private void leftPaneButtonCancel_Click(object sender, EventArgs e)
        {
            Result = SaveOrNot.Cancel;
            Close();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UnsavedChangesDialog));
            labelMessage = new Label();
            leftPaneButtonSave = new LeftPaneButton();
            leftPaneButtonDontSave = new LeftPaneButton();
            leftPaneButtonCancel = new LeftPaneButton();
            toolTip1 = new ToolTip(components);
            SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(labelMessage, "labelMessage");
            labelMessage.Name = "labelMessage";
            // 
            // leftPaneButtonSave
            // 
            leftPaneButtonSave.BackColor = Color.DarkGray;
            resources.ApplyResources(leftPaneButtonSave, "leftPaneButtonSave");
            leftPaneButtonSave.FlatAppearance.BorderColor = Color.DimGray;
            leftPaneButtonSave.ForeColor = Color.LightGray;
            leftPaneButtonSave.Name = "leftPaneButtonSave";
            toolTip1.SetToolTip(leftPaneButtonSave, resources.GetString("leftPaneButtonSave.ToolTip"));
            leftPaneButtonSave.UseVisualStyleBackColor = true;
            leftPaneButtonSave.Click += leftPaneButtonSave_Click;
            // 
            // leftPaneButtonDontSave
            // 
            leftPaneButtonDontSave.BackColor = Color.DarkGray;
            resources.ApplyResources(leftPaneButtonDontSave, "leftPaneButtonDontSave");
            leftPaneButtonDontSave.FlatAppearance.BorderColor = Color.DimGray;
            leftPaneButtonDontSave.ForeColor = Color.LightGray;
            leftPaneButtonDontSave.Name = "leftPaneButtonDontSave";
            toolTip1.SetToolTip(leftPaneButtonDontSave, resources.GetString("leftPaneButtonDontSave.ToolTip"));
            leftPaneButtonDontSave.UseVisualStyleBackColor = true;
            leftPaneButtonDontSave.Click += leftPaneButtonDontSave_Click;
            // 
            // leftPaneButtonCancel
            // 
            leftPaneButtonCancel.BackColor = Color.DarkGray;
            resources.ApplyResources(leftPaneButtonCancel, "leftPaneButtonCancel");
            leftPaneButtonCancel.DialogResult = DialogResult.Cancel;
            leftPaneButtonCancel.FlatAppearance.BorderColor = Color.DimGray;
            leftPaneButtonCancel.ForeColor = Color.LightGray;
            leftPaneButtonCancel.Name = "leftPaneButtonCancel";
            toolTip1.SetToolTip(leftPaneButtonCancel, resources.GetString("leftPaneButtonCancel.ToolTip"));
            leftPaneButtonCancel.UseVisualStyleBackColor = true;
            leftPaneButtonCancel.Click += leftPaneButtonCancel_Click;
            // 
            // toolTip1
            // 
            toolTip1.IsBalloon = true;
            // 
            // UnsavedChangesDialog
            // 
            AcceptButton = leftPaneButtonSave;
            resources.ApplyResources(this, "$this");
            CancelButton = leftPaneButtonCancel;
            Controls.Add(leftPaneButtonCancel);
            Controls.Add(leftPaneButtonDontSave);
            Controls.Add(leftPaneButtonSave);
            Controls.Add(labelMessage);
            Name = "UnsavedChangesDialog";
            ResumeLayout(false);
        }

    }
}
