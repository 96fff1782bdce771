/*
 * Encrypts a string under a fresh random key and IV and packs both with the ciphertext into one
 * Base64 string; decryption unpacks the same layout. The layout is 32 key bytes, then the
 * ciphertext, then 16 IV bytes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Common.Security;

namespace Server
{
    public class DefaultPayloadEncryptionProvider : PayloadEncryptionProvider
    {
        static int KEY_SIZE = 32;
        static int IV_SIZE = 16;
        /// <summary>
        /// One static generator is shared by all instances and calls.
        /// </summary>
        static RNGCryptoServiceProvider _rnd = new RNGCryptoServiceProvider();

        public string Encrypt(string body)
        {
            byte[] key = new byte[KEY_SIZE];
            byte[] iv = new byte[IV_SIZE];
            byte[] input = Encoding.UTF8.GetBytes(body);

            // A new key and IV on each call, so encrypting the same body twice gives different
            // output.
            _rnd.GetBytes(key);
            _rnd.GetBytes(iv);

            EncryptionProvider enc = Encryption.Create(key, iv);
            byte[] result = enc.Encrypt(input);
            byte[] output = new byte[key.Length + result.Length + iv.Length];

            // Copy key, body and IV to output.
            Array.Copy(key, 0, output, 0, key.Length);
            // The ciphertext follows the key and the IV goes last; for example 48 ciphertext bytes
            // give a 96-byte output before Base64.
            Array.Copy(result, 0, output, key.Length, result.Length);
            Array.Copy(iv, 0, output, key.Length + result.Length, iv.Length);

            return Convert.ToBase64String(output);
        }

        public string Decrypt(string body)
        {
            byte[] input = Convert.FromBase64String(body);

            // copy key, data and IV from input
            byte[] key = new byte[KEY_SIZE];
            byte[] iv = new byte[IV_SIZE];
            // The ciphertext is whatever lies between key and IV; a decoded input under 48 bytes
            // gives a negative length, and the allocation throws OverflowException.
            byte[] data = new byte[input.Length - key.Length - iv.Length];
            Array.Copy(input, 0, key, 0, key.Length);
            Array.Copy(input, key.Length, data, 0, data.Length);
            Array.Copy(input, key.Length + data.Length, iv, 0, iv.Length);

            EncryptionProvider encService = Encryption.Create(key, iv);

            return encService.DecryptToString(data);
        }
    }
}
