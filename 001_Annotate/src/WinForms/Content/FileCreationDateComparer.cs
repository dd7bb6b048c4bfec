/*
 * Orders file paths by creation time, newest first, and a null path compares equal to anything.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Annotate.WinForms.Content
{
	public class FileCreationDateComparer : IComparer<string>
	{
		public int Compare(string x, string y)
		{
			return CompareFileCreationDates(x,y);
		}

		public static int CompareFileCreationDates(string f1, string f2)
		{
			if (f1 == null || f2 == null)
				return 0;

			// Comparing f2 against f1 reverses the usual order, so a file created later sorts
			// ahead of an older one.
			return File.GetCreationTime(f2).CompareTo(File.GetCreationTime(f1));
		}
	}
}
