using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Security.Cryptography;

namespace EncryptString
{
	/// <summary>
	/// Output layout is Base64 of 32 salt bytes, then 32 IV bytes, then the CBC ciphertext; Decrypt
	/// depends on exactly this order.
	/// </summary>
	public static class StringCipher
	{
		// This constant determines the number of iterations for the password bytes generation function.
		private const int DerivationIterations = 1000;

		// This constant is used to determine the keysize of the encryption algorithm in bits.
		// We divide this by 8 within the code below to get the equivalent number of bytes.
		private const int Keysize = 256;

		/// <summary>
		/// Encrypts the given plaintext using the given passphrase.
		/// </summary>
		public static string Encrypt (string plainText, string passPhrase)
		{
			// Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
			// so that the same Salt and IV values can be used when decrypting.
			byte[] saltStringBytes = Generate256BitsOfRandomEntropy ();
			// The IV is 32 bytes because the block size below is 256 bits, not the usual 128-bit
			// AES block.
			byte[] ivStringBytes = Generate256BitsOfRandomEntropy ();
			byte[] plainTextBytes = Encoding.UTF8.GetBytes (plainText);
			// PBKDF2 with a fresh salt per call, so the same text and passphrase give a different
			// key and output every time.
			Rfc2898DeriveBytes password = new Rfc2898DeriveBytes (passPhrase, saltStringBytes, DerivationIterations);
            // 256 / 8 = 32 key bytes.
            byte[] keyBytes = password.GetBytes (Keysize / 8);
            
            using (RijndaelManaged symmetricKey = new RijndaelManaged ()) {
				// Must match the decrypting side; a 256-bit block makes this Rijndael rather than
				// standard AES, and the IV length must equal the block size.
				symmetricKey.BlockSize = 256;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor (keyBytes, ivStringBytes)) {
					using (MemoryStream memoryStream = new MemoryStream ()) {
						using (CryptoStream cryptoStream = new CryptoStream (memoryStream, encryptor, CryptoStreamMode.Write)) {
							cryptoStream.Write (plainTextBytes, 0, plainTextBytes.Length);
							// Writes the final padded block; without it the last block is missing
							// from the ciphertext.
							cryptoStream.FlushFinalBlock ();
							// Create the final bytes as a concatenation of the random salt bytes, the random iv bytes and the cipher bytes.
							var CipherTextBytes = saltStringBytes;
							CipherTextBytes = CipherTextBytes.Concat (ivStringBytes).ToArray ();
							CipherTextBytes = CipherTextBytes.Concat (memoryStream.ToArray ()).ToArray ();
							memoryStream.Close ();
                            cryptoStream.Close ();
                            return System.Convert.ToBase64String(CipherTextBytes);
						}
					}
				}
			}
		}

		/// <summary>
		/// Decrypts the given ciphertext using the given passphrase.
		/// </summary>
		public static string Decrypt (string cipherText, string passPhrase)
		{
			// Get the complete stream of bytes that represent:
			// [32 bytes of Salt] + [32 bytes of IV] + [n bytes of CipherText]
			byte[] cipherTextBytesWithSaltAndIv = Convert.FromBase64String (cipherText);
			// Get the saltbytes by extracting the first 32 bytes from the supplied cipherText bytes.
			byte[] saltStringBytes = cipherTextBytesWithSaltAndIv.Take (Keysize / 8).ToArray ();
			// Get the IV bytes by extracting the next 32 bytes from the supplied cipherText bytes.
			byte[] ivStringBytes = cipherTextBytesWithSaltAndIv.Skip (Keysize / 8).Take (Keysize / 8).ToArray ();
			// Get the actual cipher text bytes by removing the first 64 bytes from the cipherText string.
			byte[] cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip ((Keysize / 8) * 2).Take (cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray ();

			// Same salt, iteration count and key length as Encrypt, otherwise a different key is
			// derived.
			Rfc2898DeriveBytes password = new Rfc2898DeriveBytes (passPhrase, saltStringBytes, DerivationIterations);
			byte[] keyBytes = password.GetBytes (Keysize / 8);
			using (RijndaelManaged symmetricKey = new RijndaelManaged ()) {
				symmetricKey.BlockSize = 256;
				symmetricKey.Mode = CipherMode.CBC;
				symmetricKey.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor (keyBytes, ivStringBytes)) {
					using (MemoryStream memoryStream = new MemoryStream (cipherTextBytes)) {
						using (CryptoStream cryptoStream = new CryptoStream (memoryStream, decryptor, CryptoStreamMode.Read)) {
							// The ciphertext length is an upper bound, since padding only makes
							// ciphertext longer than the plaintext.
							byte[] plainTextBytes = new byte[cipherTextBytes.Length];
							// A single Read; only decryptedByteCount bytes are turned back into
							// text.
							int decryptedByteCount = cryptoStream.Read (plainTextBytes, 0, plainTextBytes.Length);
							memoryStream.Close ();
							cryptoStream.Close ();
							return Encoding.UTF8.GetString (plainTextBytes, 0, decryptedByteCount);
						}
					}
				}
			}
		}

		private static byte[] Generate256BitsOfRandomEntropy ()
        {
            // Used for both salt and IV, so each is 32 bytes.
            byte[] randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            using(RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider()) {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
		}

	}


}
