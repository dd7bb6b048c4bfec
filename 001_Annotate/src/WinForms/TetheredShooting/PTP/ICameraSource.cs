namespace Annotate.WinForms.TetheredShooting.PTP
{
    /// <summary>
    /// Marks an image source that is a camera.
    /// </summary>
    public interface ICameraSource
    {
    }
}
