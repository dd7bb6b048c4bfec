using System.Collections.Generic;
using System.Drawing;
using Annotate.Core.Domain;

namespace Annotate.Core.Export
{
    public interface IRenderLayout
    {
        RenderOptions Options { get; }
        AnnotationTransform Transform { get; }
        Point MetadataPosition(List<IRender> elements);
        /// <summary>
        /// Turns domain annotations into the IRender list that rendering later takes as elements.
        /// </summary>
        List<IRender> ArrangeAnnotations(List<Annotation> elements);
        /// <summary>
        /// These rectangle methods take a Graphics, so sizes can depend on the text as drawn.
        /// </summary>
        Rectangle GetExifRectangle(Graphics graphics, string exifText);
        Rectangle GetCameraModelRectangle(Graphics graphics, string cameraModel);
        Rectangle GetCopyrightTextRectangle(Graphics graphics, string text);
        Rectangle GetCredentialsRectangle ( Graphics graphics, string text ) ;
    }
}
