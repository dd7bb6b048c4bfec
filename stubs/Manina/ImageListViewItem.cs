// Stand-in for Manina.Windows.Forms.ImageListViewItem (the ImageListView control library, which
// no package registry serves). Written from this program's callers: only the members they use.
using System.Drawing;
using System.IO;

namespace Manina.Windows.Forms
{
    /// <summary>
    /// One picture file listed by an ImageListView.
    /// </summary>
    public class ImageListViewItem
    {
        private long fileSize = -1;

        public ImageListViewItem(string filename)
        {
            FileName = filename;
        }

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Size in bytes, read from the disk on first use; 0 when the file is missing.
        /// </summary>
        public long FileSize
        {
            get
            {
                if (fileSize < 0)
                {
                    FileInfo info = new FileInfo(FileName);
                    fileSize = info.Exists ? info.Length : 0;
                }
                return fileSize;
            }
        }

        public object Tag { get; set; }

        /// <summary>
        /// The picture drawn for the item: its loaded thumbnail, else the owner's ErrorImage or
        /// DefaultImage.
        /// </summary>
        public Image ThumbnailImage
        {
            get { return Owner == null ? Thumbnail : Owner.ImageOf(this); }
        }

        internal ImageListView Owner;

        // Filled by the thumbnail loader of the owning list.
        internal Image Thumbnail;
        internal bool LoadFailed;
        internal bool LoadRequested;
        internal string EquipmentModel;
        internal string DateTaken;
        internal string UserComment;

        internal string Text
        {
            get { return Path.GetFileName(FileName); }
        }

        internal void DropThumbnail()
        {
            if (Thumbnail != null)
            {
                Thumbnail.Dispose();
                Thumbnail = null;
            }
            LoadRequested = false;
        }
    }
}
