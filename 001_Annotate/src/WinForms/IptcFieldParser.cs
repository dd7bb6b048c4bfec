using System;

namespace Annotate.WinForms
{
	public class IptcFieldParser : Core.IFieldParser
	{
		public const string KeywordTermName = "keyword";
		
		public string[] AllFields { get { return allFields; } }
		/// <summary>
		/// Lists every field name ParseFields can emit, so keep it in step with the entries below.
		/// </summary>
		private readonly string[] allFields = new string[] {"cameraModel", "credit", "lens", "copyright", "title", KeywordTermName};

		private IExifProvider exifProvider;

		public IptcFieldParser(IExifProvider exifProvider)
		{
			this.exifProvider = exifProvider;
		}

		/// <summary>
		/// Any exception from the provider leaves exif null, so a picture whose metadata cannot be
		/// read yields no entries instead of failing the whole parse.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Core.FieldEntry> ParseFields(Core.Domain.Picture picture)
		{
			Exif.ExifMetadata exif = null;

			try
			{
				exif = exifProvider.GetPictureMetadata(picture, false);

			} catch (Exception)
			{
				//ugly unchecked exif exceptions
			}

			if (exif != null)
			{
				if (exif.CameraModel != null)
					yield return new Core.FieldEntry("cameraModel", exif.CameraModel);

				if (exif.Credit != null)
					yield return new Core.FieldEntry("credit", exif.Credit);

				if (exif.Lens != null)
					yield return new Core.FieldEntry("lens",exif.Lens) { Tokenize = false };

				if (exif.Exif != null && exif.Exif.Copyright != null)
					yield return new Core.FieldEntry("copyright", exif.Exif.Copyright);

				if (exif.Title != null)
					yield return new Core.FieldEntry("title", exif.Title);

				if (exif.KeywordList != null)
				{
					foreach (string keyword in exif.KeywordList)
					{
						// Keywords are lower-cased and not tokenized, so each keyword is stored as
						// one whole term whatever its case.
						yield return new Core.FieldEntry(KeywordTermName, keyword.ToLower()) { Tokenize = false};
					}
				}
			}
		}
	}
}
