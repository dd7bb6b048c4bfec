using Annotate.Core;

namespace Annotate.WinForms
{
	/// <summary>
	/// Gives the parser of the extra index fields: the IPTC and EXIF values of each picture.
	/// </summary>
	public static class FieldParser
	{
		public static IFieldParser Create()
		{
			return new IptcFieldParser(Exif.ExifProvider.Instance);
		}
	}
}
