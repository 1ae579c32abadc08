/*
 * MD5 returns the lower-case 32-digit hex digest of UTF-8 text. Encrypt and Decrypt use DES with a
 * key derived from that digest and exchange ciphertext as upper-case hex, so Decrypt accepts
 * exactly what Encrypt returns.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace DorsaVo.BaseCom.Util
{
	public class PwdTools
	{
		public static string MD5(string Str)
		{
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] t = md5.ComputeHash(Encoding.UTF8.GetBytes(Str));
			StringBuilder sb = new StringBuilder(32);
			for (int i = 0; i < t.Length; i++)
			{
				// The "x" format drops a leading zero, so PadLeft restores two digits; for
				// example, 0x0a becomes "0a".
				sb.Append(t[i].ToString("x").PadLeft(2, '0'));
			}
			return sb.ToString();
		}
		public static string Encrypt(string sInputString, string sKey)
		{
			// The first 8 hex characters of the key's digest become 8 ASCII bytes, used as both
			// the DES key and the IV.
			sKey = PwdTools.MD5(sKey).Substring(0, 8);
			byte[] data = Encoding.UTF8.GetBytes(sInputString);
			DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
			DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			ICryptoTransform desencrypt = DES.CreateEncryptor();
			byte[] result = desencrypt.TransformFinalBlock(data, 0, data.Length);
			return BitConverter.ToString(result).Replace("-", "");
		}
		public static string Decrypt(string sInputString, string sKey)
		{
			sKey = PwdTools.MD5(sKey).Substring(0, 8);
			// Each pair of hex digits becomes one byte, so "3F" becomes 63. An odd final digit is
			// ignored, and a non-hex pair throws FormatException.
			int len = sInputString.Length / 2;
			byte[] inputByteArray = new byte[len];
			for (int x = 0; x < len; x++)
			{
				inputByteArray[x] = byte.Parse(sInputString.Substring(x * 2, 2), NumberStyles.HexNumber);
			}
			DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
			DES.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			DES.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			ICryptoTransform desencrypt = DES.CreateDecryptor();
			byte[] result = desencrypt.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);
			return Encoding.UTF8.GetString(result);
		}
	}
}
