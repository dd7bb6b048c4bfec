/*
 * Supplies evenly spaced connection points along the edges of a rectangle that is computed on
 * demand from a transform. With XDivisions and YDivisions at their default of 2, the result is the
 * four edge midpoints.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class ConnectableRectangle : IConnectable
    {
        private Func<IAnnotationTransform, Rectangle> rectangle;

        public int XDivisions
        {
            get
            {
                return xDivisions;
            }

            set
            {
                xDivisions = value;
            }
        }

        public int YDivisions
        {
            get
            {
                return yDivisions;
            }

            set
            {
                yDivisions = value;
            }
        }

        public Func<IAnnotationTransform, Rectangle> Rectangle
        {
            get
            {
                return rectangle;
            }

            set
            {
                rectangle = value;
            }
        }

        private int xDivisions = 2;
        private int yDivisions = 2;

        public ConnectableRectangle(Func<IAnnotationTransform, Rectangle> rectangle)
        {
            Rectangle = rectangle;
        }

        public List<Point> GetConnectionPoints(IAnnotationCoordinateTransform transform)
        {
            List<Point> list = new List<Point>();
            // With no delegate set, an empty list is returned instead of calling a null delegate.
            if (rectangle == null)
            {
                return list;
            }

            Rectangle r = Rectangle(transform);

            return GetPointsFromRectangle(r);
        }

        /// <summary>
        /// Points are added for the top edge, then the bottom, left and right edges, each in order
        /// moving away from the origin; corners are never included. Example: a 100x60 rectangle at
        /// (10,20) with 2 x-divisions and 3 y-divisions gives xDiv 50 and yDiv 20, and the points
        /// (60,20), (60,80), (10,40), (10,60), (110,40) and (110,60).
        /// </summary>
        private List<Point> GetPointsFromRectangle(Rectangle rect)
        {
            List<Point> points = new List<Point>();
            Size size = rect.Size;
            Point location = rect.Location;

            // Integer division truncates the spacing. A division count of 0 throws
            // DivideByZeroException, and a count of 1 adds no points on that axis.
            int xDiv = size.Width / xDivisions;
            int yDiv = size.Height / yDivisions;

            for (int i = 0; i < xDivisions - 1; i++)
            {
                Point point = new Point((i + 1) * xDiv, 0);
                point.Offset(location);
                points.Add(point);
            }

            for (int i = 0; i < xDivisions - 1; i++)
            {
                Point point = new Point((i + 1) * xDiv, size.Height);
                point.Offset(location);
                points.Add(point);
            }

            for (int i = 0; i < yDivisions - 1; i++)
            {
                Point point = new Point(0, (i + 1) * yDiv);
                point.Offset(location);
                points.Add(point);
            }

            for (int i = 0; i < yDivisions - 1; i++)
            {
                Point point = new Point(size.Width, (i + 1) * yDiv);
                point.Offset(location);
                points.Add(point);
            }

            return points;
        }
    }
}
