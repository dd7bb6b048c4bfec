// Stand-in for the hessiancsharp client library: the Hessian 1.0 wire format, written from the
// protocol's description. It writes a call ("c" 1 0, "m" method, arguments, "z") or a reply
// ("r" 1 0, value or fault, "z") and reads both back. Values: null, boolean, int, long,
// double, date, string, binary, list, map and reference. The stand-in licence server in
// stubs/Servers compiles this file too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace hessiancsharp.io
{
    public class HessianCall
    {
        public string Method;
        public List<object> Arguments = new List<object>();
    }

    /// <summary>
    /// A fault of a reply: its code ("ServiceException", "NoSuchMethodException" …), message
    /// and detail.
    /// </summary>
    public class HessianFault
    {
        public string Code;
        public string Message;
        public object Detail;
    }

    public class HessianWriter
    {
        readonly Stream stream;

        public HessianWriter(Stream stream)
        {
            this.stream = stream;
        }

        public void WriteCall(string method, object[] arguments)
        {
            stream.WriteByte((byte)'c');
            stream.WriteByte(1);
            stream.WriteByte(0);
            stream.WriteByte((byte)'m');
            var name = Encoding.UTF8.GetBytes(method);
            WriteLength(name.Length);
            stream.Write(name, 0, name.Length);
            foreach (var argument in arguments ?? new object[0])
                WriteObject(argument);
            stream.WriteByte((byte)'z');
        }

        public void WriteFault(HessianFault fault)
        {
            stream.WriteByte((byte)'r');
            stream.WriteByte(1);
            stream.WriteByte(0);
            stream.WriteByte((byte)'f');
            WriteString("code");
            WriteString(fault.Code);
            WriteString("message");
            WriteString(fault.Message);
            if (fault.Detail != null)
            {
                WriteString("detail");
                WriteObject(fault.Detail);
            }
            stream.WriteByte((byte)'z');
            stream.WriteByte((byte)'z');
        }

        public void WriteObject(object value)
        {
            if (value == null)
                stream.WriteByte((byte)'N');
            else if (value is bool)
                stream.WriteByte((byte)((bool)value ? 'T' : 'F'));
            else if (value is int || value is short || value is byte)
            {
                stream.WriteByte((byte)'I');
                WriteBigEndian(Convert.ToInt32(value), 4);
            }
            else if (value is long)
            {
                stream.WriteByte((byte)'L');
                WriteBigEndian((long)value, 8);
            }
            else if (value is double || value is float)
            {
                stream.WriteByte((byte)'D');
                WriteBigEndian(BitConverter.DoubleToInt64Bits(Convert.ToDouble(value)), 8);
            }
            else if (value is DateTime)
            {
                stream.WriteByte((byte)'d');
                WriteBigEndian(ToJavaTime((DateTime)value), 8);
            }
            else if (value is string)
                WriteString((string)value);
            else if (value is byte[])
            {
                var bytes = (byte[])value;
                stream.WriteByte((byte)'B');
                WriteLength(bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
            else if (value is IDictionary)
            {
                stream.WriteByte((byte)'M');
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    WriteObject(entry.Key);
                    WriteObject(entry.Value);
                }
                stream.WriteByte((byte)'z');
            }
            else if (value is IEnumerable)
            {
                stream.WriteByte((byte)'V');
                foreach (var item in (IEnumerable)value)
                    WriteObject(item);
                stream.WriteByte((byte)'z');
            }
            else
                throw new CHessianException("cannot write a " + value.GetType().FullName);
        }

        /// <summary>
        /// A string is sent in chunks of at most 0xFFFF characters: "s" for each chunk but the
        /// last, "S" for the last; the length counts UTF-16 characters.
        /// </summary>
        void WriteString(string text)
        {
            var at = 0;
            while (text.Length - at > 0xFFFF)
            {
                WriteChunk('s', text.Substring(at, 0xFFFF));
                at += 0xFFFF;
            }
            WriteChunk('S', text.Substring(at));
        }

        void WriteChunk(char tag, string chunk)
        {
            stream.WriteByte((byte)tag);
            WriteLength(chunk.Length);
            var bytes = Encoding.UTF8.GetBytes(chunk);
            stream.Write(bytes, 0, bytes.Length);
        }

        void WriteLength(int length)
        {
            WriteBigEndian(length, 2);
        }

        void WriteBigEndian(long value, int bytes)
        {
            for (var shift = (bytes - 1) * 8; shift >= 0; shift -= 8)
                stream.WriteByte((byte)(value >> shift));
        }

        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        internal static long ToJavaTime(DateTime time)
        {
            return (long)(time.ToUniversalTime() - epoch).TotalMilliseconds;
        }

        internal static DateTime FromJavaTime(long milliseconds)
        {
            return epoch.AddMilliseconds(milliseconds).ToLocalTime();
        }
    }

    public class HessianReader
    {
        readonly Stream stream;
        readonly List<object> references = new List<object>();

        public HessianReader(Stream stream)
        {
            this.stream = stream;
        }

        public HessianCall ReadCall()
        {
            Expect('c');
            ReadByte();
            ReadByte();
            var tag = ReadByte();
            while (tag == 'H')
            {
                ReadText(ReadLength());
                ReadObject();
                tag = ReadByte();
            }
            if (tag != 'm')
                throw new CHessianException("call without a method");
            var call = new HessianCall { Method = ReadText(ReadLength()) };
            while ((tag = ReadByte()) != 'z')
                call.Arguments.Add(ReadObject(tag));
            return call;
        }

        /// <summary>
        /// Reads a reply: its value, or a fault as a HessianFault.
        /// </summary>
        public object ReadReply()
        {
            Expect('r');
            ReadByte();
            ReadByte();
            var tag = ReadByte();
            while (tag == 'H')
            {
                ReadText(ReadLength());
                ReadObject();
                tag = ReadByte();
            }
            object result;
            if (tag == 'f')
            {
                var fields = ReadMapEntries();
                object value;
                result = new HessianFault
                {
                    Code = fields.TryGetValue("code", out value) ? value as string : null,
                    Message = fields.TryGetValue("message", out value) ? value as string : null,
                    Detail = fields.TryGetValue("detail", out value) ? value : null
                };
            }
            else
                result = ReadObject(tag);
            Expect('z');
            return result;
        }

        public object ReadObject()
        {
            return ReadObject(ReadByte());
        }

        object ReadObject(int tag)
        {
            switch (tag)
            {
                case 'N': return null;
                case 'T': return true;
                case 'F': return false;
                case 'I': return (int)ReadBigEndian(4);
                case 'L': return ReadBigEndian(8);
                case 'D': return BitConverter.Int64BitsToDouble(ReadBigEndian(8));
                case 'd': return HessianWriter.FromJavaTime(ReadBigEndian(8));
                case 's':
                case 'S':
                case 'x':
                case 'X':
                    return ReadString(tag);
                case 'b':
                case 'B':
                    return ReadBinary(tag);
                case 'V':
                    return ReadList();
                case 'M':
                    return ReadMap();
                case 'R':
                    return references[(int)ReadBigEndian(4)];
                default:
                    throw new CHessianException("unknown Hessian tag " + (tag < 0 ? "end of data" : ((char)tag).ToString()));
            }
        }

        string ReadString(int tag)
        {
            var text = new StringBuilder();
            while (true)
            {
                text.Append(ReadText(ReadLength()));
                if (tag == 'S' || tag == 'X')
                    return text.ToString();
                tag = ReadByte();
            }
        }

        byte[] ReadBinary(int tag)
        {
            var bytes = new MemoryStream();
            while (true)
            {
                var length = ReadLength();
                var chunk = ReadBytes(length);
                bytes.Write(chunk, 0, chunk.Length);
                if (tag == 'B')
                    return bytes.ToArray();
                tag = ReadByte();
            }
        }

        List<object> ReadList()
        {
            var list = new List<object>();
            references.Add(list);
            var tag = ReadByte();
            if (tag == 't')
            {
                ReadText(ReadLength());
                tag = ReadByte();
            }
            if (tag == 'l')
            {
                ReadBigEndian(4);
                tag = ReadByte();
            }
            while (tag != 'z')
            {
                list.Add(ReadObject(tag));
                tag = ReadByte();
            }
            return list;
        }

        Dictionary<object, object> ReadMap()
        {
            var map = new Dictionary<object, object>();
            references.Add(map);
            var tag = ReadByte();
            if (tag == 't')
            {
                ReadText(ReadLength());
                tag = ReadByte();
            }
            while (tag != 'z')
            {
                var key = ReadObject(tag) ?? "";
                map[key] = ReadObject();
                tag = ReadByte();
            }
            return map;
        }

        Dictionary<string, object> ReadMapEntries()
        {
            var map = new Dictionary<string, object>();
            int tag;
            while ((tag = ReadByte()) != 'z')
            {
                var key = Convert.ToString(ReadObject(tag));
                map[key] = ReadObject();
            }
            return map;
        }

        /// <summary>
        /// Reads a string of the given length in characters from its UTF-8 bytes.
        /// </summary>
        string ReadText(int characters)
        {
            var text = new StringBuilder(characters);
            while (text.Length < characters)
            {
                var first = ReadByte();
                if (first < 0)
                    throw new CHessianException("string cut short");
                int extra = first < 0x80 ? 0 : first < 0xE0 ? 1 : first < 0xF0 ? 2 : 3;
                int code = extra == 0 ? first : first & (0x3F >> extra);
                for (var i = 0; i < extra; i++)
                    code = (code << 6) | (ReadByte() & 0x3F);
                text.Append(char.ConvertFromUtf32(code));
            }
            return text.ToString();
        }

        int ReadLength()
        {
            return (int)ReadBigEndian(2);
        }

        long ReadBigEndian(int bytes)
        {
            long value = 0;
            for (var i = 0; i < bytes; i++)
            {
                var b = ReadByte();
                if (b < 0)
                    throw new CHessianException("number cut short");
                value = (value << 8) | (uint)b;
            }
            if (bytes == 4)
                return (int)value;
            if (bytes == 2)
                return (ushort)value;
            return value;
        }

        byte[] ReadBytes(int count)
        {
            var bytes = new byte[count];
            var at = 0;
            while (at < count)
            {
                var read = stream.Read(bytes, at, count - at);
                if (read <= 0)
                    throw new CHessianException("data cut short");
                at += read;
            }
            return bytes;
        }

        int ReadByte()
        {
            return stream.ReadByte();
        }

        void Expect(char tag)
        {
            var b = ReadByte();
            if (b != tag)
                throw new CHessianException("not a Hessian message: '" + tag + "' expected");
        }
    }
}
