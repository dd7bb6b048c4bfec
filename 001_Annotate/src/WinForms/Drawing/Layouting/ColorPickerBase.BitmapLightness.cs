using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Annotate.WinForms.Drawing.Layouting
{
    public abstract partial class ColorPickerBase
    {
        /// <summary>
        /// Mean lightness of the region's pixels, as GetLightness gives it, and its standard
        /// deviation. The region is clipped to the image; fewer than two pixels give deviation 0.
        /// </summary>
        private double GetAvgLightness(Bitmap bitmap, Rectangle region, out double deviation)
        {
            region.Intersect(new Rectangle(Point.Empty, bitmap.Size));
            if (region.Width <= 0 || region.Height <= 0)
            {
                deviation = 0;
                return 0;
            }

            BitmapData data = bitmap.LockBits(region, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var bytes = new byte[data.Stride * region.Height];
            try
            {
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            var samples = new double[region.Width * region.Height];
            double sum = 0;
            for (int y = 0; y < region.Height; y++)
            {
                for (int x = 0; x < region.Width; x++)
                {
                    int i = y * data.Stride + x * 4;
                    // Format32bppArgb lies in memory as B, G, R, A.
                    double lightness = GetLightness(bytes[i + 2], bytes[i + 1], bytes[i]);
                    samples[y * region.Width + x] = lightness;
                    sum += lightness;
                }
            }

            double avg = sum / samples.Length;
            deviation = samples.Length < 2 ? 0 : ComputeStd(samples, avg);
            return avg;
        }
    }
}
