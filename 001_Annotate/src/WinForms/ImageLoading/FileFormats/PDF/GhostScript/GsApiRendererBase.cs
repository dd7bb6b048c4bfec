using System.Drawing;
using Annotate.Core.Util;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF.GhostScript
{
    /// <summary>
    /// Uses wrappings to ghostsharp to render pdfs
    /// </summary>
    public abstract class GsApiRendererBase : IPdfRenderer
    {
        public abstract Image RenderJpeg(string location);

        /// <summary>
        /// This can search Program Files and copy the DLL, so it is not a cheap check.
        /// </summary>
        public bool CheckPrerequisites()
        {
            return GsDllLocator.EnsureDll();
        }
    }
}
