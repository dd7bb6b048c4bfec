using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Annotate.WinForms.Controls.Util;
using Annotate.WinForms.Exif;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// Pictures that come in from outside (a JPEG with EXIF, dropped files) and what the window
    /// tells about them.
    /// </summary>
    public class PictureInTests
    {
        /// <summary>
        /// A small JPEG whose EXIF APP1 segment holds camera model, copyright, exposure time 1/250,
        /// f/2.8, ISO 400 and focal length 50 mm. libgdiplus writes no EXIF when it saves, so the
        /// segment is put together here, little-endian.
        /// </summary>
        internal static string MakeJpegWithExif(string model, string copyright)
        {
            var tiff = new MemoryStream();
            var w = new BinaryWriter(tiff);
            byte[] modelBytes = Encoding.ASCII.GetBytes(model + "\0");
            byte[] copyrightBytes = Encoding.ASCII.GetBytes(copyright + "\0");
            // IFD0: model, copyright and the pointer to the EXIF IFD, then the two strings.
            uint strings = 8 + 2 + 3 * 12 + 4;
            uint exifIfd = strings + (uint)modelBytes.Length + (uint)copyrightBytes.Length;
            w.Write(new byte[] { 0x49, 0x49, 0x2A, 0 });
            w.Write(8u);
            w.Write((ushort)3);
            WriteEntry(w, 0x0110, 2, (uint)modelBytes.Length, strings);
            WriteEntry(w, 0x8298, 2, (uint)copyrightBytes.Length, strings + (uint)modelBytes.Length);
            WriteEntry(w, 0x8769, 4, 1, exifIfd);
            w.Write(0u);
            w.Write(modelBytes);
            w.Write(copyrightBytes);
            // EXIF IFD: exposure time, f-number, ISO, focal length; the rationals follow it.
            uint rationals = exifIfd + 2 + 4 * 12 + 4;
            w.Write((ushort)4);
            WriteEntry(w, 0x829A, 5, 1, rationals);
            WriteEntry(w, 0x829D, 5, 1, rationals + 8);
            WriteEntry(w, 0x8827, 3, 1, 400);
            WriteEntry(w, 0x920A, 5, 1, rationals + 16);
            w.Write(0u);
            foreach (uint v in new uint[] { 1, 250, 28, 10, 50, 1 })
                w.Write(v);

            var jpeg = new MemoryStream();
            using (var bitmap = new Bitmap(32, 24))
                bitmap.Save(jpeg, ImageFormat.Jpeg);
            byte[] image = jpeg.ToArray();
            int length = 2 + 6 + (int)tiff.Length;
            var file = new MemoryStream();
            file.Write(image, 0, 2);
            file.Write(new byte[] { 0xFF, 0xE1, (byte)(length >> 8), (byte)length }, 0, 4);
            file.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
            tiff.WriteTo(file);
            file.Write(image, 2, image.Length - 2);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        private static void WriteEntry(BinaryWriter w, ushort tag, ushort type, uint count, uint value)
        {
            w.Write(tag);
            w.Write(type);
            w.Write(count);
            w.Write(value);
        }

        [Fact]
        public void ExifOfAJpegIsReadAndFormatted()
        {
            string path = MakeJpegWithExif("NIKON D70", "(c) Jane Roe");
            try
            {
                IExifInfo exif = new ExifReader().ReadExifFast(path);

                Assert.Equal("NIKON D70", exif.EquipModel);
                Assert.Equal("(c) Jane Roe", exif.Copyright);
                Assert.Equal(400, exif.ISOSpeed);
                Assert.Equal("Nikon D70", ExifWrapper.GetCameraModel(exif));
                Assert.Equal("ISO 400  50 mm  f/2.8  1/250 s", ExifWrapper.FormatShortExifText(exif));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
