namespace Annotate.WinForms.Drawing.Layouting
{
	/// <summary>
	/// A layout element whose text grows and shrinks with the layout's font size.
	/// </summary>
	public interface ITextBase
	{
		double FontScale { set; }
	}
}
