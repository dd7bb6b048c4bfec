using Annotate.WinForms.Controls;

namespace Annotate.WinForms
{
	/// <summary>
	/// Makes the controls that views create on demand, such as the previews of the batch strip.
	/// </summary>
	public static class ControlFactory
	{
		public static IImagePreview CreateThumbnail()
		{
			return new Thumbnail();
		}
	}
}
