/*
 * Reads and writes annotation metadata as XMP inside an image file. On write, the annotations are
 * converted into an image map in the XMP, and optional export details go into a custom schema.
 * IPTC keywords are added and the packet is saved. Where the format and GDI+ allow it, a flag is
 * then set in the EXIF header by re-saving the image from a temporary copy. On read, the XMP is
 * turned back into annotation layers, and a file with no layers yields null rather than empty
 * Metadata. Each call opens and closes its own Xmp object.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;

using Annotate.Core.Domain;
using Annotate.Core.Export.MetadataExport;
using Annotate.Core.Instrumentation;
using Annotate.Core.Util;

using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Export.XMP
{
	public class XmpAccessor : MetadataAccessor
	{
		/// <summary>
		/// Target of WriteMetadata(Metadata), ReadMetadata and CanWriteMetadata; the path overload
		/// of WriteMetadata can target a different file.
		/// </summary>
		readonly string imageFilePath;

		public XmpAccessor(string imageFilePath)
		{
			this.imageFilePath = imageFilePath;
		}

		public static bool IsXmpMetadataPresent(Image image)
		{
			return ExifHelper.IsXmpPresent(image);
		}

		public override void WriteMetadata(Metadata metadata)
		{
			WriteMetadata(metadata, imageFilePath);
		}

		public override void WriteMetadata(Metadata metadata, string path)
		{
			// The XMP is saved and the file released before the EXIF step below, which rewrites
			// the same file from a separate copy through GDI+.
			using (var xmp = Xmp.FromFile(path, XmpFileMode.ReadWriteUpdateOnly))
			{
				var imageMap = Converter.ConvertToImageMap(metadata, xmp);
				// Set after conversion, so the written map always carries this version, whatever
				// the converter put there.
				imageMap.Version = "1.1";

				var exportInfo = metadata.ExportInfo;
				// With no export info, no export schema is written; with it, the author fields are
				// copied only when an author is present.
				if (exportInfo != null)
				{
					var xmpInfo = new Schema.AnnotateExportInfo(xmp.XmpCore);
					xmpInfo.AnnotateVersion = exportInfo.AnnotateVersion;
					if (exportInfo.Author != null)
					{
						xmpInfo.Author.Email = exportInfo.Author.Email;
						xmpInfo.Author.GarnolioLogin = exportInfo.Author.GarnolioLogin;
						xmpInfo.Author.RealName = exportInfo.Author.RealName;
					}
					xmpInfo.ExportedOn = exportInfo.ExportedOn;
					xmpInfo.OriginalFileName = exportInfo.OriginalFileName;
				}

				KeywordWriter.WriteIptcKeywords(metadata, xmp, KeywordExtractorFactory.GetExtractor());
				xmp.Save();
			}

			// Formats without EXIF support, such as RawImage, skip the presence flag, and so does a
			// GDI+ that writes no EXIF (libgdiplus): its re-save would only drop the XMP packet.
			if (metadata.SupportsExif && ApplicationCapabilities.ManipulateExifHeader.Available)
			{
				IndicateXmpPresentInExif(path, metadata.ContainsAnnotations);
			}
		}

		public override Metadata ReadMetadata()
		{
			using (var xmp = Xmp.FromFile(imageFilePath, XmpFileMode.ReadOnly))
			{
				var map = new ImageMap(xmp);
				var converter = new Converter(map);
				var layers = converter.ConvertToAnnotations();
				// A null layer list and an empty one both end in null, so callers see "no
				// annotations" the same way in both cases.
				if (layers == null) return null;
				if (layers.Count > 0)
				{
					Metadata metadata = new Metadata();
					metadata.BindParent(null);
					// A file with no stored version is treated as 1.1, the version WriteMetadata
					// stamps.
					metadata.Version = map.Version ?? "1.1";
					// The size is read from the map through a delegate, so it is only evaluated
					// when asked for.
					metadata.PictureData = new PictureData("", () =>  map.ImageSize.ToSize());
					metadata.ExportInfo = converter.GetExportInfo();
					layers.ForEach(metadata.AddLayer);

					// Add schema data
					var exportInfo = new Annotate.WinForms.Export.XMP.Schema.AnnotateExportInfo(xmp.XmpCore);
					// When the schema holds data, it replaces the export info the converter set
					// just above; any missing author field becomes an empty string in the
					// credentials.
					if (!exportInfo.IsEmpty())
					{
						var credentials = new Credentials(exportInfo.Author.GarnolioLogin ?? "", exportInfo.Author.RealName ?? "", exportInfo.Author.Email ?? "");
						metadata.ExportInfo = new ExportInfo(exportInfo.OriginalFileName, exportInfo.ExportedOn.Value,
							exportInfo.AnnotateVersion, credentials);
					}

					return metadata;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Loads a temporary copy because GDI+ keeps the source file of a Bitmap open, which would
		/// block saving over it. The read-only attribute is cleared only for the save and set again
		/// after it.
		/// </summary>
		void IndicateXmpPresentInExif(string path, bool containsAnnotations)
		{
			try
			{
				using (var copiedFile = new TemporaryFile())
				{
					File.Copy(path, copiedFile.FullPath, true);
					using (var image = new Bitmap(copiedFile.FullPath))
					{
						ExifHelper.SetXmpPresent(image, containsAnnotations);
						var readOnly = FileUtil.IsReadOnly(path);
						if (readOnly) FileUtil.SetReadOnly(path, false);
						image.Save(path);
						if (readOnly) FileUtil.SetReadOnly(path, true);
					}
				}
			}
			catch (Exception ex)
			{
				// if the file is locked, then ignore the exception
				Trace.WriteLine(ex.ToString());
			}
		}

		/// <summary>
		/// Nothing to release, since every method disposes its own Xmp object.
		/// </summary>
		public override void Dispose()
		{
			
		}

		public override void ClearMetadata()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Opens the file for update only to ask the toolkit whether it could save; Save is never
		/// called here.
		/// </summary>
		public bool CanWriteMetadata()
		{
			using (var xmp = Xmp.FromFile(imageFilePath, XmpFileMode.ReadWriteUpdateOnly))
			{
				return xmp.CanSave();
			}
		}
	}
}
