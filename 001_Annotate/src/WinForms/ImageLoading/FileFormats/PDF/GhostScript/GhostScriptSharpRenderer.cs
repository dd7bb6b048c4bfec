/*
 * Renders a PDF through the Ghostscript wrapper with fixed settings. The wrapper writes its output
 * to a temporary file, which is then loaded as an Image.
 */
using System.Drawing;
using Annotate.Core.Util;
using GhostscriptSharp;
using GhostscriptSharp.Settings;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF.GhostScript
{
    public class GhostScriptSharpRenderer : GsApiRendererBase
    {
        public override Image RenderJpeg(string location)
        {
            // The wrapper writes its output to this temporary path, which is then read back.
            TemporaryFile jpegFile = TemporaryFile.Create();
            GhostscriptSettings ghostScriptSettings = GetSettings();
            
            GhostscriptWrapper.GenerateOutput(location, jpegFile.FullPath, ghostScriptSettings);
            // Image.FromFile keeps the file open until the returned Image is disposed.
            return Image.FromFile(jpegFile.FullPath);
        }

        private GhostscriptSettings GetSettings()
        {
            // Built anew on each call with the JPEG device and page 1 only. Setting Start and End
            // both to 1 clears AllPages. Resolution is 300 by 300 and the page size is the fixed
            // A4 size.
            GhostscriptSettings settings = new GhostscriptSettings
                                               {
                                                   Device = GhostscriptDevices.jpeg,
                                                   Page = new GhostscriptPages { Start = 1, End = 1 },
                                                   Resolution = new Size(300, 300),
                                                   Size = new GhostscriptPageSize { Native = GhostscriptPageSizes.a4}
                                                   
                                               };
            return settings;
        }
    }
}
