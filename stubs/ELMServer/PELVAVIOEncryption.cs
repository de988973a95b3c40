// Stand-in for the ELM server's encryption object (TNTCMN.PELVAVIOEncryption): AES with a key made
// from Key; Value is the encrypted text (base64, the IV first), DecryptedValue the plain text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TNTCMNLib
{
	public interface ITNTEncryption
	{
		string Key { get; set; }
		string Value { get; set; }
		object DecryptedValue { get; set; }
	}

	public class PELVAVIOEncryption : ITNTEncryption
	{
		public string Key { get; set; }
		public string Value { get; set; }

		private byte[] KeyBytes
		{
			get
			{
				using (SHA256 sha = SHA256.Create())
					return sha.ComputeHash(Encoding.UTF8.GetBytes(Key ?? ""));
			}
		}

		public object DecryptedValue
		{
			get
			{
				byte[] data = Convert.FromBase64String(Value ?? "");
				using (Aes aes = Aes.Create())
				{
					byte[] iv = new byte[16];
					Array.Copy(data, iv, 16);
					using (ICryptoTransform decryptor = aes.CreateDecryptor(KeyBytes, iv))
						return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 16, data.Length - 16));
				}
			}
			set
			{
				byte[] plain = Encoding.UTF8.GetBytes(Convert.ToString(value));
				using (Aes aes = Aes.Create())
				using (MemoryStream output = new MemoryStream())
				{
					aes.GenerateIV();
					output.Write(aes.IV, 0, aes.IV.Length);
					using (ICryptoTransform encryptor = aes.CreateEncryptor(KeyBytes, aes.IV))
					{
						byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
						output.Write(cipher, 0, cipher.Length);
					}
					Value = Convert.ToBase64String(output.ToArray());
				}
			}
		}
	}
}
