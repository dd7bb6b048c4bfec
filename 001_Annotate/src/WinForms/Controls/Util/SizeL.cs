namespace Annotate.WinForms.Controls.Util
{
	/// <summary>
	/// A width and height of 32-bit values, as the shell's file descriptors hold them.
	/// </summary>
	public struct SizeL
	{
		public readonly int Width;
		public readonly int Height;

		public SizeL(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}
}
