/*
 * Describes a custom image button by its image, vertical index and click action, and builds the
 * matching InteractiveImageButton for a given parent rectangle and size.
 */
using System.Drawing;
using Annotate.Core.Util;
using Annotate.WinForms.Drawing;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements
{
    public class ButtonSpecification
    {
        public Bitmap Image { get; set; }
        public int VIndex { get; set; }
        public Action ClickHandler { get; set; }

        public ButtonSpecification(Bitmap image, int vIndex, Action clickHandler)
        {
            Image = image;
            VIndex = vIndex;
            ClickHandler = clickHandler;
        }

        public InteractiveImageButton CreateButton(Func<Rectangle> getParentRectangle, Size size)
        {
            var b = new InteractiveImageButton(Image,
                                               getParentRectangle,
                                               size,
                                               InputMode.Custom);

            b.VIndex = VIndex;
            b.Offset = Offset.Indexed;
            // The handler property is read at click time, so reassigning ClickHandler also changes
            // buttons already created.
            b.Click += (sender, e) => ClickHandler();
            return b;
        }
    }
}
