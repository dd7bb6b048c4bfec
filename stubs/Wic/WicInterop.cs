// Stand-in for the Windows Imaging Component (WIC) interop that the program calls through
// Microsoft.Test.Tools.WicCop.InteropServices(.ComTypes): the imaging factory, a decoder, its
// frames, the format converter, WICRect and the constants. WIC is part of Windows; here the
// decoder is LibRawCodec (LibRawCodec.cs), which decodes camera RAW files through Debian's LibRaw
// tools (package libraw-bin). Only the members the program calls are here.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Test.Tools.WicCop.InteropServices
{
    public static class Consts
    {
        public static readonly Guid GUID_WICPixelFormat32bppBGRA = new Guid("6fddc324-4e03-4bfe-b185-3d77768dc90f");
    }

    public static class NativeMethods
    {
        [Flags]
        public enum GenericAccessRights : uint
        {
            GENERIC_READ = 0x80000000
        }
    }

    /// <summary>
    /// The HRESULTs WIC fails with.
    /// </summary>
    internal static class WicErrors
    {
        public const int WINCODEC_ERR_COMPONENTNOTFOUND = unchecked((int)0x88982F50);
        public const int WINCODEC_ERR_CODECNOTHUMBNAIL = unchecked((int)0x88982F44);
        public const int WINCODEC_ERR_UNSUPPORTEDPIXELFORMAT = unchecked((int)0x88982F80);
        public const int WINCODEC_ERR_WRONGSTATE = unchecked((int)0x88982F04);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
    }
}

namespace Microsoft.Test.Tools.WicCop.InteropServices.ComTypes
{
    public enum WICDecodeOptions
    {
        WICDecodeMetadataCacheOnDemand = 0,
        WICDecodeMetadataCacheOnLoad = 1
    }

    public enum WICBitmapDitherType
    {
        WICBitmapDitherTypeNone = 0
    }

    public enum WICBitmapPaletteType
    {
        WICBitmapPaletteTypeCustom = 0
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WICRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
    }

    public interface IWICBitmapSource
    {
        void GetSize(out uint puiWidth, out uint puiHeight);

        /// <summary>
        /// Copies the rectangle prc, row by row cbStride bytes apart, into pbBuffer.
        /// </summary>
        void CopyPixels(WICRect prc, uint cbStride, uint cbBufferSize, byte[] pbBuffer);
    }

    public interface IWICBitmapFrameDecode : IWICBitmapSource
    {
        IWICBitmapSource GetThumbnail();
    }

    public interface IWICBitmapDecoder
    {
        uint GetFrameCount();
        IWICBitmapFrameDecode GetFrame(uint index);
        IWICBitmapSource GetThumbnail();
        IWICBitmapSource GetPreview();
    }

    public interface IWICFormatConverter : IWICBitmapSource
    {
        void Initialize(IWICBitmapSource pISource, Guid dstFormat, WICBitmapDitherType dither, object pIPalette,
                        double alphaThresholdPercent, WICBitmapPaletteType paletteTranslate);
    }

    public interface IWICImagingFactory
    {
        IWICBitmapDecoder CreateDecoderFromFilename(string wzFilename, Guid? pguidVendor,
                                                    NativeMethods.GenericAccessRights dwDesiredAccess,
                                                    WICDecodeOptions metadataOptions);

        IWICFormatConverter CreateFormatConverter();
    }

    public class WICImagingFactory : IWICImagingFactory
    {
        public IWICBitmapDecoder CreateDecoderFromFilename(string wzFilename, Guid? pguidVendor,
                                                           NativeMethods.GenericAccessRights dwDesiredAccess,
                                                           WICDecodeOptions metadataOptions)
        {
            // Every file is sent to LibRawCodec, and the vendor, access and metadata-cache
            // arguments are ignored. WIC itself chooses among all installed decoders by the file's
            // contents.
            return LibRawCodec.Decode(wzFilename);
        }

        public IWICFormatConverter CreateFormatConverter()
        {
            return new FormatConverter();
        }
    }

    /// <summary>
    /// Converts a 24 bpp BGR source, the format of every frame here, to 32 bpp BGRA.
    /// </summary>
    internal class FormatConverter : IWICFormatConverter
    {
        private IWICBitmapSource source;

        public void Initialize(IWICBitmapSource pISource, Guid dstFormat, WICBitmapDitherType dither, object pIPalette,
                               double alphaThresholdPercent, WICBitmapPaletteType paletteTranslate)
        {
            // Only 32 bpp BGRA is accepted as the target, and the dither, palette and
            // alpha-threshold arguments are ignored. The WIC format converter handles many pixel
            // formats and reads the source's own format, whereas this one assumes a 24 bpp BGR
            // source.
            if (dstFormat != Consts.GUID_WICPixelFormat32bppBGRA)
                throw new COMException("Unsupported pixel format", WicErrors.WINCODEC_ERR_UNSUPPORTEDPIXELFORMAT);
            source = pISource;
        }

        public void GetSize(out uint puiWidth, out uint puiHeight)
        {
            Source.GetSize(out puiWidth, out puiHeight);
        }

        public void CopyPixels(WICRect prc, uint cbStride, uint cbBufferSize, byte[] pbBuffer)
        {
            int bgrStride = prc.Width * 3;
            var bgr = new byte[bgrStride * prc.Height];
            Source.CopyPixels(prc, (uint)bgrStride, (uint)bgr.Length, bgr);
            if ((long)cbStride * (prc.Height - 1) + prc.Width * 4 > Math.Min(cbBufferSize, pbBuffer.Length))
                throw new COMException("Buffer too small", WicErrors.E_INVALIDARG);
            for (int y = 0; y < prc.Height; y++)
            {
                for (int x = 0; x < prc.Width; x++)
                {
                    int from = y * bgrStride + x * 3;
                    int to = (int)(y * cbStride) + x * 4;
                    pbBuffer[to] = bgr[from];
                    pbBuffer[to + 1] = bgr[from + 1];
                    pbBuffer[to + 2] = bgr[from + 2];
                    pbBuffer[to + 3] = 255;
                }
            }
        }

        private IWICBitmapSource Source
        {
            get
            {
                if (source == null)
                    throw new COMException("Not initialized", WicErrors.WINCODEC_ERR_WRONGSTATE);
                return source;
            }
        }
    }
}
