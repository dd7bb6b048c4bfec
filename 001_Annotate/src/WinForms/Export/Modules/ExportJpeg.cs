/*
 * Exports by rendering the picture through a supplied delegate with the given options, then saving
 * the result as a JPEG at the output path, capped at the options' size limit. After that it writes
 * the picture's metadata into that file and adds the path to the recently exported list.
 */
using System.Drawing;
using System.Windows.Forms;

using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Util;
using Annotate.WinForms.Content;
using Annotate.WinForms.Export.XMP;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Export.Modules
{
	public class ExportJpeg : ExportModuleBase
	{
		private Func<RenderOptions, Picture> render;

		public ExportJpeg(Func<RenderOptions, Picture> render)
			: base(
			Resources.export_jpeg_100x100,
			"ExportJPEG",
			Resources.ExportJpegDescription,
			Resources.ExportJpegCaption)
		{
			this.render = render;
		}

		public override void Export(Picture picture, RenderOptions options)
		{
			Picture contents = render(options);
			// A null render result skips the whole save, so no file is written and no recent entry
			// is added.
			if (contents != null)
			{
				string path = options.OutputPath;
				JpegRenderer.SaveToJpegWithMaxSize((Bitmap)contents.Contents, path, options.FileSizeLimit);
				// Runs after the save so the metadata goes into the JPEG just written at the same
				// path.
				contents.WriteMetadata(path);
				RecentlyExportedFiles.Load().Add(path);
			}
		}
	}
}
