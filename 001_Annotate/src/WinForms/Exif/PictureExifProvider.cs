using Annotate.Core.Domain;
using Annotate.Core.Util;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace Annotate.WinForms.Exif {
	public class PictureExifProvider : IExifProvider {
		private readonly ExifReader exifReader = new ExifReader();

		/// <summary>
		/// Gets the picture metadata.
		/// </summary>
		/// <param name="picture">The picture.</param>
		/// <returns>The picture metadata or null.</returns>
		public ExifMetadata GetPictureMetadata(Picture picture) {
			return GetPictureMetadata(picture, true);
		}

		/// <summary>
		/// Gets the picture metadata.
		/// </summary>
		/// <param name="picture">The picture.</param>
		/// <param name="readAllFields">True if all (even those which might take a long time) metadata should be read, false otherwise.</param>
		/// <returns>The picture metadata or null.</returns>
		public ExifMetadata GetPictureMetadata(Picture picture, bool readAllFields) {
			if (picture == null) {
				return null;
			}
			IExifInfo exif = null;
			// Pictures without EXIF support pass a null EXIF part to ExifMetadata.
			if (picture.SupportsExif) {
				exif = exifReader.ReadExifFast(picture.Location);
			}

			// The file is closed when this block exits, so the metadata is built inside it.
			using (var file = Xmp.FromFile(picture.Location, XmpFileMode.ReadOnly)) {
				var iptc = new Iptc(file);
				var exifAdditional = new ExifAdditional(file);
				return new ExifMetadata(exif, iptc, exifAdditional);
			}
		}

		/// <summary>
		/// The action runs while the file is open; its result must not need the file after this
		/// returns.
		/// </summary>
		public static T ReadIptc<T>(Picture picture, Func<Iptc, T> action) {
			using (var file = Xmp.FromFile(picture.Location, XmpFileMode.ReadOnly)) {
				var iptc = new Iptc(file);
				return action(iptc);
			}
		}
	} 
}
