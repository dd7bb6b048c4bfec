namespace Annotate.WinForms.Exif
{
    /// <summary>
    /// The ids of the EXIF tags that GDI+ lists in an image's PropertyItems.
    /// </summary>
    public enum PropertyTagId
    {
        EquipModel = 0x0110,
        Orientation = 0x0112,
        Copyright = 0x8298,
        ExifExposureTime = 0x829A,
        ExifFNumber = 0x829D,
        ExifISOSpeed = 0x8827,
        ExifFocalLength = 0x920A,
        ExifUserComment = 0x9286
    }
}
