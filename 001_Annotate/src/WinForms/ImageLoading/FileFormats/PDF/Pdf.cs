/*
 * Represents a PDF as a picture whose image is rendered by a shared renderer and whose metadata is
 * handled as XMP. The image is rendered lazily on the first Contents access and then cached.
 * PreLoad checks XMP writability and then forces that render, turning either failure into a
 * PdfLoadException. PdfRendererFactory holds the single renderer instance.
 */
using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;
using Annotate.WinForms.Export.XMP;
using Annotate.WinForms.ImageLoading.FileFormats.PDF.GhostScript;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    public class PdfImage : Picture
    {
        #region Fields

        /// <summary>
        /// One renderer is shared by all PdfImage instances.
        /// </summary>
        private static readonly IPdfRenderer renderer = PdfRendererFactory.Instance;
        
        #endregion

        #region Constructor

        public PdfImage(string location) : base(location)
        {
            IsReadOnly = false;
        }

        #endregion

        #region Implementation

        protected override MetadataAccessor MetadataAccessor
        {
            // A new accessor is created on every access.
            get { return new XmpAccessor(Location); }
        }

        public override System.Drawing.Image Contents
        {
            get
            {
                // Once rendered, the image is kept, and later reads return it without rendering
                // again.
                if (contents == null)
                {
                    try
                    {
                        contents = renderer.RenderJpeg(Location);
                    }
                    catch(GsExeNotFoundException)
                    {
                        // The warning's result is ignored and contents stays null, so the next
                        // access tries to render again.
                        GsController.Instance.ShowGsNotFoundWarning();
                    }
                }
                return contents;
            }
        }

        public override bool SupportsExif
        {
            get { return false; }
        }

        #endregion
        #region Overidden implementation

        public override void PreLoad()
        {
            base.PreLoad();
            // Metadata support is checked before rendering, so an unsupported PDF fails without
            // the cost of a render.
            if(!CanWriteMetadata())
            {
                throw new PdfLoadException(Resources.UnsupportedPdfVersion);
            }
            // Reading Contents here triggers the render. It returns null when the
            // missing-Ghostscript exception was caught in Contents.
            if(Contents == null)
            {
                throw new PdfLoadException(Resources.FailedToRenderPdf);
            }
        }

        private bool CanWriteMetadata()
        {
            XmpAccessor accessor = new XmpAccessor(Location);
            return accessor.CanWriteMetadata();
        }
        #endregion
    }

    public static class PdfRendererFactory
    {
        #region Singleton behaviours

        public static IPdfRenderer Instance
        {
            get { return NestedPdfRenderer.instance; }
        }

        private class NestedPdfRenderer
        {
            internal static readonly IPdfRenderer instance = new GhostScriptSharpRenderer();
        }

        #endregion
    }
}
