/*
 * Renders a PDF by starting the Ghostscript executable as a separate process, with a command line
 * filled in from a template. It then loads the image the process wrote to a temporary file. The
 * class is marked Obsolete with error set to true, so any code that refers to it fails to compile.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Annotate.Core.Util;

namespace Annotate.WinForms.ImageLoading.FileFormats.PDF.GhostScript
{
    [Obsolete("incomplete", true)]
    public class GsPdfRenderer : IPdfRenderer
    {
        private int resolution = 300;
        private int page = 2;
        private string gsExePath = @"C:\Program Files\gs\gs8.64\bin\gswin32.exe";
        /// <summary>
        /// The placeholders $PAGE, $RESOLUTION, $OUTPUT and $INPUT are filled in by RenderJpeg
        /// through plain text replacement.
        /// </summary>
        string command = "-q -dQUIET -dPARANOIDSAFER -dBATCH -dNOPAUSE -dNOPROMPT -dMaxBitmap=500000000 -dLastPage=$PAGE -dAlignToPixels=0 -dGridFitTT=0 " +
              "-sDEVICE=png16m -dTextAlphaBits=4 -dGraphicsAlphaBits=4 -r$RESOLUTIONx$RESOLUTION -sOutputFile=\"$OUTPUT\" -f \"$INPUT\"";

        public Image RenderJpeg(string location)
        {
            if (!File.Exists(gsExePath))
            {
                throw new GsExeNotFoundException("Could not locate ghostscript script");
            }

            TemporaryFile jpegFile = TemporaryFile.Create();
            // Replace substitutes every occurrence, so with resolution 300 the fragment
            // -r$RESOLUTIONx$RESOLUTION becomes -r300x300.
            string args = command.Replace("$RESOLUTION", resolution.ToString());
            // -dLastPage stops rendering after this page; with page 2 it reads -dLastPage=2.
            args = args.Replace("$PAGE", page.ToString());
            
            args = args.Replace("$OUTPUT", jpegFile.FullPath);
            args = args.Replace("$INPUT", location);
            Process proc = Process.Start(gsExePath, args);
            if(proc == null)
            {
                throw new ApplicationException("Could not invoke ghostscript script");
            }
            // Waits at most 15000 ms, that is 15 seconds, before giving up with an exception.
            bool finished = proc.WaitForExit(15000);
            if(!finished)
            {
                throw new ApplicationException("Pdf processing timed out after 15 seconds");
            }
            return Image.FromFile(jpegFile.FullPath);
        }

        public bool CheckPrerequisites()
        {
            // Reports ready without checking anything; the executable's presence is checked in
            // RenderJpeg instead.
            return true;
        }
    }
}
