/*
 * Lets the user pick an image source, either a folder typed or browsed into the text box or a
 * camera from the combo box, switch watching on and off, and see incoming pictures in a gallery.
 * It talks to its owner only through events: SourceChanged hands over a factory for the chosen
 * source, EnabledChanged reports the on/off state, and Capture, ItemActivated and ItemRemoved pass
 * on user actions. The owner in turn calls AddPicture, SetSources, Capabilities, ShowQuestion and
 * Notify. The radio buttons choose the mode, and changing mode or selection re-raises
 * SourceChanged through ChangeFolder or ChangeCamera. When the user closes the window it is only
 * hidden, so its state is kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.PTP;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.ListViewRendering;
using Annotate.WinForms.TetheredShooting;
using Annotate.WinForms.Util;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Workflow.TetheredShooting.UI
{
    public partial class TetheredShootingDialog : AnnotateDialog, ITetheredView, IGatewayUI
    {
        /// <summary>
        /// Carries a factory rather than a source, so the listener decides when to create it:
        /// folder mode builds a new ImageHarvester on each call, and camera mode passes the view's
        /// CreateSource method.
        /// </summary>
        public event EventHandler<TEventArgs<Annotate.Core.Util.Func<IImageSource>>> SourceChanged;
        public event EventHandler<TEventArgs<string>> ItemActivated;
        public event EventHandler<TEventArgs<string>> ItemRemoved;
        public event EventHandler<TEventArgs<ISourceView>> Capture;
        public event EventHandler<TEventArgs<bool>> EnabledChanged;

        /// <summary>
        /// Built fresh on each read from the two check boxes; in camera mode the delete box is
        /// always cleared and disabled, so Delete is false there.
        /// </summary>
        public TetheredOptions Options { get { return new TetheredOptions(checkBoxAnnotate.Checked, checkBoxDelete.Checked); } }

        private TetheredCapabilities capabilities;
        public TetheredCapabilities Capabilities 
        {
            get => capabilities;
            set
            {
                capabilities = value;
                // The capture button follows SupportsCapture each time capabilities are assigned.
                buttonCapture.Enabled = value.SupportsCapture;
            }
        }

        private bool enabled = false;
        /// <summary>
        /// The setter raises EnabledChanged and repaints the buttons on every assignment, even when
        /// the value does not change.
        /// </summary>
        private bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                OnEnabledChanged(Enabled);
                UpdateControls();
            }
        }

        /// <summary>
        /// Null when nothing is selected in the combo box; SetSources only adds ISourceView items,
        /// so the cast holds for them.
        /// </summary>
        protected ISourceView SelectedCamera
        {
            get
            {
                var res = comboBoxSource.SelectedItem;
                if (res == null)
                {
                    return null;
                }
                return (ISourceView)res;
            }
        }

        public TetheredShootingDialog()
        {
            InitializeComponent();
            // Only fills the text box; no SourceChanged is raised until the folder mode or a key
            // press acts on it.
            textBoxFolder.Text = AnnotateSettings.Default.RecentHotFolder;
            imageListView1.SetRenderer(new CustomNoirRenderer(22));
        }

        private void OnCapture()
        {
            if (SelectedCamera != null)
            {
                Capture?.Invoke(this, new TEventArgs<ISourceView>(SelectedCamera));
            }
        }

        public void AddPicture(string value)
        {
            imageListView1.Items.Add(value);
        }

        public void SetSources(IEnumerable<ISourceView> sources)
        {
            // Sources arrive as new objects on each refresh, so the old selection is found again
            // by comparing ToString values.
            var selected = comboBoxSource.SelectedItem;
            comboBoxSource.Items.Clear();
            
            foreach (var c in sources)
            {
                comboBoxSource.Items.Add(c);
            }

            // If the old source is missing from the new list, nothing is selected and the
            // automatic first-source branch below is skipped as well.
            if (selected != null)
            {
                foreach (var item in comboBoxSource.Items)
                {
                    if (item.ToString() == selected.ToString())
                    {
                        comboBoxSource.SelectedItem = item;
                        break;
                    }
                }
            }
            else if (comboBoxSource.Items.Count > 0 && !radioButtonFolder.Checked)
            {
                comboBoxSource.SelectedIndex = 0;

                // With nothing selected and folder mode not chosen, the first source is chosen,
                // watching is turned on and camera mode is selected. Setting SelectedIndex and
                // radioButtonCamera.Checked both end in ChangeCamera, so SourceChanged may be
                // raised more than once here.
                Enabled = true;
                radioButtonCamera.Checked = true;
            }
        }


        private void buttonPickFolder_Click(object sender, EventArgs e)
        {
            var folder = ApplicationWorkflow.SelectFolder();
            if (!String.IsNullOrEmpty(folder))
            {
                textBoxFolder.Text = folder;
                ChangeFolder();
            }
        }

        private void textBoxPath_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress fires before the typed character reaches Text, so this check sees the text
            // as it was before the key, and settings are saved on each qualifying key.
            if (System.IO.Directory.Exists(textBoxFolder.Text))
            {
                OnFolderChanged(textBoxFolder.Text);
            }

            // Enter goes through ChangeFolder, which shows the not-found hint when the path does
            // not exist.
            if (e.KeyChar == '\r')
            {
                ChangeFolder();
            }
        }

        private void ChangeCamera()
        {
            var source = SelectedCamera;
            if (source != null)
            {
                OnCameraChanged(source);
            }
        }

        private void ChangeFolder()
        {
            if (System.IO.Directory.Exists(textBoxFolder.Text))
            {
                OnFolderChanged(textBoxFolder.Text);
            }
            else
            {
                // The hint stays visible for 5000 ms beside the text box.
                toolTipHint.Show(Properties.Resources.FolderNotFound, textBoxFolder, 5000);
            }
        }

        private void OnFolderChanged(string path)
        {
            SourceChanged?.Invoke(this, new TEventArgs<Annotate.Core.Util.Func<IImageSource>>(() => new ImageHarvester(path)));
            // Both callers pass textBoxFolder.Text as path, so the saved folder matches the one
            // sent.
            AnnotateSettings.Default.RecentHotFolder = textBoxFolder.Text;
            AnnotateSettings.Default.Save();
        }
        private void OnCameraChanged(ISourceView source)
        {
            SourceChanged?.Invoke(this, new TEventArgs<Annotate.Core.Util.Func<IImageSource>>(source.CreateSource));
        }

        private void OnEnabledChanged(bool e)
        {
            EnabledChanged?.Invoke(this, new TEventArgs<bool>(e));
        }       

        private void buttonOn_Click(object sender, EventArgs e)
        {
            Switch();
        }

        private void buttonOff_Click(object sender, EventArgs e)
        {
            Switch();
        }

        /// <summary>
        /// Both on and off buttons call this, so either one toggles. It first re-raises
        /// SourceChanged for the current mode so the owner holds the current source, then checks
        /// it: folder mode needs an existing directory, camera mode needs a selected item. If the
        /// check fails, an error balloon is shown and the state stays as it was.
        /// </summary>
        private void Switch()
        {
            var valid = true;
            
            if (radioButtonFolder.Checked)
            {
                ChangeFolder();
                valid = !String.IsNullOrEmpty(textBoxFolder.Text) && System.IO.Directory.Exists(textBoxFolder.Text);
            }
            else
            {
                ChangeCamera();
                valid = comboBoxSource.SelectedIndex >= 0;
            }

            if(!valid)
            {
                toolTipError.Show(Properties.Resources.NoSourceSelected, buttonOn, 5000);
                return;
            }
            toolTipError.Hide(buttonOn);

            Enabled = !Enabled;
        }

        

        /// <summary>
        /// The lit button shows the current state, and both buttons get the same tooltip for it.
        /// </summary>
        private void UpdateControls()
        {
            if (Enabled)
            {
                buttonOff.ForeColor = Color.DimGray;
                buttonOn.ForeColor = Color.LightGreen;
                toolTipHint.SetToolTip(buttonOn, Properties.Resources.TetheredTooltipEnabled);
                toolTipHint.SetToolTip(buttonOff, Properties.Resources.TetheredTooltipEnabled);
                Text = Properties.Resources.TetheredTitleEnabled;
            }
            else
            {
                buttonOff.ForeColor = Color.Black;
                buttonOn.ForeColor = Color.DimGray;
                toolTipHint.SetToolTip(buttonOn, Properties.Resources.TetheredTooltipDisabled);
                toolTipHint.SetToolTip(buttonOff, Properties.Resources.TetheredTooltipDisabled);
                Text = Properties.Resources.TetheredTitleDisabled;
            }            
        }

        private void TetheredShootingDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user closes are cancelled; closes for other reasons go ahead normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Hide();
                e.Cancel = true;
            }
        }

        private void imageListView1_ItemDoubleClick(object sender, ItemClickEventArgs e)
        {
            OnItemActivated(e.Item.FileName);
        }

        

        private void OnItemActivated(string fileName)
        {
            ItemActivated?.Invoke(this, new TEventArgs<string>(fileName));
        }
        private void OnItemRemoved(string fileName)
        {
            ItemRemoved?.Invoke(this, new TEventArgs<string>(fileName));
        }

        private void RemoveSelectedItems()
        {
            // The selection is copied first so that removing items does not change the collection
            // being looped over. DoEvents lets the list repaint before each ItemRemoved handler
            // runs, and the event follows the item's removal.
            var selectedItems = new List<ImageListViewItem>();
            foreach (ImageListViewItem selected in imageListView1.SelectedItems)
            {
                selectedItems.Add(selected);
            }
            foreach (ImageListViewItem item in selectedItems)
            {
                imageListView1.Items.Remove(item);
                Application.DoEvents();

                OnItemRemoved(item.FileName);
            }
        }

        private void imageListView1_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedItems();
        }

        private void comboBoxSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeCamera();
        }

        /// <summary>
        /// Both radio buttons share this handler, so one mode switch runs it twice (for the button
        /// losing the check and the one gaining it). Each run reads radioButtonFolder, so both take
        /// the same branch and SourceChanged is raised twice.
        /// </summary>
        private void radioButtons_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonFolder.Checked)
            {
                comboBoxSource.Enabled = false;
                textBoxFolder.Enabled = true;
                buttonPickFolder.Enabled = true;
                checkBoxDelete.Enabled = true;

                ChangeFolder();
            }
            else
            {
                comboBoxSource.Enabled = true;
                textBoxFolder.Enabled = false;
                buttonPickFolder.Enabled = false;
                checkBoxDelete.Enabled = false;
                // Clearing the box keeps Options.Delete false in camera mode.
                checkBoxDelete.Checked = false;

                ChangeCamera();
            }
        }

        private void buttonCapture_Click(object sender, EventArgs e)
        {
            OnCapture();
        }

        /// <summary>
        /// ShowQuestion and Notify hand the messages to the shared Dialogs helpers.
        /// </summary>
        public bool ShowQuestion(string message)
        {
            return Dialogs.Question.Show(message);
        }
        public void Notify(string message, string title)
        {
            Dialogs.Notification.Show(message, title);
        }
    }
}
