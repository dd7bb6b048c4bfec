/*
 * Keeps a most-recent-first list of file paths, stored as XML at the given path and rewritten
 * after every Add and Clear. Adding a path that is already listed moves it to the front, and the
 * list is cut to MaxCount entries. GetFileNames returns at most fileCount entries and skips paths
 * whose files no longer exist.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Annotate.WinForms.Content
{
	public class RecentList : PictureListBase 
	{
		public static int MaxCount = 24;

		public int Count
		{
			get { return recentFiles.Count; }
		}

		private readonly string path;
		private readonly int fileCount;
		private readonly List<string> recentFiles = new List<string>();

		public RecentList(string path, int fileCount, string description) : base(description)
		{
			this.path = path;
			this.fileCount = fileCount;

			// When Load returns null the list starts empty.
			recentFiles = new Core.Util.GenericXmlSerializer<List<string>>().Load(path) ?? new List<string>();
		}

		public void Add(string fileName)
		{
			if (recentFiles.Contains(fileName))
				recentFiles.Remove(fileName);
			
			recentFiles.Insert(0, fileName);

			// With MaxCount 24 and 25 entries after an insert, the entry at index 24, the oldest,
			// is dropped.
			if (recentFiles.Count > MaxCount)
				recentFiles.RemoveRange(MaxCount, recentFiles.Count - MaxCount);

			Save();
		}

		private void Save()
		{
			new Core.Util.GenericXmlSerializer<List<string>>().Save(recentFiles, path);
		}

		public void Clear()
		{
			recentFiles.Clear();
			Save();
		}

		public override List<string> GetFileNames()
		{
			List<string> actuallyExistingFiles = recentFiles.FindAll(File.Exists);
			List<string> result = new List<string>();

			for (int i = 0; i < Math.Min(fileCount, actuallyExistingFiles.Count); i++)
			{
				result.Add(actuallyExistingFiles[i]);
			}

			return result;
		}
	}
}
