/*
 * A draggable image stamp placed in relative coordinates over the picture, starting flush in the
 * bottom-right corner. LoadStamp keeps the relative width given to the constructor and derives the
 * relative height from the image's aspect ratio and the transform's size ratio. A
 * RectangleDraggerWithSnap moves the stamp: it snaps to eight corner areas inside and just outside
 * the image, takes an alpha from the distance to the centre, and writes each drop back through
 * SetLocation. Dragger events trigger repaints, and a finished move passes the stamp's margin
 * requirements to the owner through the moved callback.
 */
using System;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Export;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Customization;
using Annotate.WinForms.Drawing.ControlElements;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class Stamp : LayoutElement, IOffset, IHaveMarginRequirements
    {
        private Image stamp;
        private IRelativeRectangle location;
        private IAnnotationCoordinateTransform transform;
        private RectangleDraggerWithSnap dragger;
        private IInvalidate invalidate;
        private readonly Action<IHaveMarginRequirements> moved;

        private double w;
        private double h;
        private MarginRequirements marginRequirements;

        public Stamp(Image stamp, double relativeWidth, IAnnotationCoordinateTransform transform, IInvalidate invalidate, Action<IHaveMarginRequirements> moved)
        {
            this.transform = transform;
            this.invalidate = invalidate;
            this.moved = moved;

            w = relativeWidth;

            // This sets stamp, h and location. The dragger and the margin requirements read
            // location through delegates, so location must exist before either is used.
            LoadStamp(stamp);

            CreateDragger();

            marginRequirements = new MarginRequirements(GetRenderedRectangleRelative);
        }

        private void CustomLogo_RelativeWidthChanged(object sender, EventArgs e)
        {
            w = 1d / Watermark.GetStampRatio();
            LoadStamp(stamp);
        }

        private void LoadStamp(Image stamp)
        {
            if (stamp == null)
            {
                return;
            }

            this.stamp = stamp;

            // Example: a 200x100 stamp has a stampRatio of 2. With w at 0.2 and a size ratio of
            // 1.5 from Geometry.GetTransformSizeRatio, h is 0.2 * 1.5 / 2 = 0.15.
            double stampRatio = stamp.Width / (double)stamp.Height;
            double sizeRatio = Geometry.GetTransformSizeRatio(transform);
            h = w * sizeRatio / stampRatio;

            // X = 1 - w and Y = 1 - h put the stamp's right and bottom edges on the image's right
            // and bottom edges.
            location = new RelativeRectangle()
                        {
                            RelativeWidth = w,
                            RelativeHeight = h,
                            RelativeX = 1 - w,
                            RelativeY = 1 - h
                        };
        }

        private void CustomLogo_Changed(object sender, EventArgs e)
        {
            LoadStamp(CustomLogo.Get());
        }

        private void CreateDragger()
        {
            // The rectangle is supplied through a delegate, so the dragger always sees the current
            // location. SetLocation writes dropped positions back, and GetAlphaBasedOnDistance is
            // passed as the alpha callback.
            dragger = new RectangleDraggerWithSnap(() => GetRectangle(transform),
                                                          transform,
                                                          this,
                                                          InputMode.Advance,
                                                          GetAlphaBasedOnDistance,
                                                          SetLocation);

            dragger.SnapAreas = GetSnapAreas;
            dragger.Invalidated += dragger_Invalidated;
            dragger.Moving += dragger_Moving;
            dragger.Moved += dragger_Moved;

            RegisterDisposable(dragger);
        }

        private IRelativeRectangle GetRenderedRectangleRelative(IAnnotationCoordinateTransform t)
        {
            Rectangle rect = GetRectangle(t);
            return RelativeRectangle.FromRectangle(rect, t);
        }

        /// <summary>
        /// Returns eight snap rectangles of the stamp's size. The first four are the image's inner
        /// corners: top-right, top-left, bottom-right, bottom-left. The next two are the top pair
        /// moved just above the top edge (Y = -h), and the last two are the bottom pair moved just
        /// below the bottom edge (Y = 1).
        /// </summary>
        private Rectangle[] GetSnapAreas()
        {
            return new Rectangle[]
                    {
                        transform.GetRectangle(new RelativeRectangle(1 - w, 0, w, h)),
                        transform.GetRectangle(new RelativeRectangle(0, 0, w, h)),
                        transform.GetRectangle(new RelativeRectangle(1 - w, 1 - h, w, h)),
                        transform.GetRectangle(new RelativeRectangle(0, 1 - h, w, h)),
                        transform.GetRectangle(new RelativeRectangle(1 - w, -h, w, h)),
                        transform.GetRectangle(new RelativeRectangle(0, -h, w, h)),
                        transform.GetRectangle(new RelativeRectangle(1 - w, 1, w, h)),
                        transform.GetRectangle(new RelativeRectangle(0, 1, w, h)),
                    };
        }

        private void SetLocation(Point screenPoint)
        {
            // Only the top-left point is converted, using a zero-size rectangle, so the stamp's
            // relative width and height stay unchanged.
            Rectangle sizeRect = new Rectangle(screenPoint, new Size());
            RelativeRectangle relRect = RelativeRectangle.FromRectangle(sizeRect, transform);
            location.RelativeX = relRect.RelativeX;
            location.RelativeY = relRect.RelativeY;
        }

        private int GetAlphaBasedOnDistance(Point location1)
        {
            // Distance is measured in transform coordinates from the image centre at relative
            // (0.5, 0.5).
            var imageCenter = transform.GetLocation(new RelativeRectangle { RelativeX = 0.5, RelativeY = 0.5 });

            int distance = Geometry.Distance(imageCenter, location1);
            return Geometry.ScaleAlphaValueInverted(distance, 100, 98);
        }

        private void dragger_Moved(object sender, EventArgs e)
        {
            // The margin requirements go to the owner before the repaint, so the owner sees the
            // margins for the new position.
            moved(marginRequirements);
            invalidate.Invalidate();
        }

        private void dragger_Moving(object sender, EventArgs e)
        {
            invalidate.Invalidate();
        }

        private void dragger_Invalidated(object sender, EventArgs e)
        {
            invalidate.Invalidate();
        }

        public override void Draw(Graphics g, IAnnotationCoordinateTransform transform, RenderOptions options)
        {
            // The dragger's own visuals are drawn first and the stamp image is drawn over them.
            dragger.DoDrawSelf(g);
            Rectangle rect = GetRectangle(transform);
            g.DrawImage(stamp, rect);
        }

        public override HT HighlightTest(Point mouseLocation)
        {
            return dragger.HighlightTest(mouseLocation);
        }

        private Rectangle GetRectangle(IAnnotationCoordinateTransform transform)
        {
            return transform.GetRectangle(location);
        }

        public void OffsetBySize(Size diff)
        {
            // Shifts the stamp by a pixel difference, which RelativeRectangle.Offset converts to
            // relative units through the stored transform.
            RelativeRectangle.Offset(diff, location, transform);
        }

        public bool GetIsInMargin(IAnnotationCoordinateTransform transform)
        {
            // Each margin query defers to marginRequirements, which measures the stamp's current
            // rendered rectangle through GetRenderedRectangleRelative.
            return marginRequirements.GetIsInMargin(transform);
        }

        public double GetRequiredTopMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredTopMargin(transform);
        }

        public double GetRequiredBottomMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredBottomMargin(transform);
        }

        public double GetRequiredRightMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredRightMargin(transform);
        }

        public double GetRequiredLeftMargin(IAnnotationCoordinateTransform transform)
        {
            return marginRequirements.GetRequiredLeftMargin(transform);
        }
    }
}
