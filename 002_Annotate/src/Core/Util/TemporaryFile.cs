/*
 * Deletes files on disk when their wrappers are disposed, and keeps a static list of wrappers for
 * a later bulk delete. The Create overloads and RegisterForPurge add each new wrapper to that
 * list, and Purge disposes every listed wrapper. A Dispose whose delete throws adds its wrapper
 * back to the list, so the next Purge tries again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Annotate.Core.Util
{
    public class TemporaryFile : IDisposable
	{
        /// <summary>
        /// Shared by all instances and filled by the Create overloads, RegisterForPurge and failed
        /// deletes.
        /// </summary>
        private static List<TemporaryFile> files = new List<TemporaryFile>();
        private string fullPath;
        public string FullPath
        {
            get { return fullPath; }
        }

        public bool IsHidden
        {
            get
            {
                var fileAttributes = File.GetAttributes(fullPath);
                return ContainHidden(fileAttributes);
            }

            set
            {
                var fileAttributes = File.GetAttributes(fullPath);
                // Returns early when the Hidden flag already matches, so no attribute write
                // happens.
                if(ContainHidden(fileAttributes) == value)
                { return; }

                if (value)
                    fileAttributes |= FileAttributes.Hidden;
                else
                    fileAttributes &= ~FileAttributes.Hidden;
                File.SetAttributes(fullPath, fileAttributes);
            }
        }

        private bool ContainHidden(FileAttributes fileAttributes)
        {
            // A nonzero masked value means the Hidden bit is set, whatever other attributes are
            // present.
            return (fileAttributes & FileAttributes.Hidden) > 0;
        }
	       
		public TemporaryFile(byte[] fileContents)
		{
			// GetTempFileName creates an empty file with a unique name, which the contents then
			// overwrite.
			string tempFileName	= System.IO.Path.GetTempFileName();
			File.WriteAllBytes(tempFileName, fileContents);
			
			fullPath = tempFileName;
		}        
	    
		/// <summary>
		/// The path comes from GetTempFileName, which has already created the file, so nothing
		/// needs creating here.
		/// </summary>
		public TemporaryFile() : this(System.IO.Path.GetTempFileName())
		{}

	    public TemporaryFile(string path, bool createFileIfDoesNotExist)
	    {
	        fullPath = path;

            if (createFileIfDoesNotExist)
            {
                if (!File.Exists(path))
                {
                    // File.Create returns an open stream; closing it releases the handle so the
                    // file can later be deleted.
                    File.Create(path).Close();
                }
            }
	    }

	    public TemporaryFile(string path) : this(path, false)
		{}

		#region IDisposable Members
        public void Dispose()
        {
            if (fullPath != null)
            {
                if (File.Exists(fullPath))
                {
                    try
                    {
                        FileUtil.SetReadOnly(fullPath, false);
                        File.Delete(fullPath);
                    }
                    catch (Exception)
                    {
                        //Couldn't delete it now. Maybe we'll get to it later!
                        files.Add(this); 
                    }
                    
                }
            }
        }
		#endregion
		
		public static TemporaryFile Create(byte[] contents)
		{
			var temp = new TemporaryFile(contents);
			files.Add(temp);
			return temp;
		}
		
		public static TemporaryFile Create()
		{
			var temp = new TemporaryFile();
			files.Add(temp);
			return temp;
		}

        public static TemporaryFile Create(string fileName)
        {
            var tempPath = Path.GetTempPath();
            var tempDir  = new DirectoryInfo(tempPath);
            // A fresh GUID-named subdirectory lets the same file name be used by several temporary
            // files without a clash; the file itself is not created here.
            var subDir = tempDir.CreateSubdirectory(Guid.NewGuid().ToString());

            var fullPath = Path.Combine(subDir.FullName, fileName);
            var temp = new TemporaryFile(fullPath);
            files.Add(temp);

            return temp;
        }
		
		public static void Purge()
		{
			// Iterates a copy because a failed Dispose adds to the list, and changing a List
			// during foreach throws.
			foreach(TemporaryFile file in Copy(files))
			{
				file.Dispose();
			}
		}
		
		private static IEnumerable Copy(List<TemporaryFile> list)
		{
			return new List<TemporaryFile>(list);
		}

		public override string ToString()
		{
			return fullPath;
		}

        public static void RegisterForPurge(string file)
        {
            files.Add(new TemporaryFile(file));
        }
     }
}
