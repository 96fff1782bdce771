/*
 * Contract for turning payload strings into cipher text and back.
 */
using UnityEngine;

namespace Server
{
    public interface PayloadEncryptionProvider
    {
        string Encrypt(string plainText);

        string Decrypt(string cipherText);
    }
}
