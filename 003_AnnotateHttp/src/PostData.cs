/*
 * Builds a multipart/form-data body from an ordered list of parameters. Each part is rendered by
 * PostDataParam.GetBytes after its boundary line, and the body closes with the final
 * "--boundary--" line. The Encoding property, UTF-8 by default, applies to the boundary lines,
 * headers and text values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Annotate.Http
{
    public class PostData
    {
        public Encoding Encoding { get; set; }

        public List<PostDataParam> Parameters { get; private set; }

        /// <summary>
        /// Static and shared by every instance and by MultiPartWebRequest's Content-Type header, so
        /// a change here affects both.
        /// </summary>
        public static string boundary = "----WebKitFormBoundary+fmUTPUUPw7JaVHH";

        public PostData() {
            Parameters = new List<PostDataParam>();
            Encoding = Encoding.UTF8;
        }

        public byte[] GetBuffer() {
           return GetBuffer(Encoding);
        }

        public byte[] GetBuffer(Encoding encoding) {
            using (var ms = new MemoryStream()) {
                // Only Write(byte[]) is used, which adds no length prefix, so the writer's own
                // encoding does not change the output.
                using (var writer = new BinaryWriter(ms, encoding)) {
                    foreach (var p in Parameters) {
                        // Every part begins with "--" plus the boundary on its own line, ended by
                        // CR LF on every system as multipart requires.
                        writer.Write(encoding.GetBytes("--" + boundary + "\r\n"));
                        var paramData = p.GetBytes(encoding);
                        writer.Write(paramData);
                    }
                    writer.Write(encoding.GetBytes($"\r\n--{boundary}--\r\n"));
                }

                // ToArray still works here after disposing the writer has closed the stream.
                return ms.ToArray();
            }
        }

        public void AddField(String key, String value) {
            Parameters.Add(new PostDataParam(key, value, PostDataParamType.Field));
        }

        public void AddImageFile(String name, String fileName, Byte[] contents) {
            // Always labels the file image/jpeg, whatever its bytes are.
            AddRawFile(name, fileName, contents, "image/jpeg");
        }

        public void AddRawFile(String name, String fileName, Byte[] contents, string contentType) {
            // Only the last path segment is sent, so "dir/a.jpg" becomes "a.jpg".
            Parameters.Add(new PostDataParam(name, Path.GetFileName(fileName), contents, PostDataParamType.RawFile)
            {
                ContentType = contentType,
                ContentDisposition = "form-data"
            });
        }
    }
}
