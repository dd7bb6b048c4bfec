/*
 * Hashes a password as the MD5 of its UTF-16 little-endian bytes. Checks a password by hashing it
 * the same way and comparing the bytes with a stored hash.
 */
using System.Security.Cryptography;
using System.Text;

namespace Annotate.Core.Util
{
	public static class HashProvider
	{
		static readonly MD5CryptoServiceProvider hashProvider;
		static HashProvider()
		{
			hashProvider = new MD5CryptoServiceProvider();
			hashProvider.Initialize();
		}

		public static byte[] HashPassword(string password)
		{
			byte[] unicode = Encoding.Unicode.GetBytes(password);

			return hashProvider.ComputeHash(unicode);
		}

		public static bool IsCorrectPassword(string password, byte[] hash)
		{
			byte[] passHash = HashPassword(password);

			// Hashes of different length never match; otherwise the first differing byte returns
			// false.
			if(passHash.Length != hash.Length)
			{
			    return false;				
			}

			for(var i = 0; i < passHash.Length; i++)
			{
				if(passHash[i] != hash[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
