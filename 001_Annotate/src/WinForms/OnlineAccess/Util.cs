/*
 * Reads drag-and-drop formats from DragEventArgs as text and shortens host names to their
 * registrable part. All ExtractString overloads end in the stream-reading one, which falls back to
 * Encoding.Default. Some overloads also trim characters, such as the trailing nulls of URL
 * formats.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Annotate.WinForms.OnlineAccess
{
    public class Util
    {
        public static string ExtractString(DragEventArgs e, string dataFormat, params char[] trimChars)
        {
            return ExtractString(e, dataFormat, Encoding.Default, trimChars);
        }

        public static string ExtractString(DragEventArgs e, string dataFormat, Encoding encoding, params char[] trimChars)
        {
            string s = ExtractString(e, dataFormat, encoding);
            return s.Trim(trimChars);
        }

        public static string ExtractString(DragEventArgs e, string dataFormat)
        {
            return ExtractString(e, dataFormat, (Encoding)null);
        }

        public static string ExtractString(DragEventArgs e, string dataFormat, Encoding encoding)
        {
            string data;
            // The data must be a MemoryStream; both stream and reader are disposed once the text
            // is read.
            using (var stream = (MemoryStream)e.Data.GetData(dataFormat))
            using (var streamReader = new StreamReader(stream, encoding ?? Encoding.Default))
            {
                data = streamReader.ReadToEnd();
            }
            return data;
        }

        public static string ExtractTLD(System.Uri uri)
        {
            return ExtractTLD(uri.Host);
        }

        public static string ExtractTLD(string hostname)
        {
            string[] strings = hostname.Split('.');

            if (strings.Length >= 2)
            {
                if (!hostname.EndsWith(".uk"))
                {
                    return string.Join(".", strings, strings.Length - 2, 2);
                }
                else if (strings.Length >= 3)
                {
                    return string.Join(".", strings, strings.Length - 3, 3);
                }
            }

            return hostname;
        }
    }
}
