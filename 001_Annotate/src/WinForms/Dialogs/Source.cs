namespace Annotate.WinForms.Dialogs
{
    /// <summary>
    /// Where a picture from the web is annotated: in its local copy or online.
    /// </summary>
    public enum Source
    {
        Local,
        Web
    }
}
