/*
 * Coordinate transform for an image shown inside a viewport, with margins around the image. Every
 * coordinate query forwards to an AnnotationTransform that reads the current imageSize, and
 * imageOffset plus the caller's offset, through delegates. Those values start from the export size
 * and margins in RenderOptions. DrawWithBorder replaces them when it scales an image to fit the
 * view, so coordinate results depend on whether and when it last ran.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Export;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class Viewport : IAnnotationCoordinateTransform
    {
        private RenderOptions options;
        private IViewTransform viewTransform;
        private readonly Func<Size> offset;
        private Point imageOffset;
        private Size imageSize;
        private AnnotationTransform transform;

        public Viewport(RenderOptions options, IViewTransform viewTransform, Func<Size> offset)
        {
            this.options = options;
            this.viewTransform = viewTransform;
            this.offset = offset;
            // The lambdas capture the fields rather than their values, so later changes that
            // DrawWithBorder makes to imageSize and imageOffset reach the transform.
            transform = new AnnotationTransform(() => imageSize, () => imageOffset + offset());

            imageSize = options.ExportSize;
            imageOffset = new Point(options.LeftMargin, options.TopMargin);
        }

        public Bitmap DrawWithBorder(Image image)
        {
            return DrawWithBorder(image, viewTransform);
        }

        private Bitmap DrawWithBorder(Image image, IViewTransform vt)
        {
            Color outColor = Color.DimGray;

            Size viewPortSize = vt.ViewPortSize;
            // The totals include the margins, so the fitting compares the whole framed picture
            // against the view, not just the image.
            int picwidth = image.Width + options.HorizontalMargin;
            int picheight = image.Height + options.VerticalMargin;

            double horzRatio = viewPortSize.Width / (double)picwidth;
            double vertRatio = viewPortSize.Height / (double)picheight;

            double newWidth, newHeight;
            int imgWidth = 0;
            int imgHeight = 0;

            double imgRatio = image.Width / (double)image.Height;

            double fitHeightTotalHeight = picheight * vertRatio;
            // Max(1, …) keeps each image dimension at least one pixel, so a tiny viewport or large
            // margins still give a usable bitmap size.
            int fitHeightImageHeight = System.Math.Max(1, (int)fitHeightTotalHeight - options.VerticalMargin);
            int fitHeightImageWidth = System.Math.Max(1, (int)(imgRatio * fitHeightImageHeight));
            double fitHeightTotalWidth = fitHeightImageWidth + options.HorizontalMargin;

            double fitWidthTotalWidth = picwidth * horzRatio;
            int fitWidthImageWidth = System.Math.Max(1, (int)fitWidthTotalWidth - options.HorizontalMargin);
            int fitWidthImageHeight = System.Math.Max(1, (int)(fitWidthImageWidth / imgRatio));
            double fitWidthTotalHeight = fitWidthImageHeight + options.VerticalMargin;

            // The fit-to-height layout is used when its whole frame fits; otherwise the
            // fit-to-width layout is used. Example: a 1600x900 image with margins of 40 horizontal
            // and 20 vertical in an 820x460 view. Fit-to-height gives an image of 782x440 and a
            // frame 822 wide, which is too wide. Fit-to-width gives an image of 780x438 in an
            // 820x458 bitmap.
            if (fitHeightTotalWidth > 0 && System.Math.Floor(fitHeightTotalWidth) <= viewPortSize.Width &&
                fitHeightTotalHeight > 0 && System.Math.Floor(fitHeightTotalHeight) <= viewPortSize.Height)
            {
                newWidth = fitHeightTotalWidth;
                newHeight = fitHeightTotalHeight;

                imgWidth = fitHeightImageWidth;
                imgHeight = fitHeightImageHeight;
            }
            else
            {
                newWidth = fitWidthTotalWidth;
                newHeight = fitWidthTotalHeight;

                imgWidth = fitWidthImageWidth;
                imgHeight = fitWidthImageHeight;
            }

            imageSize = new Size(imgWidth, imgHeight);
            imageOffset = new Point(options.LeftMargin, options.TopMargin);

            var imageRect = new Rectangle(imageOffset, imageSize);

            // The caller owns the returned bitmap; the Graphics used to draw it is disposed when
            // the using block exits.
            var scaled = new Bitmap((int)newWidth, (int)newHeight);

            using (Graphics graphics = Graphics.FromImage(scaled))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                // Clearing to dim gray before drawing the image leaves the margin area in that
                // colour.
                graphics.Clear(outColor);
                graphics.DrawImage(image, imageRect);
                return scaled;
            }
        }

        /// <summary>
        /// This method and the remaining ones forward to the inner transform unchanged.
        /// </summary>
        public Point GetLocation(IRelativeRectangle annotation)
        {
            return transform.GetLocation(annotation);
        }

        public Size GetSize(IRelativeRectangle annotation)
        {
            return transform.GetSize(annotation);
        }

        public Rectangle GetRectangle(IRelativeRectangle annotation)
        {
            return transform.GetRectangle(annotation);
        }

        public int GetHeight(double relativeHeight)
        {
            return transform.GetHeight(relativeHeight);
        }

        public int GetWidth(double relativeWidth)
        {
            return transform.GetWidth(relativeWidth);
        }

        public double ToRelativeXCoordinate(int coordinate)
        {
            return transform.ToRelativeXCoordinate(coordinate);
        }

        public double ToRelativeYCoordinate(int coordinate)
        {
            return transform.ToRelativeYCoordinate(coordinate);
        }

        public double ToRelativeHeight(int height)
        {
            return transform.ToRelativeHeight(height);
        }

        public double ToRelativeWidth(int width)
        {
            return transform.ToRelativeWidth(width);
        }
    }
}
