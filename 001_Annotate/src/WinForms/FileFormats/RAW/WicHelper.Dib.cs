using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Annotate.WinForms.FileFormats.RAW
{
	public static partial class WicHelper
	{
		/// <summary>
		/// Copies top-down 32 bpp BGRA rows, width * 4 bytes each, into a new bitmap that owns its
		/// pixels.
		/// </summary>
		private static Bitmap ConvertFromDib(byte[] pixels, int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < height; y++)
				{
					Marshal.Copy(pixels, y * width * 4, data.Scan0 + y * data.Stride, width * 4);
				}
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
			return bitmap;
		}
	}
}
