/*
 * Accepts an activation file dropped onto a window and runs activation through a modal view. Drag
 * handlers accept only a single file with a supported extension; PerformActivation shows the view
 * and relays success through this object's ActivationSucceeded event.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Annotate.Core.Util;
using Annotate.WinForms.Activation.UI;

namespace Annotate.WinForms.OnlineAccess
{
    public class ActivationFileDrop
    {
        public event EventHandler ActivationSucceeded;

        private void InvokeActivationSucceeded()
        {
            var evt = ActivationSucceeded;
            if (evt != null) { evt(new object(), EventArgs.Empty); }
        }

        /// <summary>
        /// The copy effect is set only for exactly one file with a supported extension; in every
        /// other case Effect is not changed here.
        /// </summary>
        public void HandleDragEnter(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files.Length == 1 && IsSupportedFileType(files[0]))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }

        /// <summary>
        /// Returns true once PerformActivation has returned for a single supported file, and false
        /// when the data holds no file list or the file is not accepted.
        /// </summary>
        public bool HandleDragDrop(DragEventArgs e, IWin32Window parent, Shader shader)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                var file = files[0];
                if (files.Length == 1 && IsSupportedFileType(file))
                {
                    PerformActivation(file, parent, shader);
                   
                    return true;
                }
            }
            return false;
        }

        public void PerformActivation(string fileName, IWin32Window parent, Shader shader)
        {
            using (var box = new ActivationDropView())
            {
                var ctrl = new Activation.UI.ActivationController(box);

                ctrl.ActivationSucceeded += (sender1, e) => InvokeActivationSucceeded();

                // Activation is started from the Shown event, so the view is already visible when
                // ActivateFromFile runs; the using block disposes the view after ShowDialog
                // returns.
                box.Shown += (sender, args) => ctrl.ActivateFromFile(fileName);

                shader.ShowDialog(box, parent);
            }
        }

        /// <summary>
        /// Matching ignores case, so "key.ANNK" and "key.Aa" are accepted, while a file with no
        /// extension is rejected.
        /// </summary>
        private static bool IsSupportedFileType(string fileName)
        {
            var ext = Path.GetExtension(fileName);
            return string.Equals(ext, ".annk", StringComparison.InvariantCultureIgnoreCase) ||
                   string.Equals(ext, ".aa", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
