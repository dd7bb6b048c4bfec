/*
 * Builds a copy or move Import for the chosen method and hooks its Started event. Calling Start on
 * the returned import then runs it on a new background AsyncImport thread.
 */
using System;
using System.Collections.Generic;
using Annotate.WinForms.Controllers.Import;

namespace Annotate.WinForms.Import
{
	public class AsyncImporter
	{
		public Import ImportAsync(List<string> sourceFiles,
			string targetFolder, ImportMethod method)
		{
			Import import;

			switch (method)
			{
				case ImportMethod.Copy:
					import = new CopyImport(targetFolder, sourceFiles);
					break;
				case ImportMethod.Move:
					import = new MoveImport(targetFolder, sourceFiles);
					break;
				// An unknown method throws before any handler is attached.
				default:
					throw new ArgumentOutOfRangeException("method");
			}
			import.Started += import_Started;
			return import;
		}

		void import_Started(object sender, EventArgs e)
		{
			Import import = (Import) sender;
			var asyncImport = new AsyncImport(import);
			asyncImport.RunAsync();
		}
	}
}
