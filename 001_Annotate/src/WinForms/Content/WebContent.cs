/*
 * Stores dropped or downloaded pictures in a per-host folder under the local web content directory
 * and lists them back. StoreFile copies a source file into the host folder under a name forced to
 * end in ".jpg". When that name is taken, it asks a FileNameConflict delegate what to do, and
 * GetFreeFilePath supplies a numbered name for KeepBoth. Static members count the host folders,
 * rebuild a WebContent for each of them, or delete the whole tree. GetFileNames returns the host's
 * .jpg files ordered by FileCreationDateComparer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Annotate.WinForms.Drop;
using Annotate.WinForms.Drop.Garnolio;

namespace Annotate.WinForms.Content
{
    public class WebContent : PictureListBase
    {
        /// <summary>
        /// Used both as the folder name under the web content directory and as the host argument
        /// given to the conflict delegate.
        /// </summary>
        private readonly string hostName;

        public WebContent(string hostName)
            : base(hostName)
        {
            this.hostName = hostName;
        }

        /// <summary>
        /// Stores file in file system and returns its path
        /// </summary>
        public string StoreFile(string sourceFileName, FileNameConflict fileNameConflict)
        {
            // The delegate may be null; see the existing-file handling in
            // ImportFileToWebContentsFolder.
            return ImportFileToWebContentsFolder(sourceFileName, fileNameConflict);
        }

        /// <summary>
        /// Returns the path to open. On an existing file, Overwrite replaces it,
        /// KeepAndOpenOriginal keeps it and KeepBoth stores the new file under a free name.
        /// Unknown actions throw.
        /// </summary>
        private string ImportFileToWebContentsFolder(string sourceFilePath, FileNameConflict conflict)
        {
            string filename = Path.GetFileName(sourceFilePath);
            // The destination always ends in ".jpg", even when the source has another extension.
            string destinationFilePath = GetPathInWebContentsDirectoryForThisHost(filename);

            if (File.Exists(destinationFilePath))
            {
                // With a null delegate and an existing file, nothing is copied and the existing
                // path is returned, the same outcome as KeepAndOpenOriginal.
                if (conflict != null)
                {
                    OverwriteAction action = conflict.Invoke(destinationFilePath, hostName);
                    switch (action)
                    {
                        case OverwriteAction.KeepBoth:
                            destinationFilePath = GetFreeFilePath(destinationFilePath);
                            File.Copy(sourceFilePath, destinationFilePath);
                            break;
                        case OverwriteAction.Overwrite:
                            File.Copy(sourceFilePath, destinationFilePath, overwrite: true);
                            break;
                        case OverwriteAction.KeepAndOpenOriginal:
                            return destinationFilePath;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            else
            {
                File.Copy(sourceFilePath, destinationFilePath);
            }
            return destinationFilePath;
        }

        /// <summary>
        /// E.g. "pic.jpg" becomes "pic (2).jpg", or "pic (3).jpg" when that is taken too.
        /// </summary>
        private static string GetFreeFilePath(string path)
        {
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            // The loop has no upper bound; it stops at the first numbered name not present on
            // disk.
            for (int i = 2; ; i++)
            {
                string freePath = Path.Combine(folder, string.Format("{0} ({1}){2}", name, i, extension));
                if (!File.Exists(freePath))
                    return freePath;
            }
        }

        private string GetPathInWebContentsDirectoryForThisHost(string fileName)
        {
            string hostFolder = GetOrCreateHostContentFolder();

            // Trailing separators are stripped before the suffix check, so "pic/" becomes "pic"
            // and then "pic.jpg".
            fileName = fileName.TrimEnd(new[] { '/', '\\' });

            // The check ignores case, so "a.JPG" is kept as is, while "a.png" becomes "a.png.jpg".
            if (!fileName.EndsWith(".jpg", StringComparison.InvariantCultureIgnoreCase))
                fileName += ".jpg";

            return Path.Combine(hostFolder, fileName);
        }

        private string GetOrCreateHostContentFolder()
        {
            // Creates the host folder on demand, so every caller that builds a path also ensures
            // the folder exists.
            string path = Path.Combine(LocalFolders.GetAndCreateLocalWebContentDir(), hostName);

            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);

            return path;
        }

        public static int HostCount
        {
            get
            {
                // Each subfolder is one host, so this is the number of hosts with stored content.
                var directories = Directory.GetDirectories(LocalFolders.GetAndCreateLocalWebContentDir());
                return directories.Length;
            }
        }

        public static List<WebContent> GetAllHosts()
        {
            List<WebContent> allHosts = new List<WebContent>();

            var directories = Directory.GetDirectories(LocalFolders.GetAndCreateLocalWebContentDir());
            foreach (string directory in directories)
            {
                Uri uri = new Uri(directory);
                // The last segment of the folder's file URI is the folder name, which is the host
                // name used when the folder was created.
                string hostName = uri.Segments[uri.Segments.Length - 1];
                allHosts.Add(new WebContent(hostName));
            }

            return allHosts;
        }

        public override List<string> GetFileNames()
        {
            // Calling this creates the host folder if it is absent, so an unknown host yields an
            // empty list rather than an exception.
            string[] files = Directory.GetFiles(GetOrCreateHostContentFolder(), "*.jpg");
            Array.Sort(files, FileCreationDateComparer.CompareFileCreationDates);
            return new List<string>(files);
        }

        public static void DeleteAll()
        {
            // Every exception is swallowed, so a failed or partial deletion goes unreported to the
            // caller.
            try
            {
                Directory.Delete(LocalFolders.GetAndCreateLocalWebContentDir(), true);
            }
            catch (Exception)
            {
            }
        }
    }
}
