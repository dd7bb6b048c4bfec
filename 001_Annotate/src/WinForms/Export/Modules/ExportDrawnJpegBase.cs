/*
 * Renders a picture through a supplied delegate and saves it as a size-limited JPEG, either at a
 * given path or in a temporary file named after the loaded file, for export modules that store or
 * upload drawn images.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;

namespace Annotate.WinForms.Export.Modules
{
    public abstract class ExportDrawnJpegBase : ExportModuleBase
    {
        private Func<RenderOptions, Picture> render;

        protected ExportDrawnJpegBase(Bitmap exportImage, string id, string description, string verb, Func<RenderOptions, Picture> render)
            : base(exportImage, id, description, verb)
        {
            this.render = render;
        }

        protected void ExportJpeg(RenderOptions options, string path)
        {
            var picture = render(options);
            if (picture != null)
            {
                // Contents must be a Bitmap or the cast throws; metadata is written afterwards,
                // against the file just saved.
                JpegRenderer.SaveToJpegWithMaxSize((Bitmap)picture.Contents, path, options.FileSizeLimit);
                picture.WriteMetadata(path);
            }
        }

        protected string ExportJpegToTempFile(RenderOptions options)
        {
            var temporaryFile = TemporaryFile.Create(options.LoadedFileName);
            ExportJpeg(options, temporaryFile.FullPath);
            return temporaryFile.FullPath;
        }
    }
}
