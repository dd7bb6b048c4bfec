/*
 * Presents a JPEG as a Picture whose bitmap loads on the first read of Contents, from a source
 * chosen by the access mode. A read-only image loads from the stream it was given, or else from a
 * fresh temporary copy of the file. Read-write and write images load from a temporary copy made in
 * the constructor. GDI+ keeps a file-backed Bitmap's file locked, so loading from a copy leaves
 * the original file free. Metadata goes through an ExifAccessor created on first use, and Dispose
 * releases the temporary files, the accessor and the stream.
 */
using System;
using System.Drawing;
using System.IO;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;
using Annotate.WinForms.ImageLoading.FileFormats;

namespace Annotate
{
    public class JpegImage : Core.Domain.Picture
    {
        private readonly string filePath;
        private Stream stream;
        private readonly TemporaryFile temporaryFile;
        private TemporaryFile readOnlyFile;
        private FileAccess mode;
        private MetadataAccessor metadataAccessor;

        public JpegImage(string filePath)
            : this(filePath, FileAccess.ReadWrite)
        {
        }
        
        /// <summary>
        /// A stream-based instance has no file path, so filePath stays null and the base gets a
        /// placeholder name.
        /// </summary>
        private JpegImage(Stream stream, FileAccess access)
            : base("FROM-STREAM")
        {
            this.stream = stream;
            this.mode = access;
        }

        internal JpegImage(string filePath, FileAccess access)
            : base(filePath)
        {
            this.filePath = filePath;
            this.mode = access;

            if (access == FileAccess.ReadWrite ||
                access == FileAccess.Write)
            {
                // Writable modes copy the file up front, and Contents later loads its bitmap from
                // this copy.
                temporaryFile = TemporaryFileHelper.GetCopiedTemporaryFile(filePath);
            }
        }

        public static JpegImage ReadOnly(Stream stream)
        {
            return new JpegImage(stream, FileAccess.Read);
        }

        public static JpegImage ReadOnly(string filePath)
        {
            return new JpegImage(filePath, FileAccess.Read);
        }

        public void ClearMetadata()
        {
            MetadataAccessor.ClearMetadata();
        }

        protected override MetadataAccessor MetadataAccessor
        {
            get
            {
                if (metadataAccessor == null)
                {
                    // Passing Contents here means that creating the accessor also loads the
                    // bitmap.
                    metadataAccessor = new ExifAccessor(Contents, filePath);
                }

                return metadataAccessor;
            }
        }

        public override Image Contents
        {
            get
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException("Picture has been disposed.");
                }

                if (contents == null)
                {
                    if (mode == FileAccess.Read)
                    {
                        if (stream != null)
                        {
                            // GDI+ needs the source stream to stay open for the bitmap's lifetime,
                            // so the stream is kept and disposed only in Dispose.
                            contents = new Bitmap(stream);
                        }
                        else
                        {
                            readOnlyFile = new TemporaryFile();
                            File.Copy(filePath, readOnlyFile.FullPath, true);
                            contents = new Bitmap(readOnlyFile.FullPath);
                        }
                    }
                    else
                    {
                        contents = new Bitmap(temporaryFile.FullPath);
                    }
                }

                return contents;
            }
        }

        public override void Dispose()
        {
            // The base is disposed first. Each resource is then released behind a null check,
            // because the lazily created ones may never have been made.
            base.Dispose();

            if (temporaryFile != null)
            {
                temporaryFile.Dispose();
            }
            
            if (readOnlyFile != null)
            {
                readOnlyFile.Dispose();
            }

            if (metadataAccessor != null)
            {
                metadataAccessor.Dispose();
            }

            if (this.stream != null)
            {
                this.stream.Dispose();
            }
        }
    }
}
