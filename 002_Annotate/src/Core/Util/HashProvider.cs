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

			byte[] hash = hashProvider.ComputeHash(unicode);

			return hash;
		}

		public static bool IsCorrectPassword(string password, byte[] hash)
		{
			byte[] passHash = HashPassword(password);

			if(passHash.Length != hash.Length)
			{
			    return false;				
			}

			for(var i = 0; i < passHash.Length; i++)
			{
				var p = passHash[i];
				var h = hash[i];

				if(p != h)
				{
					return false;
				}
			}

			return true;
		}
	}
}
