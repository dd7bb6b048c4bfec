/*
 * Shows an edit tool and a view tool only while the UI is in annotate mode, and lets callers
 * select either one from code. Both tools share one Group, so selecting one clears the other
 * through Tool's shared selection event.
 */
using System;
using Annotate.WinForms;

namespace Annotate.WinForms.Controls.Tools
{
    public partial class AnnotateViewSelectors : ToolBoxBase
    {
        public AnnotateViewSelectors()
        {
            InitializeComponent();
            DrawBevelBorder = false;

            Register(toolTipHint);
        }

        public override void SetUIMode(UIMode value)
        {
            switch (value)
            {
                case UIMode.Annotate:
                    Visible = true;
                    break;
                case UIMode.Browse:
                case UIMode.Export:
                case UIMode.Preferences:
                case UIMode.Help:
                    Visible = false;
                    break;
                default:
                    // Modes not listed above throw instead of keeping the old visibility.
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        public void HideViewMode()
        {
            toolEditMode.IsSelected = true;
        }

        public void GoToViewMode()
        {
            toolViewMode.IsSelected = true;
        }
    }
}
