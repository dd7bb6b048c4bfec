/*
 * Multi-line, borderless AnnotationText for metadata text. It stays wherever it is placed and
 * converts to Annotation.DefaultMetadata carrying its current text.
 */
using System;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class MetadataText : AnnotationText
    {
        public MetadataText(string text, IInvalidate parent, IAnnotationCoordinateTransform transform, Font font, Action<AnnotationText> moveHandler, Action<AnnotationText> movedHandler, RenderOptions options)
            : base(text, parent, transform, font, moveHandler, movedHandler, options, new DefaultLocation(), null)
        {
            IsMultiline = true;
            DrawBorder = false;
            InflateBugFix = false;
        }

        /// <summary>
        /// Does nothing, so aligning to default locations leaves this text where it is.
        /// </summary>
        public override void AlignDefaultLocation(IAnnotationCoordinateTransform transform)
        {
        }

        public override Annotation CreateAnnotation(IAnnotationCoordinateTransform t, Size targetSize)
        {
            // The result is whatever Annotation.DefaultMetadata returns, with its Text replaced by
            // this element's text.
            Annotation annotation = Annotation.DefaultMetadata;
            annotation.Text = Text;
            return annotation;
        }
    }
}
