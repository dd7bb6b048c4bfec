using System;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    /// <summary>
    /// A PDF that cannot be opened: its metadata cannot be written or its first page not rendered.
    /// </summary>
    public class PdfLoadException : Exception
    {
        public PdfLoadException(string message) : base(message)
        {
        }
    }
}
