/*
 * Holds where a layout places annotation text: an edge, a vertical coordinate, a pixel X, a
 * relative padding and a maximum line width. The parameterless constructor gives the left edge, y
 * 1.0, x 0, padding 0.1 and line width 1.0.
 */
using Annotate.Core.Export;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.WinForms.Export.Rendering.Layout.Interactive.Elements
{
    public class DefaultLocation
    {
        /// <summary>
        /// Both constructors end in the five-argument one, which overwrites this one-third default.
        /// </summary>
        private double maxLineWidth = 1.0 / 3;
        public double MaxLineWidth
        {
            get
            {
                return this.maxLineWidth;
            }
        }

        public Edge Location
        {
            get { return location; }
        }

        public double YCoordinate
        {
            get { return yCoordinate; }
        }

        public int X
        {
            get { return x; }
        }
        private Edge location;
        private double yCoordinate;

        private int x;

        public double RelativePadding
        {
            get { return relativePadding; }
        }

        private double relativePadding;

        public DefaultLocation()
            : this(Edge.Left, 1.0, 0, 0.1, 1.0)
        {

        }
        public DefaultLocation(Edge location, double yCoordinate, int x, double relativePadding, double maxLineWidth)
        {
            this.location = location;
            this.yCoordinate = yCoordinate;
            this.x = x;
            this.relativePadding = relativePadding;
            this.maxLineWidth = maxLineWidth;
        }
    }
}
