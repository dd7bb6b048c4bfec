/*
 * Represents a connector from a caption point to a box point. It also has helpers that total the
 * connector lengths of a layout and pick the closest pair of points from two candidate sets.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.WinForms.Drawing;

namespace Annotate.Core.Export
{
    public struct Line
    {
        public Point CaptionEnd;
        public Point BoxEnd;

        public double Length
        {
            get
            {
               return Geometry.DistanceF(CaptionEnd, BoxEnd);
            }
        }        

        public Line(Point captionEnd, Point boxEnd)
        {
            this.CaptionEnd = captionEnd;
            this.BoxEnd = boxEnd;
        }
        
        public static double SumLineLengths(List<IRender> arrangedElements)
        {
            double lengthSum = 0;
            foreach (IRender r in arrangedElements)
            {                
                // Each render's Connector supplies the length, so every element in the list needs
                // one. An empty list gives 0.
                lengthSum += r.Connector.Length;
            }
            return lengthSum;
        }        

        public static Line GetShortestLine(List<Point> points, List<Point> points2)
        {
            Line best = new Line();
            double shortest = double.MaxValue;

            // This checks every pair, so the work grows with the product of the two list sizes.
            // Because the test is strict, the first pair found wins a tie. If either list is
            // empty, the result is the default Line, with both ends at (0,0).
            foreach (Point p in points)
            {
                foreach (Point p2 in points2)
                {
                    double d = Geometry.DistanceF(p, p2);

                    if (d < shortest)
                    {
                        best = new Line(p, p2);
                        shortest = d;
                    }
                }
            }

            return best;
        }


        
     }
}
