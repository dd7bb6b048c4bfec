/*
 * Stores metadata as XML text in a local file in a fixed folder, named after the last segment of
 * the URI key plus ".xmx".
 */
using System;
using System.IO;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;

namespace Annotate.WinForms.Export.XMP.Storage
{
    public class LocalMetadataAccessor : MetadataAccessor
    {
        private readonly Uri key;

        public LocalMetadataAccessor(Uri key)
        {
            this.key = key;
        }

        private string GetPath(Uri key)
        {
            // Path.GetFileName keeps only the text after the last slash, so only that segment
            // tells keys apart; for example, a key ending in /photos/a.jpg maps to a.jpg.xmx.
            return Path.Combine(@"i:\", 
                                Path.GetFileName(key.ToString()) + ".xmx");
        }

        public override void WriteMetadata(Metadata metadata)
        {
            string xmlString = metadata.ToXmlString();

            string path = GetPath(key);           

            File.WriteAllText(path, xmlString);
        }

        public override void WriteMetadata(Metadata metadata, string path)
        {
            throw new NotImplementedException();
        }

        public override Metadata ReadMetadata()
        {
            string path = GetPath(key);

            // A missing file gives null rather than an exception.
            if (File.Exists(path))
            {
                return Metadata.FromXmlString(File.ReadAllText(path));
            }

            return null;
        }

        public override void Dispose()
        {
        }

        public override void ClearMetadata()
        {
            throw new NotImplementedException();
        }
    }
}
