namespace Annotate.WinForms.Exif
{
    // The values of these EXIF SHORT tags are kept as read from the file.

    public enum ExposureProg : ushort
    {
    }

    public enum MeteringMode : ushort
    {
    }

    public enum ResolutionUnit : ushort
    {
    }

    public enum Orientation : ushort
    {
    }
}
