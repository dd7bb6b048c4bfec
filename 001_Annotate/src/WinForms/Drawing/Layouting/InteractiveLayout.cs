/*
 * Default interactive layout. It turns on border padding whenever margins are recomputed and
 * aligns each annotation's text to the top or bottom edge, depending on where the annotation sits
 * vertically.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Export.Rendering.Layout.Interactive;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class InteractiveLayout : InteractiveLayoutBase
    {
        public InteractiveLayout(RenderOptions options, IAnnotationCoordinateTransform transform, IInvalidate invalidate, Func<Bitmap> image)
            : base(options, transform, invalidate, image)
        {
        }

        protected override void OnRecomputeMargins(RenderOptions renderOptions)
        {
            renderOptions.IncludeBorderPadding = true;
        }

        protected override DefaultLocation LayoutAnnotationText(Annotation annotation, double yCoordinate)
        {
            double requiredHeight = annotation.RelativeHeight;
            double middle = annotation.RelativeY + requiredHeight / 2;

            Rectangle location = annotation.GetRectangle(transform);
            // The text starts a fifth of the way into the box, in pixels with integer division: X
            // 100 with width 52 gives 110.
            int x = location.X + location.Width / 5;
            // Annotations whose centre lies below the vertical midpoint get BOTTOM and all others
            // get TOP. For example, Y 0.6 with height 0.2 has middle 0.7 and gets BOTTOM, while a
            // centre of exactly 0.5 gets TOP.
            Edge verticalAlign = middle > 0.5 ? Edge.BOTTOM : Edge.TOP;
            double ypadding = options.GetRelativeYPadding(transform);
            
            double xPadding = (1.0/3);
            return new DefaultLocation(verticalAlign, yCoordinate, x, ypadding, xPadding);
        }
    }
}
