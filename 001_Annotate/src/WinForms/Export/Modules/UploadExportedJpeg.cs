using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Properties;
using Annotate.WinForms.Uploader;

namespace Annotate.WinForms.Export.Modules
{
	/// <summary>
	/// Renders the picture to a size-limited JPEG and opens the gallery uploader with it.
	/// </summary>
	public class UploadExportedJpeg : ExportDrawnJpegBase
	{
		public UploadExportedJpeg(Func<RenderOptions, Picture> render) : base(
			Resources.GarnolioFavicon,
			"UploadJpeg",
			Resources.UploadExportedJpegDescription,
			Resources.UploadExportedJpegCaption,
			render) { }

		public override void Export(Picture picture, RenderOptions options)
		{
			using (var dlg = new UploadForm())
			{
				dlg.LoadFiles(new[] { ExportJpegToTempFile(options) });
				dlg.ShowDialog();
			}
		}
	}
}
