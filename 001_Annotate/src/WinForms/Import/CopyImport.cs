/*
 * Imports by copying each source file into the target directory under its own name; an existing
 * file there makes File.Copy throw, and Import records that file as failed.
 */
using System.Collections.Generic;
using System.IO;

namespace Annotate.WinForms.Import
{
	public class CopyImport : Import
	{
		public CopyImport(string targetDirectory, List<string> sourceFiles) : base(targetDirectory, sourceFiles)
		{
		}

		protected override void ImportSingleItem(string sourceFile, string targetDirectory)
		{
			string fileName = Path.GetFileName(sourceFile);
			File.Copy(sourceFile, Path.Combine(targetDirectory, fileName));
		}
	}
}
