/*
 * Reads EXIF metadata for a picture, optionally reading all fields.
 */
using Annotate.Core.Domain;
using Annotate.WinForms.Exif;

namespace Annotate.WinForms {
	public interface IExifProvider {
		ExifMetadata GetPictureMetadata(Picture picture);
		ExifMetadata GetPictureMetadata(Picture picture, bool readAllFields);
	}
}
