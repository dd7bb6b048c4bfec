/*
 * Holds a lazily created PictureExifProvider singleton; the empty static constructor delays its
 * creation until Instance is first accessed.
 */
namespace Annotate.WinForms.Exif
{
    public static class ExifProvider
    {
        public static IExifProvider Instance
        {
            get { return NestedExifProvider.instance; }
        }

        private class NestedExifProvider
        {
            static NestedExifProvider() { }

            internal static readonly IExifProvider instance = new PictureExifProvider();
        }
    }
}
