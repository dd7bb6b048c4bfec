using System;

namespace Annotate.WinForms.Controllers
{
	/// <summary>
	/// Where AsyncLoad reports a picture's loading and its failure.
	/// </summary>
	public interface ILoaderView
	{
		void ShowLoadProgress();
		void ShowLoadFailed(string location);
		void ShowLoadFailed(string location, Exception exception);
	}
}
