/*
 * Shows three browse view tools, for details, thumbnails and pane views, only in browse mode, and
 * marks the tool that matches the given view. The tools share one Group, so selecting one clears
 * the other two.
 */
using System;
using Manina.Windows.Forms;

namespace Annotate.WinForms.Controls.Tools
{
    public partial class BrowseViewSelectors : ToolBoxBase
    {
        public BrowseViewSelectors()
        {
            InitializeComponent();
            Register(toolTipHint);
            DrawBevelBorder = false;
        }

        public void SetUIMode(UIMode value, Manina.Windows.Forms.View view)
        {
            switch (value)
            {
                case UIMode.Browse:
                    Visible = true;
                    break;
                default:
                    Visible = false;
                    // Returning here leaves the selected tool untouched while the control is
                    // hidden.
                    return;
            }
            // A view with no case here keeps whatever tool was selected before.
            switch(view)
            {
                case Manina.Windows.Forms.View.Details:
                    toolDetails.IsSelected = true;
                    break;
                case Manina.Windows.Forms.View.Thumbnails:
                    toolThumbs.IsSelected = true;
                    break;
                case Manina.Windows.Forms.View.Pane:
                    toolPane.IsSelected = true;
                    break;
            }

        }

        private void toolDetails_Load(object sender, EventArgs e)
        {

        }
    }
}
