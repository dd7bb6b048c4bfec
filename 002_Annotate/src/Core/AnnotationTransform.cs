/*
 * Converts annotation rectangles stored as fractions of a target area into pixel locations, sizes
 * and rectangles, and converts pixel values back into fractions. Target size, offset and both
 * scale factors come either from getter delegates, called on every access, or from values fixed by
 * a constructor. Forward conversions multiply by size and scale, then add the scaled offset; the
 * inverse methods subtract the scaled offset and divide by size and scale.
 */
using System;
using System.Drawing;

namespace Annotate.Core
{
    public class AnnotationTransform : IAnnotationCoordinateTransform, ICoordinateTransform, IAnnotationTransform
    {
        /// <summary>
        /// A non-null getter takes precedence over the stored field, so instances built with
        /// delegates follow a target whose size or position changes.
        /// </summary>
        private readonly SizeGetter targetSizeGetter;
        private readonly PointGetter offsetGetter;
        private Size targetSize;
        private Point offset;
        /// <summary>
        /// A missing scale getter yields 1, so the fixed-size constructors apply no scaling.
        /// </summary>
        private readonly Util.Func<double> scaleXGetter;
        private readonly Util.Func<double> scaleYGetter;

        private Point Offset
        {
            get
            {
                if (offsetGetter != null)
                {
                    return offsetGetter();
                }
                return offset;
            }
        }

        private Size Size
        {
            get
            {
                if (targetSizeGetter != null)
                {
                    return targetSizeGetter();
                }
                return targetSize;
            }
        }

        private double ScaleX
        {
            get
            {
                if (scaleXGetter != null) return scaleXGetter();
                return 1d;
            }
        }

        private double ScaleY
        {
            get
            {
                if (scaleYGetter != null) return scaleYGetter();
                return 1d;
            }
        }

        public AnnotationTransform(SizeGetter targetSizeGetter, PointGetter offsetGetter) : this(targetSizeGetter,
                                                                                                offsetGetter, null,
                                                                                                null)
        {
        }

        public AnnotationTransform(SizeGetter targetSizeGetter, PointGetter offsetGetter, Util.Func<double> scaleX,
                                   Util.Func<double> scaleY)
        {
            scaleXGetter = scaleX;
            scaleYGetter = scaleY;
            this.targetSizeGetter = targetSizeGetter;
            this.offsetGetter = offsetGetter;
        }

        /// <summary>
        /// Offset stays at (0,0).
        /// </summary>
        public AnnotationTransform(Size targetSize)
        {
            this.targetSize = targetSize;
        }

        public AnnotationTransform(Size targetSize, Point offset)
        {
            this.offset = offset;
            this.targetSize = targetSize;
        }

        public Point GetLocation(IRelativeRectangle annotation)
        {
            // Example: width 200, RelativeX 0.25, ScaleX 2, offset X 10 gives x 50, scaled to 100,
            // plus 20 makes 120. Each int cast truncates toward zero before the offset is added.
            int x = (int)(Size.Width * annotation.RelativeX);
            int y = (int)(Size.Height * annotation.RelativeY);
            var location = new Point((int)(x * ScaleX), (int)(y * ScaleY));
            location.Offset(new Point((int)(Offset.X * ScaleX), (int) (Offset.Y * ScaleY)));
            return location;
        }

        public Size GetSize(IRelativeRectangle annotation)
        {
            int width = (int)(Size.Width * annotation.RelativeWidth * ScaleX);
            int height = (int)(Size.Height * annotation.RelativeHeight * ScaleY);
            return new Size(width, height);
        }

        public Rectangle GetRectangle(IRelativeRectangle annotation)
        {
            return new Rectangle(GetLocation(annotation), GetSize(annotation));
        }

        /// <summary>
        /// Scale is not applied here, unlike GetSize, so the two agree only when scale is 1.
        /// </summary>
        public int GetHeight(double relativeHeight)
        {
            return (int)(Size.Height * relativeHeight);
        }

        public int GetWidth(double relativeWidth)
        {
            return (int)(Size.Width * relativeWidth);
        }

        public double ToRelativeXCoordinate(int coordinate)
        {
            // Inverts GetLocation: (120 - 10*2)/200/2 gives back 0.25. A zero size or scale yields
            // infinity or NaN rather than an exception.
            return (coordinate - Offset.X*ScaleX)/Size.Width/ScaleX;
        }

        public double ToRelativeYCoordinate(int coordinate)
        {
            return (coordinate - Offset.Y*ScaleY)/Size.Height/ScaleY;
        }

        public double ToRelativeHeight(int height)
        {
            // The double cast avoids integer division; dividing by scale inverts GetSize rather
            // than GetHeight.
            return height/(double) Size.Height/ScaleY;
        }

        public double ToRelativeWidth(int width)
        {
            return width/(double) Size.Width/ScaleX;
        }
    }
}
