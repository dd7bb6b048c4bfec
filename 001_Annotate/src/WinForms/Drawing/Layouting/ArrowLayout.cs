/*
 * Layout that produces arrow annotations. It overrides the base layout's factory methods so each
 * annotation gets a PointAnnotationBox and is wrapped in an ArrowAnnotation, leaving the rest of
 * the layout behaviour to the base class.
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
    public class ArrowLayout : InteractiveLayout
    {
        public ArrowLayout(RenderOptions options, IAnnotationCoordinateTransform transform, IInvalidate invalidate, Func<Bitmap> image)
            : base(options, transform, invalidate, image)
        {
        }

        protected override AnnotationBox CreateAnnotationBox(Annotation annotation)
        {
            // Passes the layout's shared invalidate hook and transform, so the box repaints the
            // same surface the layout draws on.
            return new PointAnnotationBox(annotation, invalidate, transform);
        }

        protected override InteractiveAnnotation CreateInteractiveAnnotation(AnnotationText aText, AnnotationBox aBox)
        {
            return new ArrowAnnotation(aBox, aText);
        }
    }
}
