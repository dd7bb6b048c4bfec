/*
 * Presents a directory on disk as a browsable picture list. Its files come from PictureFactory's
 * supported-file filter, and its children are further FolderContent objects for its
 * subdirectories. The subdirectory list is read fresh on each enumeration, while the answer to
 * HasSubFolders is cached after the first successful check.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Annotate.WinForms.Content.Local {
    public class FolderContent : PictureListBase {
        DirectoryInfo folder;
        bool? hasSubFolders = null;

        public FolderContent(DirectoryInfo folderName, string description)
            : base(description) {
            folder = folderName;
        }

        public FolderContent(DirectoryInfo folderName) :
            this(folderName, folderName.Name) {
        }
        public override string FullPath {
            get {
                return folder.FullName;
            }
        }

        /// <summary>
        /// Skips directories whose name starts with '$' and sorts the rest by full path with
        /// culture-sensitive string comparison. Errors from GetDirectories, such as access denied,
        /// reach the caller.
        /// </summary>
        public override IEnumerable<IPictureList> SubFolders {
            get {
                DirectoryInfo[] subdirs = null;

                subdirs = folder.GetDirectories();
                List<IPictureList> subFolders = new List<IPictureList>();
                foreach (DirectoryInfo subdir in subdirs) {
                    if (subdir.Name.StartsWith("$")) {
                        continue;
                    }
                    subFolders.Add(new FolderContent(subdir));
                }
                subFolders.Sort(delegate(IPictureList pl1, IPictureList pl2) { return pl1.FullPath.CompareTo(pl2.FullPath); });
                return subFolders;
            }
        }

        /// <summary>
        /// If listing fails, returns true without caching anything, so the next call tries again.
        /// </summary>
        public override bool HasSubFolders {
            get {
                if (!hasSubFolders.HasValue) {
                    try {
                        hasSubFolders = (folder.GetDirectories().Length > 0);
                    } catch (Exception) {
                        return true;
                    }
                }
                return hasSubFolders.Value;
            }
        }

        public override List<string> GetFileNames() {
            return PictureFactory.Default.GetSupportedFiles(folder.FullName);
        }
    }
}
