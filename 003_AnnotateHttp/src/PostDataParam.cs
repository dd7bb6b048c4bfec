/*
 * Represents one multipart form part and renders its headers and content. Field parts carry a text
 * Value, and File parts send a text Value as file content. RawFile parts append a byte array after
 * the headers with no encoding. PostData calls GetBytes for each parameter and writes the boundary
 * lines itself, while Append renders text into a StringBuilder separately.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Annotate.Http
{
    public enum PostDataParamType
    {
        Field,
        File,
        RawFile
    }

    public class PostDataParam
    {
        public string Name;
        public string FileName;
        public string Value;
        public PostDataParamType Type { get; set; }
        public byte[] RawValue { get; set; }
        public string ContentType { get; set; }
        public string ContentDisposition { get; set; }

        public PostDataParam(string name, string value, PostDataParamType type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        /// <summary>
        /// Used for RawFile parts; Value stays null.
        /// </summary>
        public PostDataParam(string name, string filename, byte[] value, PostDataParamType type)
        {
            Name = name;
            RawValue = value;
            FileName = filename;
            Type = type;
        }

        public PostDataParam(string name, string filename, string value, PostDataParamType type)
        {
            Name = name;
            Value = value;
            FileName = filename;
            Type = type;
        }

        /// <summary>
        /// Writes text into sb only. The else branch covers both Field and RawFile, so a RawFile
        /// part gets form-data headers and its Value line rather than its bytes. A File part always
        /// gets a Content-Type line here.
        /// </summary>
        public void Append(StringBuilder sb)
        {
            if (Type == PostDataParamType.File)
            {
                sb.AppendLine("Content-Disposition: "+ (ContentDisposition ?? "file")+$"; name=\"{Name}\"; filename=\"{FileName}\"");
                sb.AppendLine("Content-Type: "+ (ContentType ?? "application/octet-stream"));
                sb.AppendLine();
                sb.AppendLine(Value);
            }
            else
            {
                sb.AppendLine($"Content-Disposition: form-data; name=\"{Name}\"");
                sb.AppendLine();
                sb.AppendLine(Value);
            }
        }

        public byte[] GetBytes(Encoding encoding)
        {
            StringBuilder sb = new StringBuilder();

            bool rawFile = false;
            switch (Type)
            {
                case PostDataParamType.File:
                    sb.AppendLine("Content-Disposition: "+ (ContentDisposition ?? "file")+$"; name=\"{Name}\"; filename=\"{FileName}\"");

                    // A File part whose Value is null or empty gets no Content-Type line.
                    if (!string.IsNullOrEmpty(Value))
                    {
                        sb.AppendLine("Content-Type: "+ (ContentType ?? "application/octet-stream"));
                    }

                    sb.AppendLine();
                    sb.AppendLine(Value);
                    break;
                case PostDataParamType.RawFile:
                    // ContentDisposition falls back to "file"; PostData.AddRawFile sets it to
                    // "form-data".
                    sb.AppendLine("Content-Disposition: "+ (ContentDisposition ?? "file") +$"; name=\"{Name}\"; filename=\"{FileName}\"");
                    sb.AppendLine("Content-Type: "+ (ContentType ?? "application/octet-stream"));
                    sb.AppendLine();
                    // The headers end with the blank line, and the raw bytes are joined after
                    // encoding below.
                    rawFile = true;
                    break;
                case PostDataParamType.Field:
                    // For name "a" and value "x" this yields the line Content-Disposition:
                    // form-data; name="a", then a blank line, then "x", each ended by CR LF.
                    sb.AppendLine($"Content-Disposition: form-data; name=\"{Name}\"");
                    sb.AppendLine();
                    sb.AppendLine(Value);
                    break;
            }

            // The encoding applies to headers and text values only; RawValue goes into the body
            // unchanged. AppendLine gives LF under Mono: every line end becomes CR LF, as a
            // browser sends form data.
            var buffer = encoding.GetBytes(Regex.Replace(sb.ToString(), "\r?\n", "\r\n"));
            if (rawFile)
            {
                // The result is the headers, then the raw bytes, then CR LF, so the next boundary
                // line starts on its own line.
                var conc = ByteUtil.ConcatArrays(buffer, RawValue);
                return ByteUtil.ConcatArrays(conc, new byte[] { 13, 10 });
            }

            // Text values go through the same line-end rewrite, so a bare LF inside Value is sent
            // as CR LF.
            return buffer;
        }
    }
}
