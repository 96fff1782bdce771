/*
 * Base class for the AES providers. It turns a string secret or a raw key into the key and IV
 * passed to the subclass's SetKeyAndIv, and wraps the byte-array Encrypt and Decrypt with UTF-8
 * and Base64 conversions for strings.
 */
using System;
using Common.Util;
using System.Text;
using System.Security.Cryptography;

namespace Common.Security
{
    public abstract class EncryptionProvider
    {
        #region Members
        protected static int KeySize;
        protected static int IvSize;
        protected static int IterationCount;
        #endregion

        #region constructors
        public EncryptionProvider(string systemID, byte[] initVector)
        {
			// PBKDF2 with 1000 iterations, using initVector as the salt. Successive GetBytes calls
			// continue one stream, so the IV is the 16 bytes after the 32-byte key, and the same
			// systemID and salt always give the same pair.
			Rfc2898DeriveBytes deriver = new Rfc2898DeriveBytes(systemID, initVector, 1000);
			SetKeyAndIv(deriver.GetBytes(32), deriver.GetBytes(16));
        }

		public EncryptionProvider(byte[] key, byte[] initVector)
        {
			SetKeyAndIv(key, initVector);
        }
        #endregion

        #region abstract methods
		/// <summary>
		/// Called from the base constructors before any derived constructor body runs, so
		/// subclasses set up their cipher here rather than in their own constructors.
		/// </summary>
		protected abstract void SetKeyAndIv(byte[] keyBytes, byte[] ivBytes);
        public abstract byte[] Encrypt(byte[] toEncryptBytes);
        public abstract byte[] Decrypt(byte[] toDecryptBytes);
        #endregion

        #region public methods
        public string Encrypt(string toEncrypt)
        {
            //prepare
            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
            //encrypt
            return System.Convert.ToBase64String(this.Encrypt(toEncryptArray));
        }

        public string Decrypt(string toDecrypt)
        {
            byte[] toDecryptArray;
            //prepare
            try
            {
                toDecryptArray = System.Convert.FromBase64String(toDecrypt);
            } 
            catch(Exception ex)
            {
				// Input that is not valid Base64 is logged and returned unchanged, so plain text
				// passes through Decrypt.
				Logger.LogWarning("Error encountered while decrypting: " + ex.Message, LoggerCategory.NO_CATEGORY);
                return toDecrypt;
            }
            //decrypt
            return System.Text.Encoding.UTF8.GetString(this.Decrypt(toDecryptArray));
        }
        
		public byte[] EncryptToBytes(string toEncrypt)
		{
			//prepare
			byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
			//encrypt
			return this.Encrypt(toEncryptArray);
		}
		
		public string DecryptToString(byte[] toDecrypt)
		{
            return System.Text.Encoding.UTF8.GetString(this.Decrypt(toDecrypt));
		}

        #endregion
    }
}
