using System;
using Annotate.Core.Domain;

namespace Annotate.WinForms.Controllers
{
	/// <summary>
	/// One queued load of AsyncLoader: reports progress, the loaded picture or the failure.
	/// </summary>
	public interface IAsyncLoad
	{
		void ShowLoadProgress();
		void Finish(Picture picture);
		void Failed(string location);
		void Failed(string location, Exception exception);
	}
}
