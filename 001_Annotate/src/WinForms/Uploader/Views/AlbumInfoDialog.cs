/*
 * Collects a name, a description and a private flag for a new album. Create stays enabled only
 * while the name has non-blank text.
 */
using System;

using System.Windows.Forms;
using Annotate.WinForms.Controls;
using EvmeLio;

namespace Annotate.WinForms.Uploader.Views {
    public partial class AlbumInfoDialog : AnnotateDialog {
        public AlbumInfoDialog()
        {
            InitializeComponent();

			// The cues are created after InitializeComponent because they need the text boxes to
			// exist.
			cue = new TextBoxCue(Properties.Resources.EnterAlbumName, textBoxName);
			cue1 = new TextBoxCue(Properties.Resources.EnterAlbumDescription, textBoxDescription);
        }

        /// <summary>
        /// A new AlbumInfo is built from the current field values on every read.
        /// </summary>
        public AlbumInfo AlbumInfo {
            get {
                return new AlbumInfo(textBoxName.Text, textBoxDescription.Text, checkBoxPrivate.Checked);
            }
        }

        /// <summary>
        /// A name made only of whitespace counts as empty.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e) {
            buttonCreate.Enabled = textBoxName.Text.Trim().Length > 0;
        }
    }
}
