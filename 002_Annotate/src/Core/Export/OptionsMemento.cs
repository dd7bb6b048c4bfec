namespace Annotate.Core.Export
{
	/// <summary>
	/// The margins of a RenderOptions at one moment.
	/// </summary>
	public class OptionsMemento
	{
		public int Top { get; private set; }
		public int Bottom { get; private set; }
		public int Left { get; private set; }
		public int Right { get; private set; }

		public OptionsMemento(int top, int bottom, int left, int right)
		{
			Top = top;
			Bottom = bottom;
			Left = left;
			Right = right;
		}
	}
}
