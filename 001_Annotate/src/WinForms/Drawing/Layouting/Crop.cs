/*
 * Layout element for a crop annotation. It masks the part of the full frame that lies outside the
 * crop rectangle, and turns the crop back into an annotation for a target size.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class Crop : LayoutElement
    {
        private readonly Annotation crop;

        public Crop(Annotation value)
        {
            crop = value;
        }

        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
            Rectangle relative = crop.GetRectangle(transform);
            // Annotation.FullCrop gives the whole-image frame, so the mask covers the area between
            // that frame and the crop.
            Rectangle fullRelativeRect = transform.GetRectangle(Annotation.FullCrop);
            Controls.DrawingUtil.DrawCropMask(g, fullRelativeRect, relative);
        }

        public override Annotation CreateAnnotation(IAnnotationCoordinateTransform t, Size targetSize)
        {
            return RelativeRectangle.PerformTransform(t, targetSize, crop);
        }
    }
}
