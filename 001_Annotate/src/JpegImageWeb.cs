/*
 * A Picture that takes its pixels from a wrapped JpegImage but reads and writes its metadata
 * through a web service, keyed by the image's URL. The stream constructor wraps a read-only
 * JpegImage, and the file constructor wraps a read-write one.
 */
using System;
using System.Drawing;
using System.IO;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.WinForms.Export.XMP.Storage;
using Annotate.WinForms.Properties;

namespace Annotate
{
    public class JpegImageWeb : Core.Domain.Picture
    {
        private Uri imageUrl;
        private JpegImage image;

        public static Uri WebServiceUrl
        {
            get { return new Uri(Settings.Default.WebServiceUrl); }
        }

        public JpegImageWeb(Stream stream, Uri imageUrl)
            : base("FROM-STREAM")
        {
            this.imageUrl = imageUrl;

            this.image = JpegImage.ReadOnly(stream);
        }

        public JpegImageWeb(string filePath, Uri imageUrl)
            : base(filePath)
        {
            this.imageUrl = imageUrl;
            this.image = new JpegImage(filePath);
        }
        
        protected override MetadataAccessor MetadataAccessor
        {
            // Every access builds a new WebMetadataAccessor, with its own WebClient, and reads the
            // service address from application settings again.
            get { return new WebMetadataAccessor(WebServiceUrl, imageUrl); }
        }

        /// <summary>
        /// Kept as the picture's contents too, which Save needs before it writes.
        /// </summary>
        public override Image Contents
        {
            get { return contents = image.Contents; }
        }

        public override void Dispose()
        {
            base.Dispose();
            // The wrapped JpegImage owns the bitmap and any temporary copy, so it is disposed
            // after the base.
            image.Dispose();
        }
    }
}
