/*
 * Supplies the XML namespace and the preferred prefix "ann" for annotation metadata in XMP,
 * through read-only static properties.
 */
namespace Annotate.WinForms.Export.XMP.Schema
{
    public class Constants
    {
        private static readonly string ns = "http://schemas.garnolio.example/annotationmetadata/0.1/";
        private static readonly string prefix = "ann";
        public static string PreferredPrefix
        {
            get { return prefix; }
        }
        public static string Namespace
        {
            get { return ns; }
        }
    }
}
