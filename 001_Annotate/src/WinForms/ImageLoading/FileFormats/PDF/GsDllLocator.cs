using System;
using System.IO;
using Annotate.Core.Util;
using Annotate.Search;
using Annotate.WinForms.Content;
using GhostscriptSharp;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    /// <summary>
    /// Finds the ghostscript dll and copies it to the application base folder
    /// This is a workaround for the fact that gsapi uses dllimports to find
    /// its native dll. The workaround for this is to copy the dll into the application
    /// base folder where dllimports will find it.
    /// </summary>
    public class GsDllLocator
    {
        /// <summary>
        /// Only this file name is searched for and copied. The name match ignores case.
        /// </summary>
        private const string gs32dllDll = "gsdll32.dll";
        /// <summary>
        /// Depth 0 is the base folder itself, so a value of 3 searches it plus three levels of
        /// subfolders, down to a path such as Program Files\a\b\c.
        /// </summary>
        private static int defaultMaxDepth = 3;

        public static bool EnsureDll()
        {
            // Elsewhere than on Windows the dllmap in Annotate.dll.config names the system's
            // libgs, which loads from the system's library folders without a copy.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                return GhostscriptWrapper.IsLibraryAvailable();
            return EnsureDll(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), defaultMaxDepth);
        }

        /// <summary>
        /// A copy already in the application folder is kept as it is and counts as success. False
        /// is returned only when there is no copy and the search finds nothing.
        /// </summary>
        public static bool EnsureDll(string baseFolderPath, int maxDepth)
        {
            string appBaseFolder = LocalFolders.GetApplicationBaseFolderPath();
            string gsdllTargetPath = Path.Combine(appBaseFolder, gs32dllDll);
            bool targetDllAlreadyExists = File.Exists(gsdllTargetPath);
            if (!targetDllAlreadyExists)
            {
                string gsdllSourcePath = FindGsDll(baseFolderPath, maxDepth);
                if (gsdllSourcePath != null)
                {
                    File.Copy(gsdllSourcePath, gsdllTargetPath);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// May throw security exceptions due to lack of privileges to
        /// do a recursive file search
        /// </summary>
        public static string FindGsDll(string baseDirectory, int maxDepth)
        {
            return Find(baseDirectory, gs32dllDll, 0, maxDepth);
        }

        /// <summary>
        /// Searches depth-first. A folder's own files are checked before any subfolder, each
        /// subfolder is searched fully before the next, and the first hit ends the whole search.
        /// </summary>
        private static string Find(string folder, string fileName, int depth, int maxDepth)
        {
            if(depth > maxDepth)
            {
                return null;
            }
            string[] files = SafeDirectory.GetFiles(folder, "*.dll");
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                if (String.Equals(fi.Name, fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return fi.FullName;
                }
            }

            string[] dirs = SafeDirectory.GetDirectories(folder);
            foreach (string dir in dirs)
            {
                string match = Find(dir, fileName, depth + 1, maxDepth);
                if (match != null)
                {
                    return match;
                }
            }

            return null;
        }
    }
}
