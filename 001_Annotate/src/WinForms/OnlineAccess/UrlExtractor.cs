namespace Annotate.WinForms.OnlineAccess
{
    /// <summary>
    /// Finds the address of the picture in a page or HTML fragment; empty when there is none.
    /// </summary>
    public delegate string UrlExtractor(string html);
}
