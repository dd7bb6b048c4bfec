namespace Annotate.WinForms.Drop
{
    /// <summary>
    /// What to do when a downloaded picture's name is already taken in its site's store.
    /// </summary>
    public enum OverwriteAction
    {
        KeepBoth,
        Overwrite,
        KeepAndOpenOriginal
    }
}
