/*
 * Mantis upload module that sends the drawn JPEG: it renders from the options into a temporary
 * file and hands that path to the shared Mantis upload flow, with its settings under a Mantis tab.
 */
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Export.Modules.Mantis
{
	public class UploadExportedJpegToMantis : UploadToMantisBase
	{
		public UploadExportedJpegToMantis(Func<RenderOptions, Picture> render)
			: base(
				Resources.MantisIcon, "UploadExportedJpegToMantis",
				Resources.UploadToMantisExportedJpegDescription,
				Resources.UploadToMantisExportedJpegCaption, render)
		{
			UI = new ModuleUIBase("Mantis", typeof (MantisSettings));
		}

		protected override string GetFileToUpload(Picture picture, RenderOptions options)
		{
			return ExportJpegToTempFile(options);
		}
	}
}
