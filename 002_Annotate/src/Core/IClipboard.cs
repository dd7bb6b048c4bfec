/*
 * Abstracts clipboard access so callers can check for and read a bitmap.
 */
namespace Annotate.Core {
	using System.Drawing;

	public interface IClipboard {
		Bitmap GetBitmap();
		bool HasBitmap { get; }
	}
}
