/*
 * Reads and sets a file's ReadOnly attribute. SetReadOnly adds or masks only that bit and keeps
 * every other attribute.
 */
using System.IO;

namespace Annotate.Core.Util
{
    public static class FileUtil
    {
        public static bool IsReadOnly(string path)
        {
            return (File.GetAttributes(path) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
        }

        public static void SetReadOnly(string path, bool readOnly)
        {
            FileAttributes attributes = File.GetAttributes(path);
            File.SetAttributes(path, readOnly ? attributes | FileAttributes.ReadOnly : attributes & ~FileAttributes.ReadOnly);
        }
    }
}
