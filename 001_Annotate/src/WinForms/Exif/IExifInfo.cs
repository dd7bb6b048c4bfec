using System;

namespace Annotate.WinForms.Exif
{
    /// <summary>
    /// The EXIF values of one picture, as ExifInfoData reads them.
    /// </summary>
    public interface IExifInfo
    {
        uint PixXDim { get; set; }
        uint PixYDim { get; set; }
        Fraction ExposureTime { get; set; }
        Fraction XResolution { get; set; }
        Fraction YResolution { get; set; }
        ResolutionUnit ResolutionUnit { get; set; }
        Fraction Brightness { get; set; }
        object UserComment { get; set; }
        string EquipMake { get; set; }
        string EquipModel { get; set; }
        string Copyright { get; set; }
        string DateTime { get; set; }
        DateTime DTOrig { get; set; }
        DateTime DTDigitized { get; set; }
        ushort ISOSpeed { get; set; }
        Orientation Orientation { get; set; }
        Fraction FocalLength { get; set; }
        Fraction FNumber { get; set; }
        ExposureProg ExposureProg { get; set; }
        MeteringMode MeteringMode { get; set; }
    }
}
