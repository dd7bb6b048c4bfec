/*
 * Holds the company and product names and the extension given to metadata files.
 */
namespace Annotate.WinForms
{
	public class Constants
	{
		public const string company = "Garnolio.org";
		public const string product = "Annotate! by Garnolio";
		public const string MetadataFileExtension = ".amx";
	}
}
