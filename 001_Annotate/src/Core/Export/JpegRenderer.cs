/*
 * Exports one layer of a picture as a JPEG. Render builds a layout through the injected
 * LayoutCreator and draws onto a canvas the size of the export area plus margins: first the
 * background, then the cropped image, annotations, optional EXIF and credential text, and the
 * stamp. Export saves the bitmap, shrinking quality while a size limit is exceeded, then reopens
 * the file to write export metadata. The renderLayout field carries the layout between the private
 * drawing helpers for the length of one Render call, and Export clears it when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using Annotate.Core.Domain;
using Annotate.Core.Util;
using Annotate.WinForms;
using Annotate.WinForms.Controls;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Exif;

namespace Annotate.Core.Export
{
	public class JpegRenderer : Exporter, IRenderer
	{
		private readonly RenderOptions options;
		/// <summary>
		/// Assigned only by Render and set to null by Export's finally block; every private Render*
		/// helper and DrawWithBorder read it, so they depend on Render having run first.
		/// </summary>
		private IRenderLayout renderLayout;

		private Color backgroundColor = Color.DimGray;
		private readonly ExifReader exifReader = new ExifReader();
		public delegate IRenderLayout LayoutCreator(Image contents, Credentials author, RenderOptions options);

		private LayoutCreator createLayout;
		/// <summary>
		/// The lambda passed here returns Source.Local for any arguments.
		/// </summary>
		private readonly PictureFactory pictureFactory = new PictureFactory((t, uri) => WinForms.Dialogs.Source.Local);
		
		public JpegRenderer(RenderOptions renderOptions, LayoutCreator createLayout)
		{
			options = renderOptions;
			this.createLayout = createLayout;
		}

		public override void Export( Picture picture, string path, string layerID )
		{
			try
			{
				using ( var res = Render(picture, layerID) )
				{
					// Render returns null when the layer id is not found in the picture's
					// metadata.
					SaveToJpegWithMaxSize(res, path, options.FileSizeLimit);
				}
				var originalFileName = picture.Location;
				// Metadata is written after the JPEG is on disk, because
				// WriteMetadataToExportedFile reopens the saved file by its path.
				WriteMetadataToExportedFile(path, originalFileName);
			}
			finally
			{
				// Clears the layout even when rendering or saving throws, so nothing from this
				// export carries over to the next one.
				renderLayout = null;
			}
		}

		/// <summary>
		/// With a positive limit in kB, encodes to a temporary file at quality 100, 95, 90 and so
		/// on down to 15, and copies the first result whose size is under the limit. For example,
		/// with a 500 kB limit, 900 kB at quality 100 and 480 kB at quality 95, the quality 95 file
		/// is used. If no step fits, the file is written directly at quality 10. A limit of zero or
		/// less skips the loop and saves at quality 98.
		/// </summary>
		public static void SaveToJpegWithMaxSize(Image res, string path, int limit)
		{
			if (limit > 0)
			{
				bool saved = false;
				int quality = 100;
				do
				{
					var tempFile = new TemporaryFile();
					SaveJpeg(res, tempFile.FullPath, quality);
					// Integer division rounds down, so a 499.9 kB file counts as 499 and passes a
					// 500 kB limit.
					var fileLength = (int)(new FileInfo(tempFile.FullPath).Length / 1024); // in kB
					if (fileLength < limit || quality < 12)
					{
						File.Copy(tempFile.FullPath, path, true);
						saved = true;
						break;
					}
					quality -= 5;
				} while (quality > 10);
				if (!saved)
				{
					SaveJpeg(res, path, 10);
				}
			}
			else
			{
				const int quality = 98;
				SaveJpeg(res, path, quality);
			}
		}

		public static void SaveJpeg(Image res, string path, int quality)
		{
			using (var fs = File.Create(path))
			{
				SaveJpeg(res, fs, quality);
			}
		}

		public static void SaveJpeg(Image res, Stream target, int quality)
		{
			using (var encoderParameters = new EncoderParameters())
			{
				// If no encoder reports the "JPEG" description, the image is saved with the
				// default JPEG settings and the requested quality is ignored.
				var encoder = JpegRenderer.GetJpegEncoder();
				if ( encoder == null )
				{
					res.Save(target, ImageFormat.Jpeg);
				}
				else
				{
					encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);
					res.Save(target, encoder, encoderParameters);
				}
			}
		}

		private void WriteMetadataToExportedFile( string path, string originalFileName )
		{
			using ( var exportedPicture = pictureFactory.CreatePictureRepresentation(path) )
			{
				var exportTime = DateTime.Now;
				Credentials exporterCredentials = null;
				if ( options.IncludeUserCredentials )
				{
					exporterCredentials = UserIdentity.Current.Credentials;
				}
				// The exporter's credentials are recorded only when the options ask for them;
				// otherwise ExportInfo gets null.
				exportedPicture.Metadata.ExportInfo = new ExportInfo(originalFileName, exportTime, AssemblyUtil.GetAssemblyVersion(), exporterCredentials);
				exportedPicture.Save();
			}
		}

		private static ImageCodecInfo GetJpegEncoder()
		{
			ImageCodecInfo result = null;

			var encoders = ImageCodecInfo.GetImageEncoders();
			// Scans every installed encoder and keeps the last one whose description matches, or
			// returns null if none does.
			foreach (var encoder in encoders)
			{
				if (encoder.FormatDescription == "JPEG")
				{
					result = encoder;
				}
			}
			return result;
		}

		public Bitmap Render( Picture picture, string layerId )
		{
			// A null picture throws, but an unknown layer id returns null instead of throwing.
			if (picture == null)
			{
				throw new ArgumentException("No picture to export");
			}
			var layer = picture.Metadata.GetLayerById(layerId);
			if (layer == null)
			{
				return null;
			}
			var author = layer.Author;
			// The layout has to be created before ArrangeAnnotations and before any Render*
			// helper, because they all read renderLayout.
			renderLayout = CreateLayout( picture.Contents, author, options );
			var elements = renderLayout.ArrangeAnnotations(layer.Annotations);

			int width = options.ExportSize.Width + options.HorizontalMargin;
			int height = options.ExportSize.Height + options.VerticalMargin;
			// The canvas covers the export area plus both margins; for an 800x600 export with
			// margins of 40 and 30 it is 840x630.
			var result = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.InterpolationMode = InterpolationMode.HighQualityBilinear;
				g.Clear(backgroundColor);
				// Drawing order sets the stacking: the crop image goes first and the stamp last,
				// so later layers paint over earlier ones.
				RenderCrop(picture.Contents, g, layer.GetCrop());
				RenderAnnotations(elements, g);

				if (options.RenderExif)
				{
					RenderExifInfo(picture, g);
				}
				if ( options.IncludeUserCredentials )
				{
					RenderUserCredentials(author, g);
				}

				RenderStamp(picture, layer, g);
			}

			return result;
		}

		/// <summary>
		/// Draws only the cropped image on a margin-sized canvas, using whatever renderLayout
		/// currently holds.
		/// </summary>
		public Image DrawWithBorder( Image source, Annotation crop )
		{
			int width = options.ExportSize.Width + options.HorizontalMargin;
			int height = options.ExportSize.Height + options.VerticalMargin;
			var result = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.InterpolationMode = InterpolationMode.HighQualityBilinear;
				g.Clear(backgroundColor);

				DrawWithBorder(source, g, crop);
			}
			return result;
		}

		private void DrawWithBorder( Image source, Graphics g, Annotation crop )
		{
			RenderCrop(source, g, crop);
		}

		private void RenderStamp( Picture picture, Layer layer, Graphics graphics )
		{
			var crop = layer.GetCrop();

			var cropRenderer = new CropRendererWithStamp(crop, WinForms.Properties.Resources.Garnolio_Logo_Annotate);
			cropRenderer.Render(graphics, picture.Contents, renderLayout);
		}

		private void RenderCrop( Image contents, Graphics g, Annotation crop )
		{
			// The factory chooses the crop renderer for this crop annotation; it draws through the
			// current layout.
			var renderer = RenderElementFactory.CreateCropRenderer(crop);
			renderer.Render(g, contents, renderLayout);
		}

		private void RenderAnnotations( List<IRender> elements, Graphics graphics )
		{
			foreach (var element in elements)
			{
				element.Render(graphics, renderLayout, elements);
			}
		}

		private void RenderUserCredentials( Credentials author, Graphics g )
		{
			RenderCredentials(author, g);
		}

		private void RenderExifInfo( Picture picture, Graphics graphics )
		{
			var exif = exifReader.ReadExif(picture.Contents);
			RenderCameraModel(exif, graphics);
			RenderExif(exif, graphics);
			RenderCopyrightIfFound(exif, graphics);
		}

		private void RenderCopyrightIfFound( IExifInfo exif, Graphics graphics )
		{
			var copyrightText = ExifWrapper.FindCopyrightText(exif);
			if (copyrightText != null)
			{
				RenderCopyrightText(copyrightText, graphics);
			}
		}

		private IRenderLayout CreateLayout( Image contents, Credentials author, RenderOptions options )
		{
			return createLayout(contents, author, options);
		}

		private void RenderExif( IExifInfo exif, Graphics graphics )
		{
			string shortExifText = ExifWrapper.FormatShortExifText(exif);

			Rectangle r = renderLayout.GetExifRectangle(graphics, shortExifText);

			DrawingUtil.RenderText(graphics, shortExifText, r.Location, renderLayout.Options.Padding);
		}

		private void RenderCameraModel( IExifInfo exif, Graphics graphics )
		{
			string model = ExifWrapper.GetCameraModel(exif);

			Rectangle r = renderLayout.GetCameraModelRectangle(graphics, model);

			DrawingUtil.RenderText(graphics, model, r.Location, FontType.Bigger, renderLayout.Options.Padding);
		}

		private void RenderCopyrightText( string text, Graphics graphics )
		{
			Rectangle r = renderLayout.GetCopyrightTextRectangle(graphics, text);

			DrawingUtil.RenderText(graphics, text, r.Location, FontType.Normal, renderLayout.Options.Padding);
		}

		private void RenderCredentials( Credentials author, Graphics g )
		{
			// A layer with no author draws no credential line.
			if ( author != null )
			{
				string authorText = String.Format(WinForms.Properties.Resources.AnnotatedByText, author.RealName);
				Rectangle r = renderLayout.GetCredentialsRectangle(g, authorText);

				DrawingUtil.RenderText(g, authorText, r.Location, FontType.Normal, renderLayout.Options.Padding);
			}
		}
	}
}
