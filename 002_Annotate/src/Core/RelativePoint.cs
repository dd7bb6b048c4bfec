namespace Annotate.Core
{
    /// <summary>
    /// A point in coordinates relative to the picture size.
    /// </summary>
    public class RelativePoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public RelativePoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
