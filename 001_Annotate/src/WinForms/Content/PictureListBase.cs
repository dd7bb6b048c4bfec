/*
 * Supplies default IPictureList behaviour for a list with a fixed description: no subfolders, and
 * a FullPath equal to the description unless a subclass overrides it. A subclass has to provide
 * only GetFileNames.
 */
using System.Collections.Generic;

namespace Annotate.WinForms.Content {
    public abstract class PictureListBase : IPictureList {

        string description;

        protected PictureListBase(string description) {
            this.description = description;
        }


        public abstract List<string> GetFileNames();

        #region IPictureList Members

        public virtual string Description {
            get {
                return description;
            }
        }

        public virtual IEnumerable<IPictureList> SubFolders {
            get {
                yield break;
            }
        }

        public virtual bool HasSubFolders {
            get {
                return false;
            }
        }

        public virtual string FullPath {
            get {
                return description;
            }
        }

        #endregion
    }
}
