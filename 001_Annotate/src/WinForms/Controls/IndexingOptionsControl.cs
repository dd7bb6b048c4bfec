/*
 * A user control that turns file indexing on or off, edits a list of folders and purges the index,
 * while showing progress from the shared FileIndexer instance. The constructor subscribes to the
 * indexer's Progress and Finished events, and Dispose in the designer part removes them. Both
 * handlers may run off the UI thread, so they marshal through Invoke before writing the status
 * label. The enable checkbox decides whether the folder list and add button can be used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Search;

namespace Annotate.WinForms.Controls
{
    public partial class IndexingOptionsControl : UserControl
    {
        public bool EnableIndexing
        {
            get { return checkBoxEnableIndex.Checked; }
            set
            {
                // Setting Checked to its current value raises no CheckedChanged, so
                // SetEnabledStatus is called directly to keep the folder list and add button in
                // step.
                checkBoxEnableIndex.Checked = value;
                SetEnabledStatus();
            }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool PurgeVisible
        {
            get { return buttonPurge.Visible; }
            set { buttonPurge.Visible = value; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        public bool StatusVisible
        {
            get { return labelIndexingStatus.Visible; }
            set { labelIndexingStatus.Visible = value; }
        }

        public IndexingOptionsControl()
        {
            InitializeComponent();

            FileIndexer.Instance.Progress += Instance_Progress;
            FileIndexer.Instance.Finished += Instance_Finished;
        }

        private void IndexingOptionsControl_Load(object sender, EventArgs e)
        {
            // Covers indexing that finished before this control was created, when the Finished
            // event will not fire again for it.
            if(FileIndexer.Instance.IsFinished)
            {
                IndicateFinished();
            }
        }

        private void Instance_Finished(object sender, EventArgs e)
        {
            IndicateFinished();
        }

        private void IndicateFinished()
        {
            // Re-enters this method on the UI thread, since Finished can be raised from the
            // indexer's thread.
            if (InvokeRequired)
            {
                Invoke(new Annotate.Core.Util.Action(IndicateFinished));
                return;
            }

            labelIndexingStatus.Text = Resources.IndexingComplete;
        }

        private void Instance_Progress(object sender, TEventArgs<IndexingProgress> e)
        {
            UpdateProgress(e.Value);
        }

        private void UpdateProgress(IndexingProgress progress)
        {
            if (InvokeRequired)
            {
                // A disposed control is skipped, and an InvalidOperationException from Invoke is
                // only traced, so that progress update is dropped.
                if (!IsDisposed)
                {
                    try
                    {
                        Invoke(new Action<IndexingProgress>(UpdateProgress), progress);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Trace.WriteLine(ex.ToString());
                    }
                }
                return;
            }

            // The first placeholder gets the annotation count and the second the file count, for
            // example 12 and 3.
            labelIndexingStatus.Text = String.Format(Resources.IndexedAnnotationsCount,
                                                     progress.AnnotationsIndexed,
                                                     progress.FilesIndexed);
        }

        public IEnumerable<string> SelectedFolders
        {
            get
            {
                List<string> folders = new List<string>();
                foreach (object folder in listBoxFolders.Items)
                {
                    folders.Add(folder.ToString());
                }
                // Returns a new array built from each item's ToString, so later list edits do not
                // change what the caller holds.
                return folders.ToArray();
            }
            set
            {
                listBoxFolders.SuspendLayout();
                // The given folders replace every existing entry.
                listBoxFolders.Items.Clear();
                foreach (string folder in value)
                {
                    listBoxFolders.Items.Add(folder);
                }
                listBoxFolders.ResumeLayout();
            }
        }


        private void listBoxFolders_KeyUp(object sender, KeyEventArgs e)
        {
            // A SelectedIndex of -1 means nothing is selected, so Delete then does nothing.
            if (e.KeyCode == Keys.Delete && listBoxFolders.SelectedIndex > -1)
            {
                listBoxFolders.Items.RemoveAt(listBoxFolders.SelectedIndex);
            }
        }

        private void buttonAddFolder_Click(object sender, EventArgs e)
        {
            string folder = ApplicationWorkflow.SelectFolder();
            // A null or empty result adds nothing, and the same folder can be added more than
            // once.
            if (!String.IsNullOrEmpty(folder))
            {
                listBoxFolders.Items.Add(folder);
            }
        }

        private void checkBoxEnableIndex_CheckedChanged(object sender, EventArgs e)
        {
            SetEnabledStatus();
        }

        private void SetEnabledStatus()
        {
            // Only the folder list and add button follow the checkbox, and the purge button stays
            // usable.
            listBoxFolders.Enabled = checkBoxEnableIndex.Checked;
            buttonAddFolder.Enabled = checkBoxEnableIndex.Checked;
        }

        private void buttonPurge_Click(object sender, EventArgs e)
        {
            if (Question.Show(Resources.PurgeIndexQuestion))
            {
                // Runs only when the user answers yes, and passes whether the indexer is running
                // now.
                FileIndexer.Instance.PurgeIndex(FileIndexer.Instance.IsRunning);
            }
        }
    }
}
