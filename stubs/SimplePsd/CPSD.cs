// Stand-in for SimplePsd.CPSD (a PSD loader that no package registry serves; the one served
// package that reads PSD, Magick.NET, ships only Windows native code for .NET Framework and does
// not load under Mono). Written from this program's caller, PsdImage: Load reads the merged image
// that a PSD file (version 1) keeps after its layers, 8 or 16 bits a channel, raw or RLE, in
// grayscale, duotone, indexed, RGB or CMYK colour; GetHBitmap hands it over as a bitmap handle that
// Image.FromHbitmap takes, under Mono too.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SimplePsd
{
    public class CPSD
    {
        private Bitmap bitmap;

        /// <summary>
        /// 0 when the merged image was read; -1 the file cannot be opened, -2 bad header, -3 bad
        /// colour mode data, -4 bad image resources, -5 bad layer and mask section, -6 bad or
        /// unsupported image data.
        /// </summary>
        public int Load(string fileName)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(fileName);
            }
            catch (Exception)
            {
                return -1;
            }
            Reader reader = new Reader(data);
            try
            {
                if (reader.Ascii(4) != "8BPS" || reader.UInt16() != 1)
                    return -2;
                reader.Skip(6);
                int channels = reader.UInt16();
                int height = (int)reader.UInt32();
                int width = (int)reader.UInt32();
                int depth = reader.UInt16();
                int mode = reader.UInt16();
                if (channels < 1 || channels > 56 || width < 1 || height < 1)
                    return -2;

                byte[] palette;
                if (!reader.Block(out palette) || (mode == 2 && palette.Length < 768))
                    return -3;
                byte[] resources;
                if (!reader.Block(out resources))
                    return -4;
                byte[] layers;
                if (!reader.Block(out layers))
                    return -5;
                // A negative layer count says that the first extra channel is the merged image's
                // transparency.
                bool mergedAlpha = layers.Length >= 6 && (short)((layers[4] << 8) | layers[5]) < 0;

                byte[][] planes = ReadPlanes(reader, channels, width, height, depth);
                if (planes == null)
                    return -6;
                Bitmap result = ToBitmap(planes, mode, palette, width, height, mergedAlpha);
                if (result == null)
                    return -6;
                if (bitmap != null)
                    bitmap.Dispose();
                bitmap = result;
                return 0;
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException)
            {
                // The data ends before the image does.
                return -6;
            }
        }

        /// <summary>
        /// A new handle of the last loaded image; IntPtr.Zero before a successful Load.
        /// </summary>
        public IntPtr GetHBitmap()
        {
            return bitmap == null ? IntPtr.Zero : bitmap.GetHbitmap();
        }

        /// <summary>
        /// The channels of the merged image, 8 bits a sample; null where they cannot be read.
        /// </summary>
        private static byte[][] ReadPlanes(Reader reader, int channels, int width, int height, int depth)
        {
            if (depth != 8 && depth != 16)
                return null;
            int compression = reader.UInt16();
            int rowBytes = width * depth / 8;
            int rows = channels * height;
            byte[][] planes = new byte[channels][];
            if (compression == 0)
            {
                for (int c = 0; c < channels; c++)
                {
                    planes[c] = new byte[rowBytes * height];
                    reader.Read(planes[c], 0, planes[c].Length);
                }
            }
            else if (compression == 1)
            {
                int[] counts = new int[rows];
                for (int i = 0; i < rows; i++)
                    counts[i] = reader.UInt16();
                for (int c = 0; c < channels; c++)
                {
                    planes[c] = new byte[rowBytes * height];
                    for (int y = 0; y < height; y++)
                        reader.UnpackBits(counts[c * height + y], planes[c], y * rowBytes, rowBytes);
                }
            }
            else
            {
                return null;
            }
            if (depth == 16)
            {
                // The high byte of each big-endian sample.
                for (int c = 0; c < channels; c++)
                {
                    byte[] narrow = new byte[width * height];
                    for (int i = 0; i < narrow.Length; i++)
                        narrow[i] = planes[c][2 * i];
                    planes[c] = narrow;
                }
            }
            return planes;
        }

        private static Bitmap ToBitmap(byte[][] planes, int mode, byte[] palette, int width, int height, bool mergedAlpha)
        {
            int count = width * height;
            byte[] argb = new byte[count * 4];
            int colours;
            switch (mode)
            {
                case 1: // grayscale
                case 8: // duotone: its gray values
                    colours = 1;
                    for (int i = 0; i < count; i++)
                        Put(argb, i, planes[0][i], planes[0][i], planes[0][i]);
                    break;
                case 2: // indexed
                    colours = 1;
                    for (int i = 0; i < count; i++)
                    {
                        int index = planes[0][i];
                        Put(argb, i, palette[index], palette[256 + index], palette[512 + index]);
                    }
                    break;
                case 3: // RGB
                    if (planes.Length < 3) return null;
                    colours = 3;
                    for (int i = 0; i < count; i++)
                        Put(argb, i, planes[0][i], planes[1][i], planes[2][i]);
                    break;
                case 4: // CMYK, kept as 255 minus the ink
                    if (planes.Length < 4) return null;
                    colours = 4;
                    for (int i = 0; i < count; i++)
                    {
                        int k = planes[3][i];
                        Put(argb, i, planes[0][i] * k / 255, planes[1][i] * k / 255, planes[2][i] * k / 255);
                    }
                    break;
                default:
                    return null;
            }
            bool alpha = mergedAlpha && planes.Length > colours;
            for (int i = 0; i < count; i++)
                argb[i * 4 + 3] = alpha ? planes[colours][i] : (byte)255;

            Bitmap result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bits = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int y = 0; y < height; y++)
                Marshal.Copy(argb, y * width * 4, new IntPtr(bits.Scan0.ToInt64() + (long)y * bits.Stride), width * 4);
            result.UnlockBits(bits);
            return result;
        }

        // Blue, green, red, alpha: the byte order of a 32bppArgb bitmap.
        private static void Put(byte[] argb, int pixel, int r, int g, int b)
        {
            argb[pixel * 4] = (byte)b;
            argb[pixel * 4 + 1] = (byte)g;
            argb[pixel * 4 + 2] = (byte)r;
        }

        /// <summary>
        /// Reads big-endian numbers, length-prefixed blocks and PackBits runs.
        /// </summary>
        private class Reader
        {
            private readonly byte[] data;
            private int position;

            public Reader(byte[] data)
            {
                this.data = data;
            }

            public string Ascii(int length)
            {
                string text = System.Text.Encoding.ASCII.GetString(data, position, Math.Min(length, data.Length - position));
                position += length;
                return text;
            }

            public void Skip(int length)
            {
                position += length;
            }

            public int UInt16()
            {
                int value = (data[position] << 8) | data[position + 1];
                position += 2;
                return value;
            }

            public uint UInt32()
            {
                uint value = ((uint)data[position] << 24) | ((uint)data[position + 1] << 16) | ((uint)data[position + 2] << 8) | data[position + 3];
                position += 4;
                return value;
            }

            public bool Block(out byte[] block)
            {
                block = null;
                if (position + 4 > data.Length)
                    return false;
                uint length = UInt32();
                if (length > data.Length - position)
                    return false;
                block = new byte[length];
                Read(block, 0, (int)length);
                return true;
            }

            public void Read(byte[] target, int offset, int length)
            {
                if (length > data.Length - position)
                    throw new IndexOutOfRangeException();
                Buffer.BlockCopy(data, position, target, offset, length);
                position += length;
            }

            /// <summary>
            /// Unpacks one row of PackBits data, packed in the given number of bytes.
            /// </summary>
            public void UnpackBits(int packed, byte[] target, int offset, int length)
            {
                int end = position + packed;
                int written = 0;
                while (position < end && written < length)
                {
                    int header = (sbyte)data[position++];
                    if (header >= 0)
                    {
                        int run = Math.Min(header + 1, length - written);
                        Buffer.BlockCopy(data, position, target, offset + written, run);
                        position += header + 1;
                        written += run;
                    }
                    else if (header != -128)
                    {
                        byte value = data[position++];
                        for (int i = 0; i < 1 - header && written < length; i++)
                            target[offset + written++] = value;
                    }
                }
                position = end;
            }
        }
    }
}
