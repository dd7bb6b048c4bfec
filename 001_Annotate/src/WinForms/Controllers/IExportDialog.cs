/*
 * Export dialog contract: Init takes render options, a picture and a layer id, and Render returns
 * a Bitmap.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.Core.Export;

namespace Annotate.WinForms.Controllers
{
	public interface IExportDialog
	{
		Bitmap Render();
		Metadata GetMetadata();
		void Init(RenderOptions options, Picture picture, string layerId);
		bool ClosePicture(Picture picture);
	}
}
