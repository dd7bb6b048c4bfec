using System.Drawing;

namespace Annotate.WinForms.Exif
{
    /// <summary>
    /// The EXIF values of an image already in memory.
    /// </summary>
    public class ExifInfo : ExifInfoData
    {
        public ExifInfo(Image image) : base(image)
        {
        }

        /// <summary>
        /// The ISO tag holds one or more shorts; the first one is the speed. Anything else gives 0.
        /// </summary>
        public static ushort ParseISO(object value)
        {
            if (value is ushort)
                return (ushort)value;
            var values = value as ushort[];
            return values != null && values.Length > 0 ? values[0] : (ushort)0;
        }
    }
}
