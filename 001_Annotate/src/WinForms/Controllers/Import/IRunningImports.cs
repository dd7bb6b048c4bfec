using System.Collections.Generic;

namespace Annotate.WinForms.Controllers.Import
{
	/// <summary>
	/// The list of imports under way; Add shows a new one under its description.
	/// </summary>
	public interface IRunningImports
	{
		IRunningImport Add(string description);
	}

	/// <summary>
	/// One import under way. Its progress may be reported from the importing thread.
	/// </summary>
	public interface IRunningImport
	{
		void SetProgress(double percentage);
		void SetFailed(List<string> failedFiles);
		void SetFinished();
	}
}
