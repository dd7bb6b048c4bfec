/*
 * Shared base for contrast color pickers. It reads the current bitmap through a provider and maps
 * relative annotation rectangles to pixel rectangles of that bitmap. The per-pixel lightness
 * measure and the final color choice are left to subclasses.
 */
using System.Drawing;
using Annotate.Core;
using Annotate.Core.Util;

namespace Annotate.WinForms.Drawing.Layouting
{
    public abstract partial class ColorPickerBase
    {
        private readonly Func<Bitmap> image;
        private readonly Func<IAnnotationCoordinateTransform> transform;

        /// <summary>
        /// Calculates the color, which would be best visible on the drawn region.
        /// </summary>
        public abstract Color GetContrastColor(IRelativeRectangle coordinate);

        /// <summary>
        /// Computes the lightness of the RGB color.
        /// </summary>
        protected abstract double GetLightness(byte R, byte G, byte B);

        private Bitmap Image
        {
            get { return image.Invoke(); }
        }

        private IAnnotationCoordinateTransform Transform
        {
            get { return transform.Invoke(); }
        }

        protected ColorPickerBase(Func<Bitmap> image)
        {
            this.image = image;
            // The transform is built from the image provider on every access, so each call uses
            // the current bitmap's size.
            this.transform = () => new AnnotationTransform(image().Size);
        }

        private static double ComputeStd(double[] samples, double avg)
        {
            double sum = 0;
            for (int i = 0; i < samples.Length; i++)
            {
                var sample = samples[i];
                var delta = sample - avg;
                sum += delta*delta;
            }
            // Divides by n−1, giving the sample deviation. For example, samples 0.2 and 0.4 with
            // average 0.3 give variance 0.02 and a deviation of about 0.141; a single sample gives
            // 0/0, which is NaN.
            var variance = sum/(samples.Length - 1);

            double std = System.Math.Sqrt(variance);
            return std;
        }

        protected bool IsOutOfBounds(IRelativeRectangle coordinate)
        {
            // Rejects any rectangle that starts below 0 or extends past 1 on either axis. For
            // example, X 0.9 with width 0.2 reaches 1.1 and is out, while ending exactly at 1 is
            // allowed.
            return coordinate.RelativeY < 0 || coordinate.RelativeX < 0 ||
                   coordinate.RelativeY + coordinate.RelativeHeight > 1 ||
                   coordinate.RelativeX + coordinate.RelativeWidth > 1;
        }

        protected double GetAvgLightness(IRelativeRectangle coordinate, out double deviation)
        {
            // Converts the relative rectangle into pixels for the current image and passes both to
            // the overload that takes a bitmap.
            return GetAvgLightness(Image, Transform.GetRectangle(coordinate), out deviation);
        }
    }
}
