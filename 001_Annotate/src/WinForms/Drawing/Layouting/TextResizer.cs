/*
 * Turns a pixel size change into a change in the parent text's relative line width. Only
 * diff.Width counts, converted through the transform, so height changes are ignored.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class TextResizer : IOffset
    {
        private TextBase parent;
        private readonly IAnnotationCoordinateTransform transform;

        public TextResizer(TextBase parent, IAnnotationCoordinateTransform transform)
        {
            this.parent = parent;
            this.transform = transform;
        }

        public void OffsetBySize(Size diff)
        {
            double inc = transform.ToRelativeWidth(diff.Width);
            parent.RelativeLineWidth += inc;
        }
    }
}
