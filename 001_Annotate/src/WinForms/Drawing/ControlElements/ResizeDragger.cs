/*
 * Resize handle drawn and hit-tested on the right edge of a TextBase's rendered rectangle; both
 * regions are rebuilt from the parent's current rectangle on every call, so the handle follows
 * text and font changes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Annotate.Core;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Drawing.Layouting;

namespace Annotate.WinForms.Drawing.ControlElements
{
    public class ResizeDragger : DraggerBase
    {
        private readonly TextBase parent;

        public ResizeDragger(TextBase parent, IAnnotationCoordinateTransform transform, IOffset movableElement, AlphaValueGetter getAlpha)
            : base(transform, movableElement, InputMode.ROTATION, getAlpha, DrawingUtil.ControlGray())
        {
            this.parent = parent;
        }

        protected override Region GetDrawRegion()
        {
            using (GraphicsPath p = new GraphicsPath())
            {
                Rectangle r = parent.GetRenderedRectangle(transform);
                Point arrowCenter = r.Location;
                // Midpoint of the right edge: for r at (10,20) sized 100x40 this gives (110,40).
                arrowCenter.Offset(r.Width, r.Height / 2);

                const int ARROW_WIDTH = 25;
                const int ARROW_HEIGHT = 7;

                const int DRAG_EDGE_WIDTH = 5;
                const int DRAG_EDGE_HEIGHT_ADJUST = 8;

                // Two triangles share a 14-pixel base standing on the edge, with tips 25 pixels to
                // the left and right; with the center (110,40), lp is (85,40) and rp is (135,40).
                Point lp = new Point(arrowCenter.X - ARROW_WIDTH, arrowCenter.Y);
                Point ap1 = new Point(arrowCenter.X, arrowCenter.Y - ARROW_HEIGHT);
                Point ap2 = new Point(arrowCenter.X, arrowCenter.Y + ARROW_HEIGHT);
                Point rp = new Point(arrowCenter.X + ARROW_WIDTH, arrowCenter.Y);
                Point rp1 = ap1;
                Point rp2 = ap2;


                p.AddPolygon(new[] {lp, ap1, ap2});
                p.AddPolygon(new[] {rp, rp1, rp2});

                Point dragLocation = r.Location;
                // Thin bar over the edge, 5 wide and 8 taller than r; integer halving puts its
                // left side at Right-2 and its top at Top-4, so for the example it spans x 108 to
                // 113 and y 16 to 64.
                Rectangle dragRectangle = new Rectangle(new Point(dragLocation.X + r.Width - DRAG_EDGE_WIDTH / 2, r.Location.Y - DRAG_EDGE_HEIGHT_ADJUST / 2), new Size(DRAG_EDGE_WIDTH, r.Height + DRAG_EDGE_HEIGHT_ADJUST));
                p.AddRectangle(dragRectangle);

                Region region = new Region(p);
                return region;
            }
        }

        protected override Region GetHitTestRegion()
        {
            Rectangle r = parent.GetRenderedRectangle(transform);
            int dragSize = 3;
            // Only a 6-pixel strip centred on the right edge at text height is hit; the arrows and
            // the bar's extra height are not.
            Rectangle hitRectangle = new Rectangle(r.Right - dragSize, r.Top, 2 * dragSize, r.Height);
            Region region = new Region(hitRectangle);
            return region;
        }
    }
}
