/*
 * Stores a rectangle as fractions of a picture's size and converts it to and from pixel rectangles
 * through transform objects. Static helpers move, resize and re-scale such rectangles in place and
 * work on any IRelativeRectangle. SetLocationBounds clamps only the position. PerformTransform
 * chains the conversions: the source transform gives pixels, which are then turned into relative
 * units for a new target size.
 */
using System;
using System.Drawing;
using Annotate.Core.Domain;

namespace Annotate.Core
{
    public class RelativeRectangle : IRelativeRectangle
    {
        double relativeX;
		double relativeY;
		double relativeWidth;
		double relativeHeight;


        #region IRelativeRectangle Members

        public double RelativeX
        {
            get { return relativeX; }
            set { relativeX = value; }
        }

        public double RelativeY
        {
            get { return relativeY; }
            set { relativeY = value; }
        }

        public double RelativeWidth
        {
            get { return relativeWidth; }
            set { relativeWidth = value; }
        }

        public double RelativeHeight
        {
            get { return relativeHeight; }
            set { relativeHeight = value; }
        }

        #endregion

        #region Constructors

        public RelativeRectangle() : this(0,0,0,0)
        {
        }

		public RelativeRectangle(double relativeX, double relativeY, double relativeWidth, double relativeHeight)
		{
			this.relativeX = relativeX;
			this.relativeY = relativeY;
			this.relativeWidth = relativeWidth;
			this.relativeHeight = relativeHeight;
		}
        #endregion

        public RelativePoint RelativeCenter
        {
            get { return ComputeCenter(this); }
        }

        /// <summary>
        /// The center is the origin plus half the extent; for example, X 0.2 and width 0.4 give a
        /// center X of 0.4.
        /// </summary>
        public static RelativePoint ComputeCenter(IRelativeRectangle r)
        {
            var x = r.RelativeX + r.RelativeWidth / 2;
            var y = r.RelativeY + r.RelativeHeight / 2;
            return new RelativePoint(x, y);
        }

        public Rectangle GetRectangle(IAnnotationTransform transform)
        {
            return transform.GetRectangle(this);
        }

        /// <summary>
        /// Copies all four values, making this rectangle equal to the given one.
        /// </summary>
        public void Update(IRelativeRectangle annotation)
        {
            #region Tedious but worky

            RelativeWidth = annotation.RelativeWidth;
            RelativeHeight = annotation.RelativeHeight;
            RelativeX = annotation.RelativeX;
            RelativeY = annotation.RelativeY;

            #endregion
        }
        
        #region Static methods

        public static RelativeRectangle FromRectangle(Rectangle rectangle, ICoordinateTransform transform)
        {
            return FromPointAndSize(rectangle.Location, rectangle.Size, transform);
        }

        /// <summary>
        /// Position goes through the coordinate conversions and size through the width and height
        /// conversions, so origin and extent are converted separately.
        /// </summary>
        public static RelativeRectangle FromPointAndSize(Point textLocation, Size textSize, ICoordinateTransform transform)
        {
            var x = transform.ToRelativeXCoordinate(textLocation.X);
            var y = transform.ToRelativeYCoordinate(textLocation.Y);
            var w = transform.ToRelativeWidth(textSize.Width);
            var h = transform.ToRelativeHeight(textSize.Height);
            return new RelativeRectangle(x, y, w, h);
        }

        /// <summary>
        /// The pixel offset is a distance rather than a position, so it is converted with
        /// ToRelativeWidth and ToRelativeHeight and then added to X and Y; width and height are
        /// unchanged.
        /// </summary>
        public static void Offset(Size diff, IRelativeRectangle value, ICoordinateTransform coordinateTransform)
        {
            var widthDiff = coordinateTransform.ToRelativeWidth(diff.Width);
            var heightDiff = coordinateTransform.ToRelativeHeight(diff.Height);
            value.RelativeX += widthDiff;
            value.RelativeY += heightDiff;
        }

        /// <summary>
        /// wDiff and hDiff are relative deltas, and the edges away from the dragged corner stay
        /// fixed. When a top or left edge moves, the origin shifts by the delta and the extent
        /// shrinks by the same amount. For example, TopLeft with Y 0.2, height 0.5 and hDiff 0.1
        /// gives Y 0.3 and height 0.4, with the bottom still at 0.7. Any other Vertex value throws
        /// ApplicationException.
        /// </summary>
        public static void Resize(Vertex vertexBeingDragged, IRelativeRectangle toResize, double wDiff, double hDiff)
        {
            switch (vertexBeingDragged)
            {
                case Vertex.LowerRight:
                    toResize.RelativeWidth += wDiff;
                    toResize.RelativeHeight += hDiff;
                    break;
                case Vertex.TopRight:
                    toResize.RelativeY += hDiff;
                    toResize.RelativeHeight -= hDiff;
                    toResize.RelativeWidth += wDiff;
                    break;
                case Vertex.TopLeft:
                    toResize.RelativeY += hDiff;
                    toResize.RelativeHeight -= hDiff;
                    toResize.RelativeX += wDiff;
                    toResize.RelativeWidth -= wDiff;
                    break;
                case Vertex.LowerLeft:
                    toResize.RelativeHeight += hDiff;
                    toResize.RelativeX += wDiff;
                    toResize.RelativeWidth -= wDiff;
                    break;
                default:
                    throw new ApplicationException("enum value out of range");
            }
        }

        /// <summary>
        /// Constrains the location of this relative rectangle to [negativeBounds, positiveBounds]
        /// </summary>
        /// <param name="negativeBounds">Lowest allowed coordinate</param>
        /// <param name="positiveBounds">Highest allowed coordinate</param>
        public void SetLocationBounds(double negativeBounds, double positiveBounds)
        {
            // Negative coordinates are raised to negativeBounds and non-negative ones lowered to
            // positiveBounds; values already inside the range are unchanged. For example, bounds
            // -0.5 and 0.9 turn a Y of -0.7 into -0.5 and a Y of 1.2 into 0.9. Width and height
            // are not clamped.
            if (relativeY < 0)
            {
                relativeY = Math.Max(negativeBounds, relativeY);
            }
            else
            {
                relativeY = Math.Min(positiveBounds, relativeY);
            }
            if (relativeX < 0)
            {
                relativeX = Math.Max(negativeBounds, relativeX);
            }
            else
            {
                relativeX = Math.Min(positiveBounds, relativeX);
            }
        }

        #endregion

        public static Annotation PerformTransform(
			IAnnotationTransform sourceTransform, Size targetSize, Annotation ann)
        {
            // Reads the annotation's pixel rectangle under the source transform, then converts it
            // to relative units for a picture of targetSize.
            var r = sourceTransform.GetRectangle(ann);

            IAnnotationCoordinateTransform targetTransform = new AnnotationTransform(targetSize);
            var rel = RelativeRectangle.FromRectangle(r, targetTransform);

            // The new annotation keeps only the source's Type plus the converted geometry.
            var annotation = new Annotation()
                                 {
                                     Type = ann.Type
                                 };
            annotation.Update(rel);

            return annotation;
        }
    }
}
