using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using Annotate.WinForms.Util.JpegLoader;

namespace Annotate.Core.Export.MetadataExport
{
    /// <summary>
    /// A one-byte EXIF item that marks a picture whose XMP holds annotations, so that a list of
    /// pictures can tell them apart without reading the XMP.
    /// </summary>
    public static class ExifHelper
    {
        /// <summary>
        /// A tag from the private range, next to the one ExifAccessor uses.
        /// </summary>
        private const int XmpPresentTag = 0xC5A1;

        public static bool IsXmpPresent(Image image)
        {
            if (Array.IndexOf(image.PropertyIdList, XmpPresentTag) < 0)
                return false;
            return image.GetPropertyItem(XmpPresentTag).Value[0] != 0;
        }

        public static bool IsXmpPresent(string path)
        {
            return FastPictureLoader.GetImageFast(path, image => IsXmpPresent(image));
        }

        public static void SetXmpPresent(Image image, bool present)
        {
            var item = (PropertyItem)FormatterServices.GetUninitializedObject(typeof(PropertyItem));
            item.Id = XmpPresentTag;
            item.Type = (short)MetadataType.Byte;
            item.Value = new byte[] { present ? (byte)1 : (byte)0 };
            item.Len = 1;
            image.SetPropertyItem(item);
        }
    }
}
