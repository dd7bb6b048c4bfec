namespace Annotate.WinForms.Drawing.ControlElements
{
	/// <summary>
	/// Where a button bound to an annotation sits against the annotation's rectangle.
	/// </summary>
	public enum Offset
	{
		UpperRight,
		UpperLeft,
		Indexed,
		LowerLeft,
		LowerRight
	}
}
