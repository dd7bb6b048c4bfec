/*
 * Holds the list of raw file extensions and a check against it. It also makes hidden temporary
 * copies beside a file, which RawImage decodes instead of the original.
 */
using System;
using System.IO;

namespace Annotate.WinForms.ImageLoading.FileFormats
{
	public static class RawConfiguration
	{
		/// <summary>
		/// Matches the end of the name, ignoring case in the invariant culture, so "IMG_01.CR2"
		/// matches ".cr2"; fileName must not be null.
		/// </summary>
		public static bool HasSupportedExtension(string fileName)
		{
			return Array.Exists(SupportedRawFormats, ext =>
			                                         fileName.EndsWith(ext, StringComparison.InvariantCultureIgnoreCase));
		}

		/// <summary>
		/// Each entry includes the leading dot, so "photoraw" does not match ".raw" but "photo.raw"
		/// does.
		/// </summary>
		public static readonly string[] SupportedRawFormats = new string[]
		                                                     	{
		                                                     		".dng",
		                                                     		".cr2",
		                                                     		".crw",
		                                                     		".raf",
		                                                     		".3fr",
		                                                     		".fff",
		                                                     		".dcr",
		                                                     		".kdc",
		                                                     		".raw",
		                                                     		".rwl",
		                                                     		".mrw",
		                                                     		".nef",
		                                                     		".nrw",
		                                                     		".orf",
		                                                     		".rw2",
		                                                     		".pef",
		                                                     		".x3f",
		                                                     		".arw",
		                                                     		".sr2",
		                                                     		".srf",
		                                                     	};
    }

	public class TemporaryFileHelper
	{
		/// <summary>
		/// Chooses a free name, removes any stale file at that name, then copies the source there
		/// and hides it.
		/// </summary>
		public static Core.Util.TemporaryFile GetCopiedTemporaryFile(string filePath)
		{
			var tempFile = new Core.Util.TemporaryFile(GetTemporaryFilePath(filePath));
			InitTemporaryFile(filePath, tempFile);
			return tempFile;
		}

        /// <summary>
        /// For "a.nef" it tries "a.nef.temp", then "a.nef (1).temp" up to "a.nef (100).temp"; after
        /// 100 tries the last name is returned even if it exists.
        /// </summary>
        private static string GetTemporaryFilePath(string path)
        {
            int no = 1;
            string newName = path + ".temp";
            while (File.Exists(newName) && no <= 100)
            {
                newName = String.Format("{0} ({1}).temp", path, no);
                no++;
            }
            return newName;
        }

        private static void InitTemporaryFile(string filePath, Core.Util.TemporaryFile tempFile)
        {
            // A failed delete is tolerated because the copy below is made with overwrite enabled.
            if (File.Exists(tempFile.FullPath))
            {
                try
                {
                    File.Delete(tempFile.FullPath);
                }
                catch (Exception) { } // as this is a temporary file, there really is no need to treat this exception
            }

            File.Copy(filePath, tempFile.FullPath, true);
            // Hidden only after the copy, because the file does not exist before it.
            tempFile.IsHidden = true;
        }

    }
}
