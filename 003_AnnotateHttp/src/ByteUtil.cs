/*
 * Byte-array helpers for raw HTTP handling: finding a byte sequence such as the CR LF CR LF header
 * terminator, reading a socket until it goes quiet, splitting CR LF lines out of a buffer, and
 * copying or joining arrays. All methods are static and keep no state, and each result is a
 * freshly allocated array or value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Annotate.Http
{
    class ByteUtil
    {
        /// <summary>
        /// Returns a new array holding contentStart followed by rest; for example, lengths 3 and 2
        /// give a 5-byte array. Neither input is modified.
        /// </summary>
        public static byte[] ConcatArrays(byte[] contentStart, byte[] rest)
        {
            byte[] result = new byte[contentStart.Length + rest.Length];
            Array.Copy(contentStart, 0, result, 0, contentStart.Length);
            Array.Copy(rest, 0, result, contentStart.Length, rest.Length);
            return result;
        }

        /// <summary>
        /// Looks for CR LF CR LF, the blank line that ends HTTP headers.
        /// </summary>
        public static bool ContainsHeaderEnd(byte[] buffer)
        {
            return (FindIndexOf(buffer, new byte[] { 13, 10, 13, 10 }) >= 0);
        }

        /// <summary>
        /// Gives the offset of the first CR of the blank line, so the body begins four bytes later.
        /// Returns -1 when the terminator is absent.
        /// </summary>
        public static int FindIndexOfHeaderEnd(byte[] buffer)
        {
            return FindIndexOf(buffer, new byte[] { 13, 10, 13, 10 });
        }

        /// <summary>
        /// Scans each position that matches the first pattern byte and compares the rest in place.
        /// If a candidate would run past the buffer end, the method returns -1 at once, because no
        /// later start could fit either.
        /// </summary>
        public static int FindIndexOf(byte[] buffer, byte[] bytes)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                if (buffer[i] == bytes[0])
                {
                    var found = true;
                    for (int j = 0; j < bytes.Length; j++)
                    {
                        if (i+j >= buffer.Length)
                            return -1;

                        if (buffer[i + j] != bytes[j])
                        {
                            found = false;
                            break;
                        }
                    }
                    if (found)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Collects everything received until a one-second poll (the timeout is in microseconds)
        /// sees no data, or until Receive returns 0 because the peer closed the connection.
        /// </summary>
        public static byte[] ReadToEnd(Socket source) {
            using (var responseStream = new MemoryStream()) {
                var buffer = new byte[65536];
                var totalRead = 0;
                int read;
                do {
                    if (source.Poll(1000000, SelectMode.SelectRead)) {
                        read = source.Receive(buffer, SocketFlags.None);
                    }
                    else {
                        read = 0;
                    }
                    if (read > 0) {
                        totalRead += read;
                        responseStream.Write(buffer, 0, read);
                    }
                } while (read > 0);
                return responseStream.ToArray();
            }
        }

        /// <summary>
        /// Returns the byte count of the line starting at position, without its CR LF, and puts the
        /// decoded text in line. For "AB\r\n" at 0 it returns 2 and "AB". A CR LF right at position
        /// gives 0 and "". When fewer than two bytes follow, the rest of the buffer is taken as the
        /// line.
        /// </summary>
        public static int ReadLine(byte[] buffer, int position, Encoding encoding, out string line)
        {
            var arr = new List<byte>();
            if (position + 1 < buffer.Length && buffer[position] == 13 && buffer[position + 1] == 10)
            {
                line = "";
                return 0;
            }
            for (int i = position; i < buffer.Length; i++)
            {
                arr.Add(buffer[i]);
                if (i + 2 >= buffer.Length)
                {
                    line = encoding.GetString(arr.ToArray());
                    return (i - position) + 1;
                }
                if (buffer[i+1] == 13 && buffer[i+2] == 10)
                {
                    line = encoding.GetString(arr.ToArray());
                    return (i - position) + 1;
                }
            }
            line = "";
            return 0;
        }

        public static byte[] SubArray(byte[] bytes, int position, int length)
        {
            var result = new byte[length];
            Array.Copy(bytes, position, result, 0, length);
            return result;
        }
    }
}
