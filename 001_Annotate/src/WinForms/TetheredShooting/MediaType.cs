namespace Annotate.WinForms.TetheredShooting
{
    /// <summary>
    /// The media types of an Eye-Fi card's download folders, by their values in the Eye-Fi
    /// settings file.
    /// </summary>
    public enum MediaType
    {
        Raw = 1,
        Video = 2,
        Jpeg = 4
    }
}
