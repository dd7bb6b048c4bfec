/*
 * Builds minimal PDF, DNG and PSD files byte by byte in the temp folder and checks that the
 * picture factory opens each as its matching picture type with the expected size and dominant
 * colour. Each builder lays out its format's headers, tables and pixel data by hand, computing
 * offsets as it writes. The PDF test also adds an annotation layer, saves, and reopens the file to
 * find the annotation again. The constructor starts the trial before every test, since xUnit
 * creates a new instance for each one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Annotate.Core.Domain;
using Annotate.WinForms;
using Annotate.WinForms.Activation.UI;
using Annotate.WinForms.FileFormats;
using Annotate.WinForms.ImageLoading.FileFormats.PDF;
using Xunit;

namespace Annotate.Tests
{
    /// <summary>
    /// The builders are internal static and use no instance state, so any test class in the
    /// assembly can call them.
    /// </summary>
    public class MediaTests
    {
        /// <summary>
        /// A one-page PDF (A4) whose page is filled with red: a plain PDF 1.4 file with a correct
        /// cross-reference table and, as PDF writers give it, a metadata stream holding an XMP
        /// packet with room to grow (XMP is written into a PDF in place of that packet).
        /// </summary>
        internal static string MakePdf()
        {
            // The packet is plain ASCII, so its char count is also its byte count, which the
            // metadata object's /Length relies on.
            string xmp = "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?><x:xmpmeta xmlns:x=\"adobe:ns:meta/\">" +
                "<rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\"><rdf:Description rdf:about=\"\"/></rdf:RDF></x:xmpmeta>\n" +
                new string(' ', 8000) + "\n<?xpacket end=\"w\"?>";
            // Objects are numbered from 1 in array order, so the references 2 0 R to 5 0 R point
            // at the second to fifth entries.
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R /Metadata 5 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R >>",
                "<< /Length 30 >>\nstream\n1 0 0 rg 0 0 595 842 re f\nendstream",
                "<< /Type /Metadata /Subtype /XML /Length " + xmp.Length + " >>\nstream\n" + xmp + "\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                // Each offset is taken before its "N 0 obj" header is appended, which is where the
                // cross-reference table must point; StringBuilder length equals the byte offset
                // only because the whole file is ASCII.
                offsets.Add(pdf.Length);
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
            }
            // startxref must hold the position of the "xref" keyword, so it is recorded before the
            // table is appended.
            int xref = pdf.Length;
            // The entry count is objects + 1 because object 0 is the free-list head with
            // generation 65535; with five objects that is 6, matching /Size in the trailer.
            pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Length + 1);
            foreach (int offset in offsets)
                pdf.AppendFormat("{0:D10} 00000 n \n", offset);
            pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Length + 1, xref);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            // ASCII writes one byte per char, so the recorded offsets stay valid in the file.
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
            return path;
        }

        /// <summary>
        /// A 64 x 48 camera RAW file: an uncompressed 12-bit DNG (a TIFF with the DNG tags) whose
        /// RGGB Bayer mosaic has strong red and weak green and blue, i.e. a red picture.
        /// </summary>
        internal static string MakeDng()
        {
            const int width = 64, height = 48;
            // SortedDictionary keeps entries in ascending tag order, which TIFF requires within an
            // IFD; each maps a tag to its field type and its encoded value bytes.
            var tags = new SortedDictionary<ushort, KeyValuePair<ushort, byte[]>>();
            // Encodes a tag's values little-endian by field type: strings gain a NUL terminator,
            // type 1 writes bytes, type 3 shorts, and any other type 4-byte ints; each value must
            // be an int or a string.
            Action<ushort, ushort, Array> tag = (id, type, values) =>
            {
                var bytes = new MemoryStream();
                var w = new BinaryWriter(bytes);
                foreach (object v in values)
                {
                    if (v is string) w.Write(Encoding.ASCII.GetBytes((string)v + "\0"));
                    else if (type == 1) w.Write((byte)(int)v);
                    else if (type == 3) w.Write((ushort)(int)v);
                    else w.Write((int)v); // LONG, and RATIONAL/SRATIONAL as numerator, denominator pairs
                }
                // A repeated tag id would replace the earlier entry.
                tags[id] = new KeyValuePair<ushort, byte[]>(type, bytes.ToArray());
            };
            tag(254, 4, new[] { 0 });
            tag(256, 4, new[] { width });
            tag(257, 4, new[] { height });
            tag(258, 3, new[] { 16 });
            tag(259, 3, new[] { 1 });
            tag(262, 3, new[] { 32803 }); // colour filter array
            tag(271, 2, new[] { "Test" });
            // Its real value depends on the sizes of the out-of-line data, so it is swapped in
            // when the entries are written.
            tag(273, 4, new[] { 0 }); // strip offset, set below
            tag(277, 3, new[] { 1 });
            tag(278, 4, new[] { height });
            // Strip byte count: 64 × 48 samples of 2 bytes = 6144, the pixel data written at the
            // end.
            tag(279, 4, new[] { width * height * 2 });
            tag(33421, 3, new[] { 2, 2 });
            tag(33422, 1, new[] { 0, 1, 1, 2 }); // R G / G B
            tag(50706, 1, new[] { 1, 4, 0, 0 }); // DNG version
            tag(50708, 2, new[] { "Test Raw" });
            tag(50717, 4, new[] { 4095 }); // white level
            // ColorMatrix1: XYZ to linear sRGB, so camera colours are sRGB; neutral white balance.
            tag(50721, 10, new[] { 32406, 10000, -15372, 10000, -4986, 10000, -9689, 10000, 18758, 10000, 415, 10000, 557, 10000, -2040, 10000, 10570, 10000 });
            tag(50728, 5, new[] { 1, 1, 1, 1, 1, 1 });
            tag(50778, 3, new[] { 21 });

            // Start of the out-of-line value area: 8-byte header, 2-byte entry count, 12 bytes per
            // entry and the 4-byte next-IFD offset; with 19 tags that is 8 + 2 + 228 + 4 = 242.
            int extra = 8 + 2 + 12 * tags.Count + 4;
            var extraData = new MemoryStream();
            var file = new MemoryStream();
            var f = new BinaryWriter(file);
            // BinaryWriter writes little-endian, matching the byte-order mark, so all later fields
            // agree with it.
            f.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
            // Offset of the first IFD, placed right after the 8-byte header.
            f.Write(8);
            f.Write((ushort)tags.Count);
            // Pixels follow the out-of-line values, each rounded up to an even length as the loop
            // below pads them: the 5- and 9-byte strings take 6 and 10, ColorMatrix1 72 and tag
            // 50728 24, so 242 + 112 = 354; values of 4 bytes or fewer sit inside their entry and
            // add nothing.
            int stripOffset = extra + tags.Values.Where(t => t.Value.Length > 4).Sum(t => (t.Value.Length + 1) & ~1);
            foreach (var t in tags)
            {
                // The tag 273 placeholder is swapped for the computed strip offset; it stays 4
                // bytes, so it is still written inline.
                byte[] value = t.Key == 273 ? BitConverter.GetBytes(stripOffset) : t.Value.Value;
                // Element size by field type (rationals 8, shorts 2, longs 4, bytes and ASCII 1)
                // turns the byte length into the entry's count; for example, ColorMatrix1's 72
                // bytes are 9 rationals.
                int size = t.Value.Key == 5 || t.Value.Key == 10 ? 8 : t.Value.Key == 3 ? 2 : t.Value.Key == 4 ? 4 : 1;
                f.Write(t.Key);
                f.Write(t.Value.Key);
                f.Write(value.Length / size);
                // Values of up to 4 bytes go inline, zero-padded to fill the 4-byte field; longer
                // ones get an offset into the area after the IFD.
                if (value.Length <= 4)
                {
                    f.Write(value);
                    f.Write(new byte[4 - value.Length]);
                }
                else
                {
                    f.Write(extra + (int)extraData.Length);
                    extraData.Write(value, 0, value.Length);
                    // Odd-length values get a pad byte so the next value starts on an even offset,
                    // matching the rounding in the strip offset sum.
                    if (value.Length % 2 == 1) extraData.WriteByte(0);
                }
            }
            // A next-IFD offset of 0 ends the chain after this single IFD.
            f.Write(0);
            f.Write(extraData.ToArray());
            // Row-major 16-bit samples: cells in even rows and even columns are the red sites of
            // the RGGB pattern at 3000 of 4095, and every other cell is 200.
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    f.Write((ushort)(y % 2 == 0 && x % 2 == 0 ? 3000 : 200));
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dng");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>
        /// A 60 x 40 Photoshop file (8-bit RGB, uncompressed) whose merged image is blue.
        /// </summary>
        internal static string MakePsd()
        {
            const int width = 60, height = 40;
            var file = new MemoryStream();
            var f = new BinaryWriter(file);
            // Photoshop files are big-endian, so multi-byte fields go most significant byte first
            // instead of through BinaryWriter's little-endian Write; bigEndian(40, 4) writes 00 00
            // 00 28.
            Action<int, int> bigEndian = (value, bytes) => { for (int i = bytes - 1; i >= 0; i--) f.Write((byte)(value >> (8 * i))); };
            f.Write(Encoding.ASCII.GetBytes("8BPS"));
            // Version 1, six reserved zero bytes, then a channel count of 3.
            bigEndian(1, 2);
            f.Write(new byte[6]);
            bigEndian(3, 2);
            bigEndian(height, 4);
            bigEndian(width, 4);
            // 8 bits per channel; the next field is the colour mode.
            bigEndian(8, 2);
            bigEndian(3, 2); // RGB
            bigEndian(0, 4); // colour mode data, image resources, layers: empty
            bigEndian(0, 4);
            bigEndian(0, 4);
            bigEndian(0, 2); // raw data, one plane a channel
            // Raw data is planar: 2400 red bytes, then 2400 green, then 2400 blue, so each pixel
            // is (20, 40, 230).
            foreach (byte value in new byte[] { 20, 40, 230 })
                for (int i = 0; i < width * height; i++)
                    f.Write(value);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".psd");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        /// <summary>
        /// xUnit creates a new instance for each test, so the trial is started before every one.
        /// </summary>
        public MediaTests()
        {
            // As the main window does at each start: expert features are open during the trial.
            TrialController.Instance.StartTrial();
        }

        [Fact]
        public void PdfOpensAsItsFirstPageAt300DpiAndKeepsItsAnnotationsInThePdf()
        {
            string pdf = MakePdf();

            var picture = PictureFactory.Default.CreatePictureRepresentation(pdf);
            Assert.IsType<PdfImage>(picture);
            // At 72 points per inch, 595 / 72 × 300 ≈ 2479.2 and 842 / 72 × 300 ≈ 3508.3, which
            // gives the whole-pixel size checked next.
            picture.PreLoad();
            // 595 x 842 points at 300 dpi.
            Assert.Equal(new Size(2479, 3508), picture.Contents.Size);
            // (1240, 1754) is the middle of the page, well inside the red fill; the loose
            // thresholds leave room for rendering and colour conversion.
            Color c = ((Bitmap)picture.Contents).GetPixel(1240, 1754);
            Assert.True(c.R > 200 && c.G < 60 && c.B < 60, c.ToString());

            // The layer ID is what the reopened picture is searched by.
            var layer = new Layer { ID = "layer-1", Name = "Review", Author = new Credentials("ann", "Ann Smith", "ann@example.org") };
            layer.Add(new Annotation { Type = AnnotationType.Box, Text = "page corner", RelativeX = 0.1, RelativeY = 0.1, RelativeWidth = 0.2, RelativeHeight = 0.2 });
            picture.Metadata.AddLayer(layer);
            // The representation created fresh from the same path has to read the layer back from
            // the saved file.
            picture.Save();

            var reopened = PictureFactory.Default.CreatePictureRepresentation(pdf);
            Assert.Contains("page corner", reopened.Metadata.Layers.Single(l => l.ID == "layer-1").Annotations.Select(a => a.Text));
        }

        [Fact]
        public void PsdOpensAsItsMergedImage()
        {
            var picture = PictureFactory.Default.CreatePictureRepresentation(MakePsd());

            Assert.IsType<PsdImage>(picture);
            Assert.Equal(new Size(60, 40), picture.Contents.Size);
            // (30, 20) is the centre; the exact colour matches the three planes MakePsd writes,
            // with no tolerance.
            Assert.Equal(Color.FromArgb(20, 40, 230), ((Bitmap)picture.Contents).GetPixel(30, 20));
        }

        [Fact]
        public void CameraRawFileOpensDecoded()
        {
            var picture = PictureFactory.Default.CreatePictureRepresentation(MakeDng());

            Assert.IsType<RawImage>(picture);
            Assert.Equal(new Size(64, 48), picture.Contents.Size);
            // The centre of the decoded image should come out red from the mosaic's strong red
            // sites.
            Color c = ((Bitmap)picture.Contents).GetPixel(32, 24);
            Assert.True(c.R > 200 && c.G < 100 && c.B < 100, c.ToString());
            // Hasselblad's RAW files are .3fr, as the codec registers them.
            Assert.True(PictureFactory.Default.IsSupportedFileType(".3fr"));
        }
    }
}
