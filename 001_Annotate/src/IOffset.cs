using System.Drawing;

namespace Annotate
{
	/// <summary>
	/// Something that can be moved by a distance in pixels.
	/// </summary>
	public interface IOffset
	{
		void OffsetBySize(Size diff);
	}
}
