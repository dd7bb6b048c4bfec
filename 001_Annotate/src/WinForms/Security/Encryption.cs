/*
 * Encrypts and decrypts strings with a password. The password and the shared salt feed
 * Rfc2898DeriveBytes (PBKDF2), which yields a 32-byte key and a 16-byte IV for Rijndael with PKCS7
 * padding. The public string methods convert between text, UTF-16 bytes and Base64, and delegate
 * to the private byte-array overloads. They turn any failure into an ApplicationException that
 * carries the original exception.
 */
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;

namespace Annotate.WinForms.Security
{
    public class Encryption
    {
        /// <summary>
        /// Both public methods derive with this same salt; a different salt on either side gives a
        /// different key and IV, and decryption then fails.
        /// </summary>
        private static readonly byte[] saltBytes = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

        public static string Encrypt(string clearText, string password)
        {
            try
            {
                // Unicode is UTF-16, so each char becomes two bytes. For example, "ab" gives 4
                // bytes, PKCS7 pads them to one 16-byte block, and that block becomes 24 Base64
                // characters.
                byte[] clearBytes = System.Text.Encoding.Unicode.GetBytes(clearText);
                var pdb = new Rfc2898DeriveBytes(password, saltBytes);
                // The derived stream is read in order: the first 32 bytes are the key and the next
                // 16 are the IV. Decrypt reads them in the same order, so the same password
                // reproduces both.
                byte[] encryptedData = Encrypt(clearBytes,
                         pdb.GetBytes(32), pdb.GetBytes(16));
                return Convert.ToBase64String(encryptedData);
            }
            catch (Exception e)
            {
                throw new ApplicationException("Invalid TC", e);
            }
        }

        public static string Decrypt(string cipherText, string password)
        {
            try
            {
                // Input that is not valid Base64 throws FormatException here, which the catch
                // wraps.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                var pdb = new Rfc2898DeriveBytes(password, saltBytes);
                byte[] decryptedData = Decrypt(cipherBytes,
                         pdb.GetBytes(32), pdb.GetBytes(16));
                return System.Text.Encoding.Unicode.GetString(decryptedData);
            }
            catch (Exception e)
            {
                // A wrong password normally fails the padding check in FlushFinalBlock and is
                // rethrown here.
                throw new ApplicationException("Invalid TC", e);
            }
        }

        static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
        {
            using (var ms = new MemoryStream())
            {
                using (var alg = Rijndael.Create())
                {
                    alg.Key = key;
                    // A 16-byte IV matches Rijndael's default 128-bit block size.
                    alg.IV = iv;
                    alg.Padding = PaddingMode.PKCS7;
                    using (var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearData, 0, clearData.Length);
                        // Writes the padded final block; without it the last block would be
                        // missing from ms.
                        cs.FlushFinalBlock();
                    }
                }
                // ToArray still works after the CryptoStream's disposal has closed ms.
                return ms.ToArray();
            }
        }

        static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
        {
            using (var ms = new MemoryStream())
            {
                using (var alg = Rijndael.Create())
                {
                    alg.Key = key;
                    alg.IV = iv;
                    alg.Padding = PaddingMode.PKCS7;
                    using (var cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherData, 0, cipherData.Length);
                        // Processes the last block and strips the PKCS7 padding.
                        cs.FlushFinalBlock();
                    }
                }
                return ms.ToArray();
            }
        }
    }
}
