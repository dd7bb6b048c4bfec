namespace Annotate.WinForms.Controllers
{
	/// <summary>
	/// One open file that can be brought up for annotation.
	/// </summary>
	public interface IBatchFile
	{
		void Annotate();
	}
}
