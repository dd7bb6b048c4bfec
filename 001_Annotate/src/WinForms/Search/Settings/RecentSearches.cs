/*
 * Opens recentsearches.xml in the options directory as a FileList written with Encoding.Unicode
 * (UTF-16).
 */
using System.IO;
using System.Text;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Search.Settings
{
  public static class RecentSearches
  {
    public static FileList Load()
    {
      return new FileList(Path.Combine(LocalFolders.GetAndCreateOptionsDir(), "recentsearches.xml"), Encoding.Unicode);
    }
  }
}
