/*
 * Encrypts and decrypts with the .NET Aes class, configured once in SetKeyAndIv with the given
 * key, IV and PKCS7 padding.
 */
using System.IO;
using Common.Util;
using System.Security.Cryptography;


namespace Common.Security
{
	public class AES128Internal : EncryptionProvider
	{
		Aes _myAes;
		
        public AES128Internal(string systemID, byte[] IV) : base(systemID, IV)
		{
		}

		public AES128Internal(byte[] key, byte[] IV) : base(key, IV) {}

		protected override void SetKeyAndIv(byte[] keyBytes, byte[] ivBytes)
		{
			_myAes = Aes.Create();
			if (_myAes != null)
			{
				_myAes.Key = keyBytes;
				_myAes.IV = ivBytes;
				_myAes.Padding = PaddingMode.PKCS7;
			}
			else
			{
				Logger.LogError("Failed to create AES encryption instance!", LoggerCategory.NO_CATEGORY);
			}
		}
		
		public override byte[] Encrypt(byte[] toEncryptBytes)
		{
			return Crypt(toEncryptBytes, _myAes.CreateEncryptor());
		}
		
		public override byte[] Decrypt(byte[] toDecryptBytes)
		{
			return Crypt(toDecryptBytes, _myAes.CreateDecryptor());
        }

        byte[] Crypt(byte[] data, ICryptoTransform cryptor)
        {
			using (var memoryStream = new MemoryStream())
			using (var cryptoStream = new CryptoStream(memoryStream, cryptor, CryptoStreamMode.Write))
			{
				cryptoStream.Write(data, 0, data.Length);
				// Close must come before ToArray because it flushes the final padded block, and
				// ToArray still works on a closed MemoryStream. With PKCS7 padding, both 20 and 16
				// bytes encrypt to 32.
				cryptoStream.Close();
				return memoryStream.ToArray();
			}
        }
	}
}
