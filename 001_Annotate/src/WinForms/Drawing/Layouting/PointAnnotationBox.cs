/*
 * Represents a point annotation as a layout box, handing its constructor arguments to the base box
 * and supplying a connector that sits at the annotation's relative center.
 */
using System.Drawing;

using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class PointAnnotationBox : AnnotationBox
    {
        public PointAnnotationBox(
            Annotation value, 
            IInvalidate invalidate, 
            IAnnotationCoordinateTransform transform) : 
            base(value, invalidate, transform)
        {
        }

        protected override IConnectable CreateConnector(Annotation value)
        {
            // The lambda reads RelativeCenter on every call, so the connector follows the
            // annotation's current center rather than a value fixed when it was created.
            return new ConnectablePoint(() => value.RelativeCenter);
        }

        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
        }
    }
}
