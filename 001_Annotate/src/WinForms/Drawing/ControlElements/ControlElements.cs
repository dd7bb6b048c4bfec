/*
 * Dragger elements for rectangles: a plain one whose hit area is the current rectangle and which
 * draws nothing, and a snapping one that draws all snap areas while moving and, on drop, moves the
 * element to the area it overlaps most. Rectangle and snap areas are delegates read at each use,
 * so they follow the element. The snapping dragger remembers the location at the start of a move
 * and goes back there when the drop overlaps no area.
 */
using Annotate.Core;
using Annotate.Core.Util;
using Annotate.WinForms.Controls;
using Func = Annotate.Core.Util.Func<System.Drawing.Rectangle>;
using System.Drawing.Drawing2D;

namespace Annotate.WinForms.Drawing.ControlElements {
    using System;
    using System.Drawing;
    using Controls;
    using Rectangle = System.Drawing.Rectangle;

    /// <summary>Makes the whole rectangle a drag handle without drawing anything itself.</summary>
    public class RectangleDragger : DraggerBase {

        public RectangleDragger(Func rectangle, IOffset movableElement, IAnnotationCoordinateTransform transform,
            InputMode inputMode)
            : this(rectangle, movableElement, transform, inputMode, Color.White, GetAlpha) { }

        public RectangleDragger(Func rectangle, IOffset movableElement, IAnnotationCoordinateTransform transform,
            InputMode inputMode, Color color, AlphaValueGetter alpha)
            : base(transform, movableElement, inputMode, alpha, color) {
                this.rectangle = rectangle;
        }

        protected override Region GetDrawRegion() {
            return null;
        }

        protected override Region GetHitTestRegion() {
            // A new region is built from the current rectangle on each hit test.
            return new Region(this.rectangle());
        }

        private static int GetAlpha(Point location) {
            return 0;
        }

        protected Func rectangle;
    }

    /// <summary>Drags the rectangle and, during move of the handle, shows the drop places.
    /// On drop, snaps to the area that overlaps most with the dropped rectangle.</summary>
    public class RectangleDraggerWithSnap : RectangleDragger {
        /// <summary>The draggable areas with snap. If this is null, does not show dragging areas.</summary>
        public Annotate.Core.Util.Func<Rectangle[]> SnapAreas { get; set; }
        private bool snapAreasVisible;
        private Point startLocation;
        private Action<Point> setLocation;

        public RectangleDraggerWithSnap(Func rectangle, IAnnotationCoordinateTransform transform, IOffset movableElement,
            InputMode inputMode, AlphaValueGetter alpha, Action<Point> setLocation)
            : base(rectangle, movableElement, transform, inputMode, Color.Blue, alpha) {
            this.setLocation = setLocation;
        }

        protected override void OnBeginMove() {
            base.OnBeginMove();
            // Recorded after the base hook and before any move, so SnapDrop can fall back to it.
            this.startLocation = this.rectangle().Location;
        }

        protected override void OnMoving() {
            base.OnMoving();
            this.snapAreasVisible = true;
        }

        protected override void OnMoved() {
            Rectangle dropLocation = rectangle();
            Rectangle snapRectangle;
            SnapDrop(dropLocation, out snapRectangle);
            // Only the location of the snap rectangle is handed to setLocation, not its size.
            setLocation(snapRectangle.Location);
            this.snapAreasVisible = false;
            base.OnMoved();
        }

        /// <summary> Creates snap rectangle. </summary>
        private void SnapDrop(Rectangle dropLocation, out Rectangle snapRectangle) {
            snapRectangle = dropLocation;
            if (SnapAreas == null) return;
            // With snap areas present, a drop that overlaps none of them goes back to the start
            // location.
            snapRectangle.Location = startLocation;
            // Calculate which draggable area we dropped most into
            Rectangle[] areas = SnapAreas();
            double maxOverlap = 0;
            foreach (Rectangle area in areas) {
                Rectangle matchWithArea = dropLocation;
                matchWithArea.Intersect(area);
                double overlap = Geometry.Area(matchWithArea.Size);
                // Ties keep the earlier area. Example: a drop at (0,0,10,10) overlaps area
                // (5,5,10,10) by 25 and area (0,0,4,4) by 16, so it snaps to the first; Intersect
                // with a disjoint area yields an empty rectangle of area 0, which is skipped.
                if (overlap > 0 && overlap > maxOverlap) {
                    snapRectangle = area;
                    maxOverlap = overlap;
                }
            }
        }

        protected override System.Drawing.Region GetDrawRegion() {
            // During a move the draw region is the union of all snap areas; with no snap areas
            // nothing is drawn, and outside a move the base region, null here, is used.
            if (this.snapAreasVisible) {
                if (this.SnapAreas!=null) {
                    var gp = new GraphicsPath();
                    var rectsnaps = this.SnapAreas();

                    gp.AddRectangles(rectsnaps);
                    return new Region(gp);
                } else return null;
            } else
                return base.GetDrawRegion();
        }
    }
}
