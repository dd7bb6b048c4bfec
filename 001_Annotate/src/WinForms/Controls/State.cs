namespace Annotate.WinForms.Controls
{
	/// <summary>
	/// The state of a switchable button or of a layer row.
	/// </summary>
	public enum State
	{
		Normal,
		Idle,
		Selected,
		Unselected,
		Highlight
	}
}
