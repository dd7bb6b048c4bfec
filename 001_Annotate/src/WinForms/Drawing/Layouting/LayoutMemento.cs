namespace Annotate.WinForms.Drawing.Layouting
{
    /// <summary>
    /// The properties hold the source layout's values as they were when this object was
    /// constructed, so Apply restores that state.
    /// </summary>
    public class LayoutMemento
    {
        public LayoutMemento(InteractiveLayoutBase l)
        {
            this.l = l;
            EnableColorControls = l.EnableColorControls;
            FillBox = l.FillBox;
            DrawBoxBorders = l.DrawBoxBorders;
            FontSize = l.FontSize;
        }

        private readonly InteractiveLayoutBase l;

        private bool EnableColorControls { get; set; }
        private bool FillBox { get; set; }

        private bool DrawBoxBorders { get; set; }

        private float FontSize { get; set; }

        public void Apply(InteractiveLayoutBase layout)
        {
            layout.FontSize = FontSize;
            layout.FillBox = FillBox;
            layout.DrawBoxBorders = DrawBoxBorders;
            layout.EnableColorControls = EnableColorControls;
        }
    }
}
