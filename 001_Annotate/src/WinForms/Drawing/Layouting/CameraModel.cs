/*
 * Borderless text that grows only rightward and defaults to right alignment: relative X becomes
 * one minus its rendered relative width, so text 0.2 wide lands at 0.8.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.WinForms.Export.Rendering.Layout.Interactive;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class CameraModel : TextBase, IDefaultLocation
    {
        public CameraModel(string cameraModel, Font font) : base(cameraModel, font)
        {
            InflateBugFix = false;
        }

        public void AlignDefaultLocation(IAnnotationCoordinateTransform transform)
        {
            Coordinate.RelativeX = 1-GetRenderedRectangleRelative(transform).RelativeWidth;
        }
    }
}
