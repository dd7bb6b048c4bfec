/*
 * Decodes image files through WIC into GDI+ Bitmaps. Each source, whether a frame, thumbnail or
 * preview, is converted to 32-bit BGRA, copied into a byte buffer and turned into a Bitmap by
 * ConvertFromDib. GetImage returns only the first frame, while the private helpers collect every
 * frame or the thumbnails and preview. Decoding errors for a single frame are swallowed, so those
 * images are just left out. A null factory gives null or empty results. A failure while opening
 * the decoder is not caught in any method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.Test.Tools.WicCop.InteropServices;
using Microsoft.Test.Tools.WicCop.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace Annotate.WinForms.FileFormats.RAW
{
	public static partial class WicHelper
	{
		/// <summary>
		/// Used by RawLoader; returns null when the factory is null or frame 0 cannot be decoded.
		/// </summary>
		public static Bitmap GetImage(IWICImagingFactory imagingFactory, string fileName)
		{
			return GetFirstImageInFile(imagingFactory, fileName);
		}

		/// <summary>
		/// Per-frame thumbnails go into the caller's list, and the container's own thumbnail and
		/// preview go into the out parameters, which start as null and stay null on failure.
		/// </summary>
		private static void GetThumbnails(IWICImagingFactory imagingFactory, string fileName, out Bitmap imagePreview, out Bitmap imageThumb, List<Bitmap> thumbnails)
		{
			imageThumb = null;
			imagePreview = null;
			if (imagingFactory == null)
				return;
			IWICBitmapDecoder decoderFromFilename = imagingFactory.CreateDecoderFromFilename(fileName, null, NativeMethods.GenericAccessRights.GENERIC_READ, WICDecodeOptions.WICDecodeMetadataCacheOnDemand);
			uint frameCount = decoderFromFilename.GetFrameCount();
			// Each frame has its own try, so one bad frame does not stop the frames after it.
			for (uint index = 0U; index < frameCount; ++index)
			{
				try
				{
					IWICBitmapFrameDecode frame = decoderFromFilename.GetFrame(index);
					if (frame != null)
					{
						try
						{
							IWICBitmapSource thumbnail = frame.GetThumbnail();
							if (thumbnail != null)
							{
								Bitmap gdiplusImage = WicHelper.GetGdiplusImage(imagingFactory, thumbnail);
								if (gdiplusImage != null)
									thumbnails.Add(gdiplusImage);
							}
						}
						catch (Exception ex)
						{
						}
					}
				}
				catch (Exception ex)
				{
				}
			}
			// Thumbnail and preview share one try, so if reading the thumbnail throws, the preview
			// is also left null.
			try
			{
				IWICBitmapSource thumbnail = decoderFromFilename.GetThumbnail();
				if (thumbnail != null)
					imageThumb = WicHelper.GetGdiplusImage(imagingFactory, thumbnail);
				IWICBitmapSource preview = decoderFromFilename.GetPreview();
				if (preview != null)
					imagePreview = WicHelper.GetGdiplusImage(imagingFactory, preview);
			}
			catch (Exception ex)
			{
			}
		}

		private static Bitmap GetFirstImageInFile(IWICImagingFactory imagingFactory, string fileName)
		{
			if (imagingFactory == null)
				return null;
			// Created outside the try, so a file WIC cannot open throws to the caller instead of
			// returning null.
			IWICBitmapDecoder decoderFromFilename = imagingFactory.CreateDecoderFromFilename(fileName, null, NativeMethods.GenericAccessRights.GENERIC_READ, WICDecodeOptions.WICDecodeMetadataCacheOnDemand);
			try
			{
				IWICBitmapFrameDecode frame = decoderFromFilename.GetFrame(0U);
				if (frame != null)
					return WicHelper.GetGdiplusImage(imagingFactory, frame);
			}
			catch (Exception ex)
			{
			}
			return null;
		}

		/// <summary>
		/// Returns an empty list rather than null for a null factory; frames that fail are skipped,
		/// so list positions may not match frame numbers.
		/// </summary>
		private static List<Bitmap> GetAllImagesInFile(IWICImagingFactory imagingFactory, string fileName)
		{
			List<Bitmap> bitmapList = new List<Bitmap>();
			if (imagingFactory == null)
				return bitmapList;
			IWICBitmapDecoder decoderFromFilename = imagingFactory.CreateDecoderFromFilename(fileName, null, NativeMethods.GenericAccessRights.GENERIC_READ, WICDecodeOptions.WICDecodeMetadataCacheOnDemand);
			uint frameCount = decoderFromFilename.GetFrameCount();
			for (uint index = 0U; index < frameCount; ++index)
			{
				try
				{
					IWICBitmapFrameDecode frame = decoderFromFilename.GetFrame(index);
					if (frame != null)
					{
						Bitmap gdiplusImage = GetGdiplusImage(imagingFactory, frame);
						if (gdiplusImage != null)
							bitmapList.Add(gdiplusImage);
					}
				}
				catch (Exception ex)
				{
				}
			}
			return bitmapList;
		}

		private static Bitmap GetGdiplusImage(IWICImagingFactory imagingFactory, IWICBitmapSource bmpSource)
		{
			if (bmpSource != null)
			{
				// Converting to 32bpp BGRA fixes every pixel at 4 bytes, whatever the source
				// format, which is what the buffer sizes below rely on.
				IWICFormatConverter formatConverter = imagingFactory.CreateFormatConverter();
				if (formatConverter == null)
					return null;
				formatConverter.Initialize(bmpSource, Consts.GUID_WICPixelFormat32bppBGRA, WICBitmapDitherType.WICBitmapDitherTypeNone, null, 0.0, WICBitmapPaletteType.WICBitmapPaletteTypeCustom);
				uint width = 0;
				uint height = 0;
				formatConverter.GetSize(out width, out height);
				// Rows are tightly packed: a 100x50 image gives a stride of 400 and a buffer of
				// 20,000 bytes.
				uint stride = width * 4U;
				byte[] pixels = new byte[(int)stride * (int)height];
				WICRect prc = new WICRect();
				prc.X = 0;
				prc.Y = 0;
				prc.Width = (int)width;
				prc.Height = (int)height;
				// The whole image rectangle is copied, and the buffer size passed is stride times
				// height, the array's exact length.
				formatConverter.CopyPixels(prc, stride, stride * height, pixels);
				return ConvertFromDib(pixels, (int)width, (int)height);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Builds a Bitmap over the pinned buffer, with 4-byte pixels and rows of width times 4;
		/// the 32bppRgb format does not use the alpha byte.
		/// </summary>
		private static Bitmap ConvertToBitmap(uint width, uint height, byte[] dibPixels)
		{
			GCHandle handle = GCHandle.Alloc(dibPixels, GCHandleType.Pinned);
			IntPtr scan0 = handle.AddrOfPinnedObject();
			Bitmap bitmap = new Bitmap((int)width, (int)height, (int)width * 4, PixelFormat.Format32bppRgb, scan0);
			handle.Free();
			return bitmap;
		}
	}
}
