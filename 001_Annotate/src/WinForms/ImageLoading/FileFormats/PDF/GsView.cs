/*
 * Shows the Ghostscript configuration dialog as the controller's IGsView, and GsView.Create
 * supplies that view.
 */
using System.Windows.Forms;
using Annotate.Core.Util;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    public class GsWizard : IGsView
    {
        private readonly Shader shader;
        private readonly Form parent;

        public GsWizard(Shader shader, Form parent)
        {
            this.shader = shader;
            this.parent = parent;
        }

        public bool ShowGsConfigWizard()
        {
            if(parent.InvokeRequired)
            {
                // When called off the UI thread, the method reruns itself on the parent's thread
                // through Invoke and returns that result.
                return (bool)parent.Invoke(new Func<bool>(ShowGsConfigWizard));
            }
            using(GsWizardDialog dialog = new GsWizardDialog())
            {
                // Only DialogResult.OK yields true; the dialog is disposed after it closes.
                return shader.ShowDialog(dialog, parent) == DialogResult.OK;
            }
        }
    }

    public static class GsView
    {
        public static IGsView Create(Shader shader, Form parent)
        {
            return new GsWizard(shader, parent);
        }
    }
}
