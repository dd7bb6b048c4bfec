namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// Tools that stay selected. The names equal the Tag strings of the tools in the tool boxes.
	/// </summary>
	public enum ToolName
	{
		Annotate,
		Crop,
		RealCrop
	}
}
