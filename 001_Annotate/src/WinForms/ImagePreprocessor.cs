using System;
using System.Drawing;
using System.Drawing.Imaging;
using Annotate.Core.Domain;
using Annotate.WinForms.Exif;

namespace Annotate.WinForms
{
	/// <summary>
	/// Turns each picture upright as its EXIF orientation tag says (a camera held on its side),
	/// before it is shown, annotated or exported.
	/// </summary>
	public static class ImagePreprocessor
	{
		public static void Init()
		{
			Picture.Preprocessor = (picture, image) => Upright(image);
		}

		public static Image Upright(Image image)
		{
			if (image == null || Array.IndexOf(image.PropertyIdList, (int)PropertyTagId.Orientation) < 0)
				return image;
			PropertyItem item = image.GetPropertyItem((int)PropertyTagId.Orientation);
			if (item.Value == null || item.Value.Length < 2)
				return image;
			RotateFlipType turn;
			switch (BitConverter.ToUInt16(item.Value, 0))
			{
				case 2: turn = RotateFlipType.RotateNoneFlipX; break;
				case 3: turn = RotateFlipType.Rotate180FlipNone; break;
				case 4: turn = RotateFlipType.Rotate180FlipX; break;
				case 5: turn = RotateFlipType.Rotate90FlipX; break;
				case 6: turn = RotateFlipType.Rotate90FlipNone; break;
				case 7: turn = RotateFlipType.Rotate270FlipX; break;
				case 8: turn = RotateFlipType.Rotate270FlipNone; break;
				default: return image;
			}
			// A copy is turned, so the picture's own contents keep the file's layout.
			var upright = new Bitmap(image);
			upright.RotateFlip(turn);
			return upright;
		}
	}
}
