/*
 * Holds a fixed list of file paths and a cursor that Next and Previous move without bounds; the
 * cursor wraps around when it is read.
 */
using System;
using Annotate.Core.Domain;

namespace Annotate.WinForms.Controllers.ViewMode
{
	public class Navigator
	{
		public string[] AllFiles { get; private set; }
		
		private int currentIndex;

		public string CurrentFile
		{
			get
			{
				if(AllFiles.Length == 0)
					return null;

				// Maps any index into range, including negative ones. With 3 files, -1 gives ((-1
				// % 3) + 3) % 3 = 2, and 4 gives 1.
				return AllFiles[((currentIndex % AllFiles.Length) + AllFiles.Length) % AllFiles.Length];
			}
			set
			{
				// A value that is not in the list leaves the cursor where it was.
				for(int i = 0; i < AllFiles.Length; i++)
				{
					var s = AllFiles[i];
					if (s == value)
					{
						currentIndex = i;
						return ;
					}
				}
			}
		}

		public Picture CurrentPicture { get; set; }

		public Navigator(string[] files)
		{
			if (files == null)
				throw new ArgumentNullException("files");

			AllFiles = files;
		}

		public string Next()
		{
			currentIndex++;
			return CurrentFile;
		}

		public string Previous()
		{
			currentIndex--;
			return CurrentFile;
		}
	}
}
