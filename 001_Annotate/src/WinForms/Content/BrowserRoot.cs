/*
 * Builds the top level of the picture browser. Its own file list comes from AllImages, and its
 * subfolders are a fixed sequence of sources; the web entry appears only when WebContent.HostCount
 * is above zero. The private constructor leaves Create as the only way in, which passes the
 * SearchController on to AnnotatedImages.
 */
using System.Collections.Generic;
using Annotate.Core.Util;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Content.Local;
using System.IO;
using Annotate.Search.UI;

namespace Annotate.WinForms.Content {
    public class BrowserRoot : IPictureList {
        private readonly SearchController controller;
        IPictureList files = AllImages.Create();

        private BrowserRoot(SearchController controller) {
            this.controller = controller;
        }

        #region IPictureList Members

        public string Description {
            get {
                return Resources.AllImages;
            }
        }

        /// <summary>
        /// Each enumeration loads or creates every entry again, so callers get current lists
        /// instead of a cached set. The last entry wraps the folder returned by
        /// LocalFolders.GetAndCreateTetheredDir.
        /// </summary>
        public IEnumerable<IPictureList> SubFolders {
            get {
                yield return RecentlyOpenFiles.Load();
                if (WebContent.HostCount > 0) {
                    yield return AllWebContent.Create();
                }
                yield return RecentlyExportedFiles.Load();
                yield return AnnotatedImages.Create(controller);
                yield return MyComputer.Load();
                yield return new FolderContent(new DirectoryInfo(LocalFolders.GetAndCreateTetheredDir()), Resources.BrowserRoot_SubFolder_From_Camera);
            }
        }

        public bool HasSubFolders {
            get {
                return true;
            }
        }

        public string FullPath {
            get {
                return null;
            }
        }

        #endregion

        public List<string> GetFileNames() {
            return files.GetFileNames();
        }

        public static IPictureList Create(SearchController controller) {
            return new BrowserRoot(controller);
        }
    }
}
