using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using GhostscriptSharp;
using GhostscriptSharp.Settings;
using Xunit;

namespace Annotate.Tests
{
    public class MediaTests
    {
        /// <summary>
        /// A one-page PDF (A4) whose page is filled with red: a plain PDF 1.4 file with a correct
        /// cross-reference table.
        /// </summary>
        internal static string MakePdf()
        {
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R >>",
                "<< /Length 30 >>\nstream\n1 0 0 rg 0 0 595 842 re f\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
            }
            int xref = pdf.Length;
            pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Length + 1);
            foreach (int offset in offsets)
                pdf.AppendFormat("{0:D10} 00000 n \n", offset);
            pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Length + 1, xref);
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
            return path;
        }

        [Fact]
        public void GhostscriptRendersPageOneOfAPdfAsA300DpiJpeg()
        {
            string pdf = MakePdf();
            string jpeg = Path.ChangeExtension(pdf, ".jpg");
            var settings = new GhostscriptSettings
            {
                Device = GhostscriptDevices.jpeg,
                Page = new GhostscriptPages { Start = 1, End = 1 },
                Resolution = new Size(300, 300),
                Size = new GhostscriptPageSize { Native = GhostscriptPageSizes.a4 }
            };

            GhostscriptWrapper.GenerateOutput(pdf, jpeg, settings);

            using (var image = new Bitmap(jpeg))
            {
                // 595 x 842 points at 300 dpi.
                Assert.Equal(new Size(2479, 3508), image.Size);
                Assert.Equal(300, (int)image.HorizontalResolution);
                Color c = image.GetPixel(1240, 1754);
                Assert.True(c.R > 200 && c.G < 60 && c.B < 60, c.ToString());
            }
        }
    }
}
