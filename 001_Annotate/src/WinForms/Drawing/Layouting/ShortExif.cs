/*
 * A short EXIF text element that aligns itself to the right edge by default.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Export.Rendering.Layout.Interactive;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class ShortExif : TextBase, IDefaultLocation
    {
        public ShortExif(string exif, Font font)
            : base(exif, font)
        {
            InflateBugFix = false;
        }

        public void AlignDefaultLocation(IAnnotationCoordinateTransform transform)
        {
            // Setting X to 1 minus the rendered relative width puts the text's right edge on the
            // image's right edge; a width of 0.25 gives an X of 0.75.
            IRelativeRectangle rect = GetRenderedRectangleRelative(transform);
            Coordinate.RelativeX = 1 - rect.RelativeWidth;
        }
    }
}
