/*
 * Checks the exact bytes that PostData builds for a multipart/form-data body. Each part opens with
 * "--", PostData.boundary and CRLF. A text field carries only a Content-Disposition header, while
 * a file part adds filename and Content-Type. The body closes with CRLF, the boundary and "--".
 */
using System;
using System.Linq;
using System.Text;
using Annotate.Http;
using Xunit;

namespace Annotate.Tests
{
    public class HttpTests
    {
        [Fact]
        public void PostDataBuildsMultipartBodyWithFieldAndFilePart()
        {
            var data = new PostData();
            data.AddField("title", "Sunset");
            var picture = new byte[] { 0xFF, 0xD8, 0x00, 0x0A, 0xFF, 0xD9 };
            // Built with the current platform's separator, so that only the bare file name,
            // sunset.jpg, reaches the filename parameter.
            data.AddImageFile("photo", @"C:\pictures\sunset.jpg".Replace('\\', System.IO.Path.DirectorySeparatorChar), picture);

            var body = data.GetBuffer();
            var nl = "\r\n";
            var delimiter = "--" + PostData.boundary + nl;

            var head = Encoding.UTF8.GetBytes(
                delimiter + "Content-Disposition: form-data; name=\"title\"" + nl + nl + "Sunset" + nl +
                delimiter + "Content-Disposition: form-data; name=\"photo\"; filename=\"sunset.jpg\"" + nl +
                "Content-Type: image/jpeg" + nl + nl);
            var tail = Encoding.UTF8.GetBytes(nl + "--" + PostData.boundary + "--" + nl);
            // The file's raw bytes are followed by CRLF before the closing delimiter.
            var expected = head.Concat(picture).Concat(new byte[] { 13, 10 }).Concat(tail).ToArray();

            Assert.Equal(expected, body);
        }

        [Fact]
        public void EmptyPostDataHoldsOnlyTheClosingDelimiter()
        {
            var body = Encoding.UTF8.GetString(new PostData().GetBuffer());
            Assert.Equal("\r\n--" + PostData.boundary + "--\r\n", body);
        }
    }
}
