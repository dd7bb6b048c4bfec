/*
 * Reads the indexed folder list from indexedfolders.xml in the options directory; every Load and
 * AreEmpty call rereads the file.
 */
using System.IO;
using Annotate.WinForms.Content;

namespace Annotate.WinForms.Search.Settings
{
  public static class IndexedFolders
  {
    public static bool AreEmpty
    {
      get { return Load().Count == 0; }
    }

    public static FileList Load()
    {
      return new FileList(Path.Combine(LocalFolders.GetAndCreateOptionsDir(), "indexedfolders.xml"));
    }
  }
}
