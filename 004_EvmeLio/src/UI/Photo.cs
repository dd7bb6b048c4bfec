using System;
using System.IO;

namespace EvmeLio.UI
{
    /// <summary>
    /// Contains info about a selected Photo
    /// </summary>
    public class Photo
    {
        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <value>The full path.</value>
        public string FullPath { get; private set; }
        /// <summary>
        /// Gets the file name without path.
        /// </summary>
        /// <value>The file name without path.</value>
        public string FileNameWithoutPath
        {
            // Derived from FullPath on each read.
            get { return Path.GetFileName(FullPath); }
        }
        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <value>The size.</value>
        public Int64 Size
        {
            // Reads the file length on every access; throws if the file was moved or deleted after
            // selection, and can change between reads.
            get
            {
                var info = new FileInfo(FullPath);
                return info.Length;
            }
        }

        /// <summary>
        /// Construct a new photo object from the specified file path.
        /// </summary>
        /// <param name="path"></param>
        public Photo(string path)
        {
            FullPath = path;
        }
    }
}
