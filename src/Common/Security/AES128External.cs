/*
 * Encrypts and decrypts byte arrays through the native routine LQAES128Service, using the key and
 * IV stored by SetKeyAndIv. Both directions share Crypt, which pins the managed buffers so the
 * native side can read and write them, and turns a negative return into a CryptographicException.
 */
using Common.Util;
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace Common.Security
{
    public class AES128External : EncryptionProvider
    {
		byte[] _key;
		byte[] _iv;
		
		[DllImport("__Internal")]
		private static extern int LQAES128Service(int decrypt, 
												  IntPtr inData, 
												  int inLength, 
												  IntPtr outData, 
												  int outLength, 
												  IntPtr key, 
												  int keyLength, 
												  IntPtr iv);
		
		public AES128External(string systemID, byte[] IV) 
			: base(systemID, IV)
		{
		}

		public AES128External(byte[] key, byte[] IV) : base(key, IV) {}

		protected override void SetKeyAndIv(byte[] keyBytes, byte[] ivBytes)
		{
			_key = keyBytes;
			_iv = ivBytes;
		}
		
		public override byte[] Encrypt(byte[] toEncryptBytes)
		{
			return Crypt(0, toEncryptBytes);
		}
		
		public override byte[] Decrypt(byte[] toDecryptBytes)
		{
			return Crypt(1, toDecryptBytes);
		}

		//byte 0 is encrypt, byte 1 is decrypt
		byte[] Crypt(int operation, byte[] data)
		{
			int outResultLength;
			// The output buffer is one 16-byte block larger than the input to leave room for
			// growth; for example, 20 bytes in gives a 36-byte buffer.
			int outputSize = data.Length+16;
			byte[] outBytes = new byte[outputSize];
			GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
			GCHandle outHandle = GCHandle.Alloc(outBytes, GCHandleType.Pinned);
			GCHandle keyHandle = GCHandle.Alloc(_key, GCHandleType.Pinned);
			GCHandle ivHandle = GCHandle.Alloc(_iv, GCHandleType.Pinned);
			
			outResultLength = LQAES128Service(operation, dataHandle.AddrOfPinnedObject(), 
											  data.Length, 
		                                      outHandle.AddrOfPinnedObject(), 
		                                      outBytes.Length,
		                                      keyHandle.AddrOfPinnedObject(),
		                                      _key.Length,
		                                      ivHandle.AddrOfPinnedObject());
			// Handles are released straight after the call, since pinned buffers stop the garbage
			// collector from moving them.
			dataHandle.Free();
			outHandle.Free();
			keyHandle.Free();
			ivHandle.Free();
			if (outResultLength < 0)
			{
				throw new CryptographicException("In AES128 CryptoTransform, error:" + outResultLength);
			}
			// The native return is the number of bytes written, and only that many are copied out;
			// a return of 32 for a 36-byte buffer keeps the first 32 bytes.
			byte[] result = new byte[outResultLength];
			Array.Copy(outBytes, result, outResultLength);
			return result;
		}
    }
}
