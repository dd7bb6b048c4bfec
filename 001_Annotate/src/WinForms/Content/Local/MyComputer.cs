/*
 * Root node of the local picture browser: it holds no files itself and lists one folder node per
 * ready drive. SubFolders queries the drives again each time it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Annotate.WinForms.Content.Local {
  public class MyComputer: PictureListBase {
    public MyComputer(): base(global::Annotate.WinForms.Properties.Resources.MyComputer) {
    }

    /// <summary>
    /// Reported as true without checking the drives, so the node claims sub-folders even when no
    /// drive is ready.
    /// </summary>
    public override bool HasSubFolders {
      get { return true; }
    }

    public override List<string> GetFileNames() {
      return new List<string>();
    }

    public override IEnumerable<IPictureList> SubFolders {
      get {
        foreach (var dirInfo in DriveInfo.GetDrives()) {
          if (IsAllowedDrive(dirInfo) && dirInfo.IsReady) {
            yield return new FolderContent(dirInfo.RootDirectory);
          }
        }
      }
    }

    private bool IsAllowedDrive(DriveInfo dirInfo) {
      // Drives whose root path starts with "a:", in any case, are skipped. Every other drive
      // letter is allowed.
      return !dirInfo.RootDirectory.FullName.StartsWith("a:", StringComparison.CurrentCultureIgnoreCase);
    }


    public static IPictureList Load() {
      return new MyComputer();
    }
  }
}
