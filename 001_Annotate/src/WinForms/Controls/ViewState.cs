namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// How a control element is drawn.
	/// </summary>
	public enum ViewState
	{
		Default,
		Disabled,
		Highlight
	}
}
