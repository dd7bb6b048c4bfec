namespace Annotate.Core.Export
{
	/// <summary>
	/// The fonts that DrawingUtil.GetFont hands out.
	/// </summary>
	public enum FontType
	{
		Normal,
		Bigger,
		NormalBold
	}
}
