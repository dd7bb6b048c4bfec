/*
 * Stateless helpers for distances, the points where a note box and its caption box are joined,
 * alpha values that fade with distance, and size ratios used when scaling text.
 */
using System;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Domain;

namespace Annotate.WinForms.Drawing
{
    public static class Geometry
    {
        public static double DistanceF(Point location, Point center)
        {
            double dX = center.X - location.X;
            double dY = center.Y - location.Y;

            return DistanceF(dX, dY);
        }

        /// <summary>
        /// Truncates toward zero: points (0,0) and (1,1) are about 1.414 apart, which is returned
        /// as 1.
        /// </summary>
        public static int Distance(Point location, Point center)
        {
            double dX = center.X - location.X;
            double dY = center.Y - location.Y;
            double dist = DistanceF(dX, dY);
            return (int) dist;
        }

        public static double DistanceF(double diffX, double diffY)
        {
            return Math.Sqrt(diffX * diffX + diffY * diffY);
        }

        /// <summary>
        /// Joins at one third of the note's width, on its top edge when the caption lies higher and
        /// otherwise on its bottom edge; note (0,100,90,30) gives (30,100) or (30,130).
        /// </summary>
        public static Point GetBoxConnectionPoint(Rectangle noteRectangle, Rectangle captionRectangle)
        {
            if (captionRectangle.Y < noteRectangle.Y)
            {
                return new Point(noteRectangle.X + noteRectangle.Width / 3, noteRectangle.Y);
            }
            return new Point(noteRectangle.X + noteRectangle.Width / 3, noteRectangle.Y + noteRectangle.Height);
        }

        /// <summary>
        /// Mirror of the note rule at half the caption width: the top edge is used only when the
        /// caption is lower than the note, so equal Y uses the bottom edge on both boxes.
        /// </summary>
        public static Point GetCaptionConnectionPoint(Rectangle captionRectangle, Rectangle noteRectangle)
        {
            if (captionRectangle.Y > noteRectangle.Y)
            {
                return new Point(captionRectangle.X + captionRectangle.Width / 2, captionRectangle.Y);
            }
            return new Point(captionRectangle.X + captionRectangle.Width / 2, captionRectangle.Y + captionRectangle.Height);
        }

        public static double Diagonal(Size size)
        {
            double d = Math.Sqrt(size.Width * size.Width + size.Height * size.Height);
            return d;
        }

        public static int ScaleAlphaValue(int distance, int reactionDistance)
        {
            const int min = 0;
            const int max = 180;
            const int range = 170;

            // Within reach, alpha falls linearly from 180 to 10: reach 100 and distance 50 give
            // 180-85 = 95. Beyond reach it is 0.
            if (distance <= reactionDistance)
            {
                float rev = ((float)distance) / reactionDistance;
                int alpha = max - (((int) (range * rev)));
                return alpha;
            }
            return min;
        }


        public static int ScaleAlphaValueInverted(int distance, int reactionDistance, int maxAlpha)
        {
            const int min = 20;

            // Below reach there is a floor of 20; from reach on, the distance itself is used,
            // capped at maxAlpha, so 80 stays 80 and 300 becomes 255 when maxAlpha is 255.
            if (distance >= reactionDistance)
            {
                return Math.Min(maxAlpha, distance);
            }
            return min;
        }

        /// <summary>
        /// Diagonal ratio: 6x8 against 3x4 gives 10/5 = 2. A zero-size textSize yields Infinity or
        /// NaN, which callers must handle.
        /// </summary>
        public static double GetRatio(Size size, Size textSize)
        {
            return Diagonal(size) / Diagonal(textSize);
        }

        public static double GetTransformSizeRatio(IAnnotationCoordinateTransform transform)
        {
            Size s = transform.GetSize(Annotation.FullCrop);
            return ((double) s.Width) / s.Height;
        }

        public static double Area(Size size)
        {
            return size.Width*size.Height;
        }
    }
}
