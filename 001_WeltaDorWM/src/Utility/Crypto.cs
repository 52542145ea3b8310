/*
 * Turns strings into Base64 AES ciphertext and back with one fixed key and IV, and passes
 * licence-key computation on to QuaraVik.Common. Encrypt and Decrypt both go through Transform,
 * which differs only in whether it builds an encryptor or a decryptor.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WeltaDor.WM.Utility
{
	/// <summary>
	/// Encrypts the licence data kept in the registry and computes keys from an RPN formula.
	/// </summary>
	public class Crypto
	{
		/// <summary>
		/// Encrypt and Decrypt share these bytes, so text already stored by Encrypt only decrypts
		/// while they stay the same.
		/// </summary>
		private static readonly byte[] _Key = Encoding.ASCII.GetBytes("WeltaDor.WM.Utility.Crypto.Key!!");
		private static readonly byte[] _IV = Encoding.ASCII.GetBytes("WeltaDor.WM.IV!!");

		public static string Encrypt(string plainText)
		{
			// Base64 keeps the binary ciphertext storable as a plain registry string.
			return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(plainText), true));
		}

		public static string Decrypt(string cipherText)
		{
			return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(cipherText), false));
		}

		public static int GenerateKeyFromRPN(string name, string rpnString)
		{
			return QuaraVik.Common.GenerateKey(name, rpnString);
		}

		private static byte[] Transform(byte[] data, bool encrypt)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor(_Key, _IV) : aes.CreateDecryptor(_Key, _IV))
			using (MemoryStream stream = new MemoryStream())
			{
				// The CryptoStream must be disposed before ToArray, because disposing writes the
				// final padded block; reading the stream earlier would lose it.
				using (CryptoStream crypto = new CryptoStream(stream, transform, CryptoStreamMode.Write))
					crypto.Write(data, 0, data.Length);
				return stream.ToArray();
			}
		}
	}
}
