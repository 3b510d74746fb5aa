using System.Security.Cryptography;
using System.Text;

namespace Calnorex.Commons.Utils.Cryptography
{
	public static class CryptoHelper
	{
		/// <summary>
		/// The MD5 digest of data as lower case hexadecimal, 32 characters.
		/// </summary>
		public static string ComputeMd5(byte[] data)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(data);
				var hex = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
				{
					hex.Append(b.ToString("x2"));
				}
				return hex.ToString();
			}
		}
	}
}
