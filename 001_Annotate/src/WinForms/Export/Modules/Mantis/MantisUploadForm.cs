using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.Extensions.Mantis;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Properties;
using MRG.Controls.UI;

namespace Annotate.WinForms.Export.Modules.Mantis
{
    /// <summary>
    /// Upload an image to Mantis screenshot.
    /// </summary>
    public partial class MantisUploadForm : AnnotateDialog, IMantisUploadView
    {
        private Attachment attachment;
        private bool uploadComplete;
        private readonly Shader shader;
        private EventHandler upload;
        private EventHandler selectedProjectChanged;

        /// <summary>
        /// An event raised when the user clicks on the Upload! button.
        /// </summary>
        public event EventHandler Upload
        {
            // Synchronized makes add and remove lock on this form instance.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.upload += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.upload -= value; }
        }

        /// <summary>
        /// The form that this instance represents.
        /// </summary>
        public Form Window
        {
            get { return this; }
        }

        /// <summary>
        /// An event that fires when the selected project changes.
        /// </summary>
        public event EventHandler SelectedProjectChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { this.selectedProjectChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { this.selectedProjectChanged -= value; }
        }

        /// <summary>
        /// The currently selected project.
        /// </summary>
        public Annotate.Extensions.Mantis.Project SelectedProject
        {
            get { return this.comboBoxProjects.SelectedItem as Annotate.Extensions.Mantis.Project; }
        }

        /// <summary>
        /// The currently selected category.
        /// </summary>
        public Annotate.Extensions.Mantis.Category SelectedCategory
        {
            get { return this.comboBoxCategories.SelectedItem as Annotate.Extensions.Mantis.Category; }
        }

        /// <summary>
        /// Entry to be uploaded.
        /// </summary>
        public MantisEntry Entry
        {
            // A new entry is built from the current control values on each read. Category is null
            // when no category is selected.
            get { return new MantisEntry(textBoxSummary.Text, textBoxDescription.Text, "", attachment) { Category = this.SelectedCategory }; }
            // The setter fills only the attachment and text fields. The category selection is left
            // as it is, and value must not be null.
            set
            {
                this.attachment = value.Attachment;
                this.textBoxSummary.Text = value.Summary;
                this.textBoxDescription.Text = value.Description;
            }
        }

        /// <summary>
        /// ID of most recently used project. Starts out unchanged, and remains unchanged unless user changes it in Create Bug dialog.
        /// </summary>
        public string RecentProjectID { get; set; }

        /// <summary>
        /// ID of most recently used category. Starts out unchanged, and remains unchanged unless user changes it in Create Bug dialog.
        /// </summary>
        public string RecentCategoryID { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MantisUploadForm()
        {
            InitializeComponent();
            shader = new Shader(this);
        }

        private void InvokeUpload()
        {
            if (this.upload != null)
                this.upload(this, EventArgs.Empty);
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            // The same button does two jobs. Before the upload finishes it raises Upload; once
            // IndicateUploadComplete has set uploadComplete, it closes the dialog with OK.
            if (!uploadComplete)
                InvokeUpload();
            else
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Indicate that the upload has completed.
        /// Presenter will call this.
        /// </summary>
        /// <param name="complete">upload complete event object</param>
        public void IndicateUploadComplete(MantisUploadComplete complete)
        {
            // The presenter may call this from a worker thread. Invoke runs it again on the UI
            // thread and blocks until it has finished.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<MantisUploadComplete>(IndicateUploadComplete), complete);
                return;
            }
            HideLoadingCircle(loadingCircle1);
            // This must come after HideLoadingCircle. HideLoadingCircle calls EnableUI, which
            // could disable the button if the summary is empty or no project is selected, and then
            // the OK button could not close the form.
            buttonUpload.Enabled = true;
            buttonUpload.Text = Resources.OKText;
            ApplicationWorkflow.OpenUrl(complete.ContinuationUrl);

            uploadComplete = true;

        }

        private void ShowLoadingCircle(LoadingCircle circle)
        {
            this.comboBoxCategories.Enabled = false;
            this.comboBoxProjects.Enabled = false;
            this.buttonUpload.Enabled = false;
            circle.Active = true;
            circle.Visible = true;
        }

        private void HideLoadingCircle(LoadingCircle circle)
        {
            this.comboBoxCategories.Enabled = true;
            this.comboBoxProjects.Enabled = true;
            // EnableUI is used here rather than a plain true, so upload stays off until there is a
            // summary and a selected project.
            this.EnableUI();
            circle.Active = false;
            circle.Visible = false;
        }

        /// <summary>
        /// When uploading, disable the buttons, and enable the loading circle.
        /// </summary>
        public void IndicateUploadInProgress()
        {
            if (this.InvokeRequired)
            {
                Invoke(new Core.Util.Action(IndicateUploadInProgress));
                return;
            }
            this.buttonUpload.Enabled = false;
            this.buttonCancel.Enabled = false;
            this.ShowLoadingCircle(loadingCircle1);
        }

        /// <summary>
        /// Indicate that the category loading has completed.
        /// </summary>
        /// <param name="categories">List of categories</param>
        public void IndicateCategoryLoadingComplete(List<Category> categories)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<List<Category>>(IndicateCategoryLoadingComplete), categories);
                return;
            }
            this.comboBoxCategories.Items.Clear();
            // Refilling the list drops any earlier selection. If no item matches RecentCategoryID,
            // nothing is selected and SelectedCategory stays null.
            this.comboBoxCategories.Items.AddRange(categories.ToArray());

            foreach (Category category in comboBoxCategories.Items)
            {
                if (this.RecentCategoryID == category.ID)
                {
                    this.comboBoxCategories.SelectedItem = category;
                    break;
                }
            }

            HideLoadingCircle(loadingCircle1);
        }

        /// <summary>
        /// Indicate Category loading has begun.
        /// </summary>
        public void IndicateCategoryLoadingInProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Core.Util.Action(this.IndicateCategoryLoadingInProgress));
                return;
            }
            // This circle is shared with upload progress. HideLoadingCircle from either path hides
            // it.
            this.ShowLoadingCircle(loadingCircle1);
        }

        /// <summary>
        /// Indicate that the project loading has begun.
        /// </summary>
        public void IndicateProjectsLoadingInProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Core.Util.Action(this.IndicateProjectsLoadingInProgress));
                return;
            }
            this.ShowLoadingCircle(loadingCircleProjects);
        }

        /// <summary>
        /// Indicate that project loading has been completed.
        /// </summary>
        /// <param name="projects">Projects to show in list</param>
        public void IndicateProjectsLoadingComplete(List<Annotate.Extensions.Mantis.Project> projects)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<List<Annotate.Extensions.Mantis.Project>>(IndicateProjectsLoadingComplete), projects);
                return;
            }
            this.comboBoxProjects.Items.Clear();
            this.comboBoxProjects.Items.AddRange(projects.ToArray());

            foreach (Annotate.Extensions.Mantis.Project project in this.comboBoxProjects.Items)
            {
                if (this.RecentProjectID == project.ID)
                {
                    // Setting SelectedItem raises SelectedIndexChanged, so SelectedProjectChanged
                    // fires and the upload button state is recomputed.
                    this.comboBoxProjects.SelectedItem = project;
                    break;
                }
            }

            HideLoadingCircle(loadingCircleProjects);
        }

        /// <summary>
        /// Close this window
        /// </summary>
        void IMantisUploadView.Close()
        {
            if (this.InvokeRequired)
            {
                // Inside this explicit interface member, this.Close binds to Form.Close and not
                // back to this method, so the call does not recurse.
                Invoke(new Core.Util.Action(this.Close));
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Show an error.
        /// </summary>
        /// <param name="message"></param>
        public void ShowError(string message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(ShowError), message);
                return;
            }
            Notification.Show(message, Resources.Error, this.shader, this);
        }

        /// <summary>
        /// Show the dialog.
        /// </summary>
        public new void ShowDialog()
        {
            // This hides Form.ShowDialog to give a void signature, so callers read DialogResult
            // from the property after it returns.
            base.ShowDialog();
        }

        private void OnSelectedProjectChanged()
        {
            if (this.selectedProjectChanged != null)
                this.selectedProjectChanged(this, EventArgs.Empty);
        }

        private void textBoxSummary_TextChanged(object sender, EventArgs e)
        {
            this.EnableUI();
        }

        private void EnableUI()
        {
            // A category is not required. An entry can be uploaded with a null Category.
            this.buttonUpload.Enabled = this.textBoxSummary.Text != "" && this.SelectedProject != null;
        }

        private void comboBoxProjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnSelectedProjectChanged();
            this.EnableUI();
        }
    }

}
