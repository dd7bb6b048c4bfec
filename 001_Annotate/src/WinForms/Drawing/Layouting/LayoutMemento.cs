namespace Annotate.WinForms.Drawing.Layouting
{
    /// <summary>
    /// The properties forward to the source layout, so values are read when Apply runs, not when
    /// this object is constructed.
    /// </summary>
    public class LayoutMemento
    {
        public LayoutMemento(InteractiveLayoutBase l)
        {
            this.l = l;
        }

        private readonly InteractiveLayoutBase l;

        private bool EnableColorControls { get { return l.EnableColorControls; } }
        private bool FillBox { get { return l.FillBox; } }

        private bool DrawBoxBorders { get { return l.DrawBoxBorders; } }

        private float FontSize { get { return l.FontSize; } }

        public void Apply(InteractiveLayoutBase layout)
        {
            layout.FontSize = FontSize;
            layout.FillBox = FillBox;
            layout.DrawBoxBorders = DrawBoxBorders;
            layout.EnableColorControls = EnableColorControls;
        }
    }
}
