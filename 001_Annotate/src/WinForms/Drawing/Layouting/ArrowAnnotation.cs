/*
 * Variant of InteractiveAnnotation whose connector is drawn at twice the line width with an
 * arrowhead cap at the line's end, and whose text element draws no border.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Annotate.WinForms.Drawing.Layouting;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class ArrowAnnotation : InteractiveAnnotation
    {
        public ArrowAnnotation(AnnotationBox box, AnnotationText text)
            : base(box, text)
        {
            text.DrawBorder = false;
        }

        protected override Pen CreateLinePen(Color color, float width)
        {
            return new Pen(color, width*2) {EndCap = LineCap.ArrowAnchor};
        }
    }
}
