/*
 * Pairs a private display name with an interactive layout; ToString returns the name, so controls
 * that show items through ToString display it.
 */
using Annotate.WinForms.Drawing.Layouting;

namespace Annotate.WinForms
{
    public class LayoutItem
    {
        private string Name { get; set; }
        public InteractiveLayoutBase Layout { get; set; }

        public LayoutItem(string name, InteractiveLayoutBase layout)
        {
            Name = name;
            Layout = layout;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
