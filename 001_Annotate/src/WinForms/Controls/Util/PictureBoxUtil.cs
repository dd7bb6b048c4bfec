/*
 * Computes the empty margin around an image inside a picture box and the size of the drawn
 * picture. Only the Zoom and CenterImage size modes are supported. PictureHeight and
 * GetPictureWidth subtract twice the margin from the box size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Annotate.WinForms.Controls.Util
{
	public static class PictureBoxUtil
	{
		/// <summary>
		/// In Zoom mode there is only a top margin when the image is relatively wider than the box.
		/// For a 400x300 box and an 800x400 image, the ratio 2 exceeds 1.33, the scale is 0.5, the
		/// drawn height is 200 and the margin is (300 - 200) / 2 = 50.
		/// </summary>
		public static float GetTopMargin(SmartPictureBoxBase pictureBox)
		{
			switch (pictureBox.SizeMode)
			{
				case PictureBoxSizeMode.Zoom:
					Image image = pictureBox.Image;
					if (image == null)
						return 0;
					int boxWidth = pictureBox.Width;
					int boxHeight = pictureBox.Height;

					float imageRatio = (float)image.Width / (float)image.Height;
					float boxRatio = (float)boxWidth / boxHeight;
					if (imageRatio > boxRatio)
					{
						// image width fits exactly, height does not
						float scaleFactor = (float)boxWidth / image.Width;
						float scaledHeight = scaleFactor * image.Height;

						float heightDiff = boxHeight - scaledHeight;
						heightDiff /= 2;
						return heightDiff;
					}
					return 0;
				// Uses integer division. The margin is negative when the image is taller than the
				// box.
				case PictureBoxSizeMode.CenterImage:
					Image image2 = pictureBox.Image;
					if (image2 == null)
						return 0;
					int heightDiff2 = pictureBox.Height - image2.Height;
					heightDiff2 /= 2;
					return heightDiff2;
				default:
					// Any other size mode throws here, and GetLeftMargin throws
					// ArgumentOutOfRangeException instead.
					throw new NotImplementedException("Not implemented for other size modes");
			}
		}
		public static float GetLeftMargin(SmartPictureBoxBase pictureBox)
		{
			switch (pictureBox.SizeMode)
			{
				case PictureBoxSizeMode.CenterImage:
					Image image = pictureBox.Image;
					if (image == null)
						return 0f;
					int widthDiff = pictureBox.Width - image.Width;
					widthDiff /= 2;
					return widthDiff;
				case PictureBoxSizeMode.Zoom:
					Image image2 = pictureBox.Image;
					if (image2 == null)
						return 0;
					int boxWidth = pictureBox.Width;
					int boxHeight = pictureBox.Height;

					float imageRatio = (float)image2.Width / (float)image2.Height;
					float boxRatio = (float)boxWidth / boxHeight;
					// This is the mirror of the top-margin case. In the 400x300 box with an
					// 800x400 image this branch is skipped and the left margin is 0.
					if (imageRatio < boxRatio)
					{
						// image width does not fits exactly, height does

						float scaleFactor = (float)pictureBox.Height / image2.Height;
						float scaledWidth = scaleFactor * image2.Width;

						float widthDiff2 = pictureBox.Width - scaledWidth;
						widthDiff2 /= 2;
						return widthDiff2;
					}
					return 0;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// With the example above, the result is 300 - 2 * 50 = 200.
		/// </summary>
		public static double PictureHeight(SmartPictureBoxBase pictureBox)
		{
			return pictureBox.Height - (2 * GetTopMargin(pictureBox));
		}

		public static double GetPictureWidth( SmartPictureBoxBase pictureBox)
		{
			return pictureBox.Width - (2 * GetLeftMargin(pictureBox));
		}
	}
}
