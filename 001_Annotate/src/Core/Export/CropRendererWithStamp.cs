/*
 * Draws a stamp bitmap relative to the crop annotation's rectangle, mapped through the layout's
 * transform, with the stamp sized to one sixteenth of the export width and height.
 */
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
	public class CropRendererWithStamp : IRenderCrop
	{
		private readonly Core.Domain.Annotation crop;
		private readonly Bitmap stamp;

		public CropRendererWithStamp( Annotation crop, Bitmap stamp )
		{
			this.crop = crop;
			this.stamp = stamp;
		}

		public void Render( Graphics graphics, Image source, IRenderLayout layout )
		{
			var stampSize = new Size();
			// Integer division truncates: an 800x600 export gives a 50x37 stamp.
			stampSize.Width = layout.Options.ExportSize.Width / 16;
			stampSize.Height = layout.Options.ExportSize.Height / 16;

			var rectangle = crop.GetRectangle(layout.Transform);
			DrawingUtil.DrawStamp(stampSize, graphics, rectangle, stamp);
		}
	}
}
