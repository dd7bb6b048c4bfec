/*
 * Represents a PSD file as a picture whose pixels come from a CPSD loader and whose metadata is
 * handled as XMP. Contents loads lazily and caches the bitmap, turning the loader's negative
 * status codes into exceptions.
 */
using System;
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using System.Drawing;
using Annotate.WinForms.Export.XMP;
using SimplePsd;

namespace Annotate.WinForms
{
    class PsdImage : Picture
    {
        /// <summary>
        /// One loader per image, reused on each load attempt.
        /// </summary>
        private readonly CPSD loader;

        public PsdImage(string location) : base(location)
        {
            loader = new CPSD();
        }

        protected override MetadataAccessor MetadataAccessor
        {
            get { return new XmpAccessor(Location); }
        }

        public override bool SupportsExif
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the cached image if there is one; otherwise it loads Location. Status 0 yields
        /// an image built from the loader's HBITMAP, and -1 through -6 each throw an exception
        /// naming the failing part. Any other status returns null, so the next access tries to load
        /// again.
        /// </summary>
        public override Image Contents {
            get {
                if (contents == null)
                {

                    int status = loader.Load(Location);
                    
                    if (status == 0)
                    {
                        contents = Image.FromHbitmap(loader.GetHBitmap());
                    }
                    else if (status == -1)
                    {
                        throw new Exception("Cannot open the File");
                    }
                    else if (status == -2) {
                        throw new Exception("Invalid (or unknown) File Header");
                    }
                    else if (status == -3) {
                        throw new Exception("Invalid (or unknown) ColourMode Data block");
                    }
                    else if (status == -4) {
                        throw new Exception("Invalid (or unknown) Image Resource block");
                    }
                    else if (status == -5) {
                        throw new Exception("Invalid (or unknown) Layer and Mask Information section");
                    }
                    else if (status == -6) {
                        throw new Exception("Invalid (or unknown) Image Data block");
                    }
                }
                return contents;
            }

        }
    }
}
