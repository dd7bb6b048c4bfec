using Annotate.WinForms.Drop;

namespace Annotate.WinForms.Content
{
    /// <summary>
    /// Asks what to do with a file whose name is already taken in the store of host.
    /// </summary>
    public delegate OverwriteAction FileNameConflict(string file, string host);
}
