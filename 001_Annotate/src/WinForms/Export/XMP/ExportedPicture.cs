/*
 * Presents an already rendered bitmap and its annotation metadata as a Picture whose metadata
 * accessor writes that metadata as XMP at the picture's location.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;

namespace Annotate.WinForms.Export.XMP
{
    public class ExportedPicture : Picture
    {
        private readonly Metadata metadata;

        public ExportedPicture(Bitmap contents, string location, Metadata metadata)
            : base(location)
        {
            this.contents = contents;
            this.metadata = metadata;
        }

        protected override MetadataAccessor MetadataAccessor
        {
            get
            {
                // A new accessor is created on every read, each bound to the stored metadata and
                // the current Location.
                return new XmpWriteAccessor(this.metadata, this.Location);
            }
        }

        public override Image Contents
        {
            get
            {
                return this.contents;
            }
        }
    }
}
