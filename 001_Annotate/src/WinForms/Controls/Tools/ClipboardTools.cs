/*
 * Copy and paste tools shown only in annotate mode, plus a warning balloon anchored to the paste
 * tool.
 */
using System.Windows.Forms;
using Annotate.Core;
using Annotate.WinForms;

namespace Annotate.WinForms.Controls.Tools
{
    public partial class ClipboardTools : ToolBoxBase
    {
        public ClipboardTools()
        {
            InitializeComponent();
            DrawBevelBorder = false;

            Register(toolTip1);
        }

        public override void SetUIMode(UIMode value)
        {
            Visible = value == UIMode.Annotate;
        }

        public void GoToViewMode()
        {
            Visible = false;
        }

        public void HideViewMode(UIMode uiMode)
        {
            // Calls the base implementation, not this class's override above.
            base.SetUIMode(uiMode);
        }
        public void ShowError(string errorText)
        {
            // The offset is the paste tool's width and height, so the balloon points at its lower
            // right corner, and it closes after 2500 ms.
            this.toolTipError.Show(errorText, this.toolPaste, this.toolPaste.Width, this.toolPaste.Height, 2500);
        }
    }
}
