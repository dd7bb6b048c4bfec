namespace Annotate.WinForms.Plugins
{
	/// <summary>
	/// What the main window offers to external plug-ins.
	/// </summary>
	public interface IHost
	{
		Shader Shader { get; }
	}
}
