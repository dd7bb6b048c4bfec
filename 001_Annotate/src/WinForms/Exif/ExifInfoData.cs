/*
 * Reads selected EXIF tags from a System.Drawing image into plain properties. The constructor
 * walks the image's property items and, for each recognized tag ID, fetches the item again by ID,
 * decodes it with PropertyTag.GetValue and casts it to the property's type. Unrecognized tags are
 * ignored. Properties with no case in the switch keep their default values, and an image with no
 * property items leaves all of them at their defaults.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Annotate.WinForms.Exif
{
    public class ExifInfoData : IExifInfo
    {
        public ExifInfoData(Image image)
        {
            foreach (PropertyItem item in image.PropertyItems)
            {
                // Casting to PropertyTagId lets the switch match tag IDs by name, and IDs without
                // a case are skipped.
                PropertyTagId id = (PropertyTagId)item.Id;
                switch (id)
                {
                    case PropertyTagId.EquipModel:
                        EquipModel = (string)PropertyTag.GetValue(image.GetPropertyItem((int)PropertyTagId.EquipModel));
                        break;

                    case PropertyTagId.Copyright:
                        Copyright = (string)PropertyTag.GetValue(image.GetPropertyItem((int)PropertyTagId.Copyright));
                        break;

                    case PropertyTagId.Orientation:
                        Orientation = (Orientation)PropertyTag.GetValue(image.GetPropertyItem((int)PropertyTagId.Orientation));
                        break;

                    case PropertyTagId.ExifFNumber:
                        FNumber = (Fraction)PropertyTag.GetValue(image.GetPropertyItem((int)id));
                        break;

                    case PropertyTagId.ExifFocalLength:
                        FocalLength = (Fraction)PropertyTag.GetValue(image.GetPropertyItem((int)id));
                        break;

                    case PropertyTagId.ExifISOSpeed:
                        // The ISO value goes through ExifInfo.ParseISO rather than a direct cast
                        // to ushort.
                        ISOSpeed = ExifInfo.ParseISO(PropertyTag.GetValue(image.GetPropertyItem((int)PropertyTagId.ExifISOSpeed)));
                        break;

                    case PropertyTagId.ExifUserComment:
                        // A user comment that fails to fetch or decode becomes an empty byte array
                        // instead of aborting the whole read.
                        try
                        {
                            UserComment = PropertyTag.GetValue(image.GetPropertyItem((int) PropertyTagId.ExifUserComment));
                        } catch(Exception)
                        {
                            UserComment = new byte[] {};
                        }
                        break;

                    case PropertyTagId.ExifExposureTime:
                        ExposureTime = (Fraction)PropertyTag.GetValue(image.GetPropertyItem(item.Id));
                        break;

                }
            }
        }

        public uint PixXDim { get; set; }
        public uint PixYDim { get; set; }
        public Fraction ExposureTime { get; set; }
        public Fraction XResolution { get; set; }
        public Fraction YResolution { get; set; }
        public ResolutionUnit ResolutionUnit { get; set; }
        public Fraction Brightness { get; set; }
        /// <summary>
        /// Typed as object because it holds either the decoded value or the empty byte array.
        /// </summary>
        public object UserComment { get; set; }
        public string EquipMake { get; set; }
        public string EquipModel { get; set; }
        public string Copyright { get; set; }
        public string DateTime { get; set; }
        public DateTime DTOrig { get; set; }
        public DateTime DTDigitized { get; set; }
        public ushort ISOSpeed { get; set; }
        public Orientation Orientation { get; set; }
        public Fraction FocalLength { get; set; }
        public Fraction FNumber { get; set; }
        public ExposureProg ExposureProg { get; set; }
        public MeteringMode MeteringMode { get; set; }
    }
}
