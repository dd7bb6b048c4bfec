/*
 * Formats a byte count by dividing by 1024 until it drops below 1024 or the largest unit is
 * reached. For example, 1536 gives "1.5 kB".
 */
using System;

namespace Annotate.WinForms.Uploader
{
    public class FileSizeFormatter
    {
        public static string GetFileSizeAsString(long size)
        {
            double d = (double)size;
            string[] formats = new string[] { "{0} bytes", "{0} kB", "{0} MB", "{0} GB", "{0} TB", "{0} PB", "{0} EB", "{0} ZB", "{0} YB" };
            int i = 0;
            while (i < formats.Length - 1 && d >= 1024)
            {
                // Equals d/1024.
                d = (100 * d / (double)1024) / 100;
                i++;
            }
            // Shows up to two decimals with culture group separators; negative sizes stay in
            // bytes.
            return String.Format(formats[i], d.ToString("###,###,##0.##"));
        }
    }
}
