/*
 * Connection target made of one point. The relative point is read from the provider on each call
 * and mapped to pixels as a zero-size rectangle, so the list holds one entry that follows the
 * point as it moves.
 */
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public class ConnectablePoint : IConnectable
    {
        private readonly Func<RelativePoint> point;

        private RelativePoint Point
        {
            get { return point.Invoke(); }
        }

        public ConnectablePoint(Func<RelativePoint> point)
        {
            this.point = point;
        }

        public List<Point> GetConnectionPoints(IAnnotationCoordinateTransform transform)
        {
            var p = Point;
            var location = transform.GetLocation(new RelativeRectangle(p.X, p.Y, 0, 0));
            return new List<Point> { location };
        }
    }
}
