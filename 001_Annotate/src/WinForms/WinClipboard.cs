using Annotate.Core;

namespace Annotate.WinForms
{
	public class WinClipboard : IClipboard
	{
		public System.Drawing.Bitmap GetBitmap()
		{
			System.Drawing.Image image = System.Windows.Forms.Clipboard.GetImage();
			if (image == null)
				return null;
			// Always hands back a new Bitmap, even when the clipboard holds another Image type.
			return new System.Drawing.Bitmap(image);
		}

		public bool HasBitmap
		{
			get { return System.Windows.Forms.Clipboard.ContainsImage(); }
		}
	}
}
