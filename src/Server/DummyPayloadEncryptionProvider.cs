/*
 * Pass-through provider: both directions return the string unchanged, so responses are read as
 * plain text.
 */
namespace Server
{
    public class DummyPayloadEncryptionProvider : PayloadEncryptionProvider
    {
        public string Encrypt(string iOriginal)
        {
            return iOriginal;
        }

        public string Decrypt(string iBody)
        {
            return iBody;
        }
    }
}
