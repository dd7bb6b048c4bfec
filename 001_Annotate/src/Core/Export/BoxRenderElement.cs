/*
 * A render element that draws an annotation's box. Its rectangle comes from the annotation
 * transform, and Render fills it in semi-transparent gray: alpha 100 out of 255.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
    public class BoxRenderElement : IRenderElement
    {
        private readonly Annotate.Core.Domain.Annotation annotation;
        private readonly IAnnotationTransform transform;

        public BoxRenderElement(Annotate.Core.Domain.Annotation annotation, IAnnotationTransform transform)
        {
            this.annotation = annotation;
            this.transform = transform;
        }

        /// <summary>
        /// The options argument is ignored. The rectangle depends only on the transform and the
        /// annotation.
        /// </summary>
        public Rectangle GetRectangle( RenderOptions options )
        {
            return transform.GetRectangle(annotation);
        }

        public void Render(System.Drawing.Graphics g, IRenderLayout layout)
        {
            DrawingUtil.DrawAnnotationBoxRectangle(g, GetRectangle(layout.Options), 
                Color.FromArgb(100, Color.Gray));
        }
    }
}
