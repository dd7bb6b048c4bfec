namespace Annotate.WinForms.Drawing.Layouting
{
	/// <summary>
	/// A layout of the export view (on the borders, inset, arrows).
	/// </summary>
	public interface ILayout
	{
	}
}
