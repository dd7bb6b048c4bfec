using System;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    /// <summary>
    /// Ghostscript is not installed where the renderer looks for it.
    /// </summary>
    public class GsExeNotFoundException : Exception
    {
        public GsExeNotFoundException(string message) : base(message)
        {
        }
    }
}
