/*
 * Builds a RecentList backed by a "recentfiles.list" file in the lists folder from LocalFolders,
 * passing it 24 and a resource string.
 */
using System.IO;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Content
{
    public static class RecentlyOpenFiles
    {
        public static RecentList Load()
        {
            return new RecentList(GetRecentFilesPath(), 24, Resources.RecentlyOpened);
        }

        private static string GetRecentFilesPath()
        {
            return Path.Combine(LocalFolders.GetAndCreateListsDir(), "recentfiles.list");
        }
    }
}
