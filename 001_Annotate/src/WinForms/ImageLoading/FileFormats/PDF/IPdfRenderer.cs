using System.Drawing;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF
{
    /// <summary>
    /// Renders the first page of a PDF file.
    /// </summary>
    public interface IPdfRenderer
    {
        Image RenderJpeg(string location);

        /// <summary>
        /// False when the renderer cannot work on this machine yet.
        /// </summary>
        bool CheckPrerequisites();
    }
}
