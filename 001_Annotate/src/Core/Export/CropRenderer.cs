/*
 * Draws the source image scaled into the export area, offset by the left and top margins. It then
 * overlays a crop mask for the crop annotation's rectangle, mapped through the layout's transform.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
	public class CropRenderer : IRenderCrop
	{
		private readonly Core.Domain.Annotation crop;

		public CropRenderer( Core.Domain.Annotation crop )
		{
			this.crop = crop;
		}

		public void Render( Graphics graphics, Image source, IRenderLayout layout )
		{
			var rectangle = crop.GetRectangle(layout.Transform);
			var renderRectangle = new Rectangle(new Point(layout.Options.LeftMargin, layout.Options.TopMargin), layout.Options.ExportSize);
			graphics.DrawImage(source, renderRectangle);
			DrawingUtil.DrawCropMask(graphics, renderRectangle, rectangle);
		}
	}
}
