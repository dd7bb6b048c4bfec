/*
 * Lays out annotation text inside each annotation's own box. It turns off border padding when
 * margins are recomputed, anchors text to the bottom edge, and removes the text border and
 * connection lines.
 */
using System;
using System.Drawing;
using Annotate.WinForms.Controls;
using Annotate.Core;
using Annotate.Core.Export;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;
using Annotate.Core.Domain;

namespace Annotate.WinForms.Drawing.Layouting
{
    using Annotate.Core.Util;
    public class InsetLayout : InteractiveLayoutBase
    {
        public InsetLayout(RenderOptions options, IAnnotationCoordinateTransform transform, IInvalidate invalidate, Func<Bitmap> image)
            : base(options, transform, invalidate, image)
        {
        }

        protected override void OnRecomputeMargins(RenderOptions renderOptions)
        {
            renderOptions.IncludeBorderPadding = false;
        }

        /// <summary>
        /// Takes padding, inset and line width from the annotation's relative size. For example,
        /// with RelativeWidth 0.5 and RelativeHeight 0.2, padding is 0.02, the maximum line width
        /// is 0.4, and X is the box's left edge plus transform.GetWidth(0.05), which is 10% of the
        /// width.
        /// </summary>
        protected override DefaultLocation LayoutAnnotationText(Annotation annotation, double yCoordinate)
        {
            double padding = annotation.RelativeHeight * 0.1;
            Rectangle rectangle = annotation.GetRectangle(transform);
            int targetX = rectangle.X +  transform.GetWidth(annotation.RelativeWidth * 0.1);
            double verticalPosition = annotation.RelativeY;

            return new DefaultLocation(Annotate.Core.Export.Edge.Bottom, verticalPosition,targetX, padding,
                annotation.RelativeWidth * 0.8);
        }

        protected override void AdjustAnnotationText(Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements.AnnotationText text)
        {
            base.AdjustAnnotationText(text);
            text.DrawBorder = false;
            text.EnableConnectionLines = false;
        }
        protected override void AdjustAnnotationBox(AnnotationBox box)
        {
            base.AdjustAnnotationBox(box);
        }
    }
}
