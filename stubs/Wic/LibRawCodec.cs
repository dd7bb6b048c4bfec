// Stand-in for an installed WIC camera-RAW codec: decodes RAW files through Debian's LibRaw tools
// (dcraw_emu from package libraw-bin, which writes the developed picture as a PPM), and registers
// itself in HKEY_CLASSES_ROOT the way a WIC decoder is installed, so that the program's WicCodecs
// finds the extensions it decodes (see README, "Stand-ins").
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Test.Tools.WicCop.InteropServices.ComTypes;
using Microsoft.Win32;

namespace Microsoft.Test.Tools.WicCop.InteropServices
{
    public static class LibRawCodec
    {
        private const string Tool = "dcraw_emu";
        private const string DecoderCategory = "CLSID\\{7ED96837-96F0-4812-B211-F13C24117ED3}\\Instance\\";
        private const string ClsId = "{4483F497-92CE-4400-88CA-52E4D6CB8BB4}";
        private const string Extensions = ".dng,.cr2,.crw,.raf,.3fr,.fff,.dcr,.kdc,.raw,.rwl,.mrw,.nef,.nrw,.orf,.rw2,.pef,.x3f,.arw,.sr2,.srf";

        /// <summary>
        /// Installs the codec: lists it among the WIC decoders with the extensions it decodes.
        /// Needs write access to the machine's registry; false when the LibRaw tool is missing.
        /// </summary>
        public static bool Register()
        {
            try
            {
                Run("-v");
            }
            catch (Win32Exception)
            {
                return false;
            }
            // Only a category entry, a friendly name and the extension list are written to the
            // registry. A WIC decoder that Windows itself can create also registers its COM server
            // and its container and pixel formats. This entry therefore serves only code that
            // reads these keys.
            Registry.ClassesRoot.CreateSubKey(DecoderCategory + ClsId).Close();
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey("CLSID\\" + ClsId))
            {
                key.SetValue("FriendlyName", "LibRaw camera RAW decoder");
                key.SetValue("FileExtensions", Extensions);
            }
            return true;
        }

        internal static IWICBitmapDecoder Decode(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("File not found", path);
            byte[] ppm;
            try
            {
                ppm = Run("-Z - \"" + path + "\"");
            }
            catch (Win32Exception e)
            {
                throw new COMException(Tool + " not found: " + e.Message, WicErrors.WINCODEC_ERR_COMPONENTNOTFOUND);
            }
            // The whole picture is developed at once by the external tool, rather than by a
            // decoder reading the file's stream itself. The result is always a single frame with 8
            // bits per channel in BGR order, whatever the RAW file holds.
            return new Decoder(FromPpm(ppm));
        }

        /// <summary>
        /// Runs the tool and returns what it writes to standard output; empty when it fails.
        /// </summary>
        private static byte[] Run(string arguments)
        {
            var info = new ProcessStartInfo(Tool, arguments)
                           {
                               UseShellExecute = false,
                               CreateNoWindow = true,
                               RedirectStandardOutput = true,
                               RedirectStandardError = true
                           };
            using (Process process = Process.Start(info))
            using (var output = new MemoryStream())
            {
                var errors = process.StandardError.ReadToEndAsync();
                process.StandardOutput.BaseStream.CopyTo(output);
                process.WaitForExit();
                errors.Wait();
                return process.ExitCode == 0 ? output.ToArray() : new byte[0];
            }
        }

        /// <summary>
        /// Reads a binary 8-bit PPM (P6) into a 24 bpp BGR frame.
        /// </summary>
        private static Frame FromPpm(byte[] ppm)
        {
            int pos = 0;
            string magic = Token(ppm, ref pos);
            int width, height, max;
            if (magic != "P6" || !int.TryParse(Token(ppm, ref pos), out width) ||
                !int.TryParse(Token(ppm, ref pos), out height) || !int.TryParse(Token(ppm, ref pos), out max) ||
                max > 255 || (long)width * height * 3 > ppm.Length - pos - 1)
            {
                throw new COMException("No decoder for this file", WicErrors.WINCODEC_ERR_COMPONENTNOTFOUND);
            }
            pos++; // the single white space after the maximum value
            var bgr = new byte[width * height * 3];
            for (int i = 0; i < bgr.Length; i += 3)
            {
                bgr[i] = ppm[pos + i + 2];
                bgr[i + 1] = ppm[pos + i + 1];
                bgr[i + 2] = ppm[pos + i];
            }
            return new Frame(width, height, bgr);
        }

        private static string Token(byte[] data, ref int pos)
        {
            var token = new StringBuilder();
            while (pos < data.Length)
            {
                char c = (char)data[pos];
                if (c == '#')
                {
                    while (pos < data.Length && data[pos] != '\n') pos++;
                }
                else if (char.IsWhiteSpace(c))
                {
                    if (token.Length > 0) break;
                    pos++;
                }
                else
                {
                    token.Append(c);
                    pos++;
                }
            }
            return token.ToString();
        }

        private class Decoder : IWICBitmapDecoder
        {
            private readonly Frame frame;

            public Decoder(Frame frame)
            {
                this.frame = frame;
            }

            public uint GetFrameCount()
            {
                return 1;
            }

            public IWICBitmapFrameDecode GetFrame(uint index)
            {
                if (index != 0)
                    throw new COMException("No such frame", WicErrors.E_INVALIDARG);
                return frame;
            }

            public IWICBitmapSource GetThumbnail()
            {
                throw new COMException("No thumbnail", WicErrors.WINCODEC_ERR_CODECNOTHUMBNAIL);
            }

            public IWICBitmapSource GetPreview()
            {
                throw new COMException("No preview", WicErrors.WINCODEC_ERR_CODECNOTHUMBNAIL);
            }
        }

        private class Frame : IWICBitmapFrameDecode
        {
            private readonly int width;
            private readonly int height;
            private readonly byte[] bgr;

            public Frame(int width, int height, byte[] bgr)
            {
                this.width = width;
                this.height = height;
                this.bgr = bgr;
            }

            public void GetSize(out uint puiWidth, out uint puiHeight)
            {
                puiWidth = (uint)width;
                puiHeight = (uint)height;
            }

            public void CopyPixels(WICRect prc, uint cbStride, uint cbBufferSize, byte[] pbBuffer)
            {
                if (prc.X < 0 || prc.Y < 0 || prc.X + prc.Width > width || prc.Y + prc.Height > height ||
                    (long)cbStride * (prc.Height - 1) + prc.Width * 3 > Math.Min(cbBufferSize, pbBuffer.Length))
                {
                    throw new COMException("Rectangle or buffer out of range", WicErrors.E_INVALIDARG);
                }
                for (int y = 0; y < prc.Height; y++)
                {
                    Buffer.BlockCopy(bgr, ((prc.Y + y) * width + prc.X) * 3, pbBuffer, (int)(y * cbStride), prc.Width * 3);
                }
            }

            public IWICBitmapSource GetThumbnail()
            {
                throw new COMException("No thumbnail", WicErrors.WINCODEC_ERR_CODECNOTHUMBNAIL);
            }
        }
    }
}
