using Annotate.Core;
using Annotate.WinForms.Export.XMP;
using Annotate.Core.Export.MetadataExport;
using System.IO;

namespace Annotate
{
    /// <summary>
    /// A JPEG image which backs up it's annotation metadata using XMP.
    /// </summary>
    public class JpegImageXmp : JpegImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JpegImageXmp"/> class.
        /// </summary>
        /// <param name="filePath">Image location</param>
        public JpegImageXmp(string filePath) : base(filePath)
        {
        }

        internal JpegImageXmp(string filePath, FileAccess access) : base(filePath, access)
        {
        }

        /// <summary>
        /// Each read builds a fresh accessor bound to the current Location.
        /// </summary>
        protected override MetadataAccessor MetadataAccessor
        {
            get { return new XmpAccessor(Location); }
        }
    }
}
