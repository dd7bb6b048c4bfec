/*
 * Offers an export that emails the picture as a JPEG: an email dialog and controller are built,
 * and the controller is handed a delegate that writes the JPEG to a temporary file.
 */
using Annotate.Core.Domain;
using Annotate.Core.Export;
using Annotate.Core.Util;
using Annotate.WinForms.Controllers;
using Annotate.WinForms.Dialogs;
using Annotate.WinForms.Email;
using Annotate.WinForms.Properties;

namespace Annotate.WinForms.Export.Modules
{
	public class EmailExportedJpeg : ExportDrawnJpegBase
	{
		public EmailExportedJpeg(Func<RenderOptions, Picture> render) : base(
			Resources.Mail_Jpeg_48x48,
			"MailJpeg",
			Resources.EmailExportedJpegDescription,
			Resources.EmailExportedJpegCaption,
			render) { }

		public override void Export(Picture picture, RenderOptions options)
		{
			using (var dlg = new EmailDialog())
			{
				// The delegate only runs when the controller calls it, so the JPEG is rendered
				// then and not here; the dialog is disposed once ShowDialog returns.
				var controller = new EmailController(() => ExportJpegToTempFile(options), dlg, MailServiceFactory.Mail);
				controller.ShowDialog(Resources.MailTitleExported, Resources.MailBodyExported);	
			}
		}
	}
}
