/*
 * Holds the export record of a picture: the original file name, the export time, the program
 * version and the author. The parameterless constructor leaves all four unset.
 */
using System;

namespace Annotate.Core.Domain
{
    /// <summary>
    /// Where and by whom an exported picture was made.
    /// </summary>
    public class ExportInfo
    {
        public string OriginalFileName { get; set; }
        /// <summary>
        /// Nullable, so a record built without arguments has no export time; the full constructor
        /// always sets one.
        /// </summary>
        public DateTime? ExportedOn { get; set; }
        public string AnnotateVersion { get; set; }
        public Credentials Author { get; set; }

        public ExportInfo()
        {
        }

        public ExportInfo(string originalFileName, DateTime exportedOn, string annotateVersion, Credentials author)
        {
            OriginalFileName = originalFileName;
            ExportedOn = exportedOn;
            AnnotateVersion = annotateVersion;
            Author = author;
        }
    }
}
