/*
 * Opens the recent-exports list saved as recentexports.list in the lists folder, offering up to 12
 * existing files.
 */
using System.IO;

namespace Annotate.WinForms.Content
{
	public static class RecentlyExportedFiles
	{
		public static RecentList Load()
		{
			return new RecentList(GetRecentFilesPath(), 12, Properties.Resources.RecentlyExported);
		}

		private static string GetRecentFilesPath()
		{
			return Path.Combine(LocalFolders.GetAndCreateListsDir(), "recentexports.list");
		}
	}
}
