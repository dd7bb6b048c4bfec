/*
 * Holds a caption's text and its padded bounding size, measured once at construction and wrapped
 * to a third of the export width. The caption is placed in the upper or lower row of the layout
 * according to Edge and XLocation. It draws a caption box and then the text at that same location.
 */
using System;
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
	/// <summary>
	/// Store bounding rectangle of a text 
	/// </summary>
	public class TextRenderElement : IRenderCaption
	{
		private readonly string text;
		private int maximumWidth;
		private Size size;

		public Edge Edge { get; set; }

		public int XLocation { get; set; }

		public string Text { get { return text; } }

		public TextRenderElement( string text, RenderOptions options )
		{
			this.text = text;
			// For an 900-pixel-wide export, captions wrap at 300 pixels.
			maximumWidth = options.ExportSize.Width / 3;

			// Measuring uses the static 1x1 bitmap Graphics below. Static initializers run before
			// the first constructor call, so g is ready here, and all instances share it.
			var size = DrawingUtil.MeasureMultiLineString(g, text, maximumWidth, FontType.Normal);
			// Padding is added once to each dimension; a 120x40 text with padding 8 gives a 128x48
			// box.
			this.size = new Size((int) size.Width + options.Padding, (int) size.Height + options.Padding);
		}

		public Rectangle GetRectangle( RenderOptions options )
		{
			var location = GetLocation(options);

			return new Rectangle(location, size);
		}

		public void Render( Graphics g, IRenderLayout layout )
		{
			DrawingUtil.RenderCaptionRectangle(g, GetRectangle(layout.Options));
			DrawingUtil.RenderMultiLineString(g, text, GetLocation(layout.Options), maximumWidth, FontType.Normal);
		}

		private Point GetLocation( RenderOptions options )
		{
			switch ( Edge )
			{
				case Edge.Top:
					return options.GetLocationForAnnotationsInUpperRow(XLocation);
				case Edge.Bottom:
					return options.GetLocationForAnnotationsInLowerRow(XLocation);
				// Only Top and Bottom have positions; any other Edge throws, both in GetRectangle
				// and in Render.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static Image bmp = new Bitmap(1, 1);
		private static Graphics g = Graphics.FromImage(bmp);
	}
}
