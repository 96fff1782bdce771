/*
 * Hands out EncryptionProvider instances, which here are always AES128Internal.
 */
namespace Common.Security
{
	public static class Encryption
	{
		private static string SYSTEM_KEY = "YOUR_SYSTEM_SHARED_SECRET";//This is the SharedSecret of a system.
		public static readonly byte[] DefaultSalt = System.Text.Encoding.ASCII.GetBytes("YOUR_DEFAULT_SALT");
		static EncryptionProvider _defaultProvider;

		/// <summary>
		/// Created on the first call from SYSTEM_KEY and DefaultSalt, then shared by every later
		/// caller.
		/// </summary>
		public static EncryptionProvider GetDefaultProvider()
		{
			if (_defaultProvider == null)
			{
				_defaultProvider = Create(SYSTEM_KEY, DefaultSalt);
			}
			return _defaultProvider;
		}
		
		public static EncryptionProvider Create(string systemID)
		{
			return Create(systemID, DefaultSalt);
		}
			
		public static EncryptionProvider Create(string systemID, byte[] initVector)
		{
			return new AES128Internal(systemID, initVector);
		}

		/// <summary>
		/// The bytes go to the provider unchanged, so the key and IV must already have sizes that
		/// Aes accepts.
		/// </summary>
		public static EncryptionProvider Create(byte[] key, byte[] initVector)
		{
			return new AES128Internal(key, initVector);
		}
	}
}
