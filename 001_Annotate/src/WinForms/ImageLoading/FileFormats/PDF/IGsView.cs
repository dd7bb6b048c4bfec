namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    /// <summary>
    /// Shows the Ghostscript set-up wizard; true when the user closed it with OK.
    /// </summary>
    public interface IGsView
    {
        bool ShowGsConfigWizard();
    }
}
