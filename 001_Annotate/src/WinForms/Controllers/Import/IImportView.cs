using System;
using System.Collections.Generic;

namespace Annotate.WinForms.Controllers.Import
{
	/// <summary>
	/// The import panel: which files go where, and how. Import is raised when the user starts one.
	/// </summary>
	public interface IImportView
	{
		event EventHandler Import;
		ImportMethod ImportMethod { get; }
		List<string> SourceFiles { get; }
		string TargetDirectory { get; set; }
	}
}
