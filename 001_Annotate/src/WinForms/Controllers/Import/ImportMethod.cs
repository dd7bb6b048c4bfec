namespace Annotate.WinForms.Controllers.Import
{
	/// <summary>
	/// How imported files reach the target folder.
	/// </summary>
	public enum ImportMethod
	{
		Copy,
		Move
	}
}
