namespace Annotate.WinForms.Content.Thumbnails.Async
{
	/// <summary>
	/// A background worker that AsyncOperations stops when the program ends.
	/// </summary>
	public interface IStop
	{
		void Stop();
	}
}
