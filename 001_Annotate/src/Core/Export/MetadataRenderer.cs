/*
 * Treats an annotation's text as a metadata block. It measures the required size once, wrapped to
 * the export width, and later draws the text at the position the layout picks from the full list
 * of elements. It has no caption or note, and its connector is an empty line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Annotate.Core.Domain;
using Annotate.WinForms.Controls;

namespace Annotate.Core.Export
{
	/// <summary>
	/// Renders user comment from metadata
	/// </summary>
	internal class MetadataRenderer : IRenderMetadata
	{
		private readonly Annotation annotation;

		private Size size;

		public Size RequiredMetadataSize { get { return size; } }

		public IRenderCaption Caption
		{
			get { return null; }
		}

		public IRenderElement Note
		{
			// Any caller that reads Note gets an exception.
			get { throw new NotSupportedException(); }
		}

		public Line Connector
		{
			get { return new Line(); }
		}

		public Edge PreferredEdge { get; set; }

		public string ID { get { return annotation.ID; } }

		public AnnotationType Type { get { return annotation.Type; } }

		public MetadataRenderer( Annotation annotation, RenderOptions options )
		{
			this.annotation = annotation;
			var text = annotation.Text;

			if ( string.IsNullOrEmpty(text) )
			{
				// An empty annotation still reserves the height of one placeholder line, so the
				// layout leaves space for it; only the size uses the placeholder, and Render draws
				// the real text.
				text = "At least some text";
			}

			size = DrawingUtil.MeasureMultiLineString(text, options.ExportSize.Width, FontType.Normal);
		}

		public void Render( Graphics graphics, IRenderLayout layout, List<IRender> elements )
		{
			// The position depends on every arranged element, so the layout can place the block
			// relative to the others.
			var point = layout.MetadataPosition(elements);
			DrawingUtil.RenderMultiLineString(graphics, annotation.Text, point, layout.Options.ExportSize.Width, FontType.Normal);
		}

		public object Clone()
		{
			// Returns this same instance instead of a copy.
			return this;
		}
	}
}
