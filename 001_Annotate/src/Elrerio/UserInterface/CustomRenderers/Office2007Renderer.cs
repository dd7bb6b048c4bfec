/*
 * Supplies a ToolStripProfessionalRenderer with a colour table and overrides only the item text
 * colour, choosing it by whether the item sits on a drop-down or on a strip. The black table maps
 * every gradient, border, separator and grip property to a small set of shared colour fields, so
 * the theme changes by editing those fields. CreateBlack pairs the renderer with that table.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elrerio.UserInterface.CustomRenderers
{
    /// <summary>
    /// Draws tool strips and menus in the colours of an Office2007ColorTableBase, with its text
    /// colours for items on a strip and in a drop-down.
    /// </summary>
    public class Office2007Renderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Kept with its own type so the text colour methods can be called without casting the
        /// base's colour table.
        /// </summary>
        private readonly Office2007ColorTableBase colorTable;

        public Office2007Renderer(Office2007ColorTableBase colorTable)
            : base(colorTable)
        {
            this.colorTable = colorTable;
            // A ToolStripProfessionalRenderer property that rounds the corners of the strip's
            // border.
            RoundedEdges = true;
        }

        /// <summary>
        /// A renderer of the black theme.
        /// </summary>
        public static Office2007Renderer CreateBlack()
        {
            return new Office2007Renderer(new Office2007BlackColorTable());
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Drop-downs and context menus get the context-menu colour because their background is
            // the near-white ToolStripDropDownBackground, where white strip text would not show.
            e.TextColor = e.ToolStrip is ToolStripDropDown
                ? colorTable.GetContextMenuTextColor()
                : colorTable.GetTextColor();
            // The colour is set before the base call, which draws the text with e.TextColor.
            base.OnRenderItemText(e);
        }
    }

    /// <summary>
    /// Dark grey to black strips, light text, amber highlights.
    /// </summary>
    public class Office2007BlackColorTable : Office2007ColorTableBase
    {
        /// <summary>
        /// The three greys run from Dark to Light; strips, panels and overflow buttons fade between
        /// them.
        /// </summary>
        private static readonly Color Dark = Color.FromArgb(36, 36, 36);
        private static readonly Color Middle = Color.FromArgb(60, 60, 60);
        private static readonly Color Light = Color.FromArgb(83, 83, 83);
        private static readonly Color Border = Color.FromArgb(20, 20, 20);
        /// <summary>
        /// Amber tones for hovered, selected and checked items; Pressed is the deeper middle stop
        /// of pressed and checked buttons.
        /// </summary>
        private static readonly Color HighlightLight = Color.FromArgb(255, 231, 162);
        private static readonly Color Highlight = Color.FromArgb(255, 196, 87);
        private static readonly Color HighlightBorder = Color.FromArgb(194, 148, 61);
        private static readonly Color Pressed = Color.FromArgb(251, 140, 60);

        /// <summary>
        /// White text suits the dark strips and black the light drop-downs;
        /// Office2007Renderer.OnRenderItemText picks between them.
        /// </summary>
        public override Color GetTextColor() { return Color.White; }
        public override Color GetContextMenuTextColor() { return Color.Black; }

        public override Color ToolStripGradientBegin { get { return Light; } }
        public override Color ToolStripGradientMiddle { get { return Middle; } }
        public override Color ToolStripGradientEnd { get { return Dark; } }
        public override Color ToolStripBorder { get { return Border; } }
        /// <summary>
        /// Drop-down menus are near white, which is why their text colour is black.
        /// </summary>
        public override Color ToolStripDropDownBackground { get { return Color.FromArgb(250, 250, 250); } }
        public override Color ToolStripContentPanelGradientBegin { get { return Middle; } }
        public override Color ToolStripContentPanelGradientEnd { get { return Dark; } }
        public override Color ToolStripPanelGradientBegin { get { return Middle; } }
        public override Color ToolStripPanelGradientEnd { get { return Dark; } }
        public override Color MenuStripGradientBegin { get { return Middle; } }
        public override Color MenuStripGradientEnd { get { return Dark; } }
        public override Color MenuBorder { get { return Border; } }
        public override Color MenuItemBorder { get { return HighlightBorder; } }
        public override Color MenuItemSelected { get { return HighlightLight; } }
        public override Color MenuItemSelectedGradientBegin { get { return HighlightLight; } }
        public override Color MenuItemSelectedGradientEnd { get { return Highlight; } }
        /// <summary>
        /// Pressed menu items reuse the strip's grey gradient rather than the amber highlight.
        /// </summary>
        public override Color MenuItemPressedGradientBegin { get { return Light; } }
        public override Color MenuItemPressedGradientMiddle { get { return Middle; } }
        public override Color MenuItemPressedGradientEnd { get { return Dark; } }
        public override Color ButtonSelectedBorder { get { return HighlightBorder; } }
        public override Color ButtonSelectedHighlight { get { return HighlightLight; } }
        public override Color ButtonSelectedGradientBegin { get { return HighlightLight; } }
        public override Color ButtonSelectedGradientMiddle { get { return Highlight; } }
        /// <summary>
        /// Selected buttons fade from HighlightLight to Highlight and back, so the middle is the
        /// strongest.
        /// </summary>
        public override Color ButtonSelectedGradientEnd { get { return HighlightLight; } }
        public override Color ButtonPressedBorder { get { return HighlightBorder; } }
        public override Color ButtonPressedGradientBegin { get { return Highlight; } }
        /// <summary>
        /// Pressed and checked buttons share the Highlight, Pressed, Highlight gradient, so a
        /// checked button looks pressed.
        /// </summary>
        public override Color ButtonPressedGradientMiddle { get { return Pressed; } }
        public override Color ButtonPressedGradientEnd { get { return Highlight; } }
        public override Color ButtonCheckedGradientBegin { get { return Highlight; } }
        public override Color ButtonCheckedGradientMiddle { get { return Pressed; } }
        public override Color ButtonCheckedGradientEnd { get { return Highlight; } }
        public override Color CheckBackground { get { return Highlight; } }
        /// <summary>
        /// All three stops are equal, so the drop-down image margin is one flat light grey.
        /// </summary>
        public override Color ImageMarginGradientBegin { get { return Color.FromArgb(239, 239, 239); } }
        public override Color ImageMarginGradientMiddle { get { return Color.FromArgb(239, 239, 239); } }
        public override Color ImageMarginGradientEnd { get { return Color.FromArgb(239, 239, 239); } }
        /// <summary>
        /// Separators and grips pair Border with Light, giving a dark line beside a light one.
        /// </summary>
        public override Color SeparatorDark { get { return Border; } }
        public override Color SeparatorLight { get { return Light; } }
        public override Color GripDark { get { return Border; } }
        public override Color GripLight { get { return Light; } }
        public override Color OverflowButtonGradientBegin { get { return Light; } }
        public override Color OverflowButtonGradientMiddle { get { return Middle; } }
        public override Color OverflowButtonGradientEnd { get { return Dark; } }
    }
}
