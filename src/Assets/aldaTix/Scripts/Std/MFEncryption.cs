/*
 * Static helpers that keep a generated identifier in PlayerPrefs and encrypt or decrypt strings
 * with AES in CBC mode. Encryption writes a random IV in front of the ciphertext and
 * Base64-encodes the whole; decryption reads the first 16 bytes back as the IV. When no key is
 * passed, both use the PlayerPrefs "user_key" value as a UTF-8 key.
 */
using UnityEngine;
using System.Security.Cryptography;

using System.Text;
using System.IO;

namespace aldaTix.Std
{
	public class MFEncryption : MonoBehaviour {
		public MFEncryption(){
		}
		void Start(){
		}
		void Update(){
		}

		/// <summary>
		/// uuidをPlayerPrefsに登録。なければ作成
		/// </summary>
		/// <returns>The uuid.</returns>
		public static string GetUuid(){
			// The first call stores a new GUID, and later calls return that same value.
			string uuid = PlayerPrefs.GetString ("uuid");
			if (uuid == string.Empty) {
				uuid = System.Guid.NewGuid ().ToString ();
				PlayerPrefs.SetString ("uuid", uuid);
			}

			return uuid;
		}

		/// <summary>
		/// not Implement
		/// </summary>
		/// <returns>The sid.</returns>
		public static string GetSid(){
			string sid = PlayerPrefs.GetString ("sid");

			return sid;
		}

		/// <summary>
		/// Aesで暗号化しBase64でかえす。
		/// </summary>
		/// <returns>The crypt AE.</returns>
		/// <param name="text">Text.</param>
		/// <param name="AesKey">Aes key.</param>
		public static string EnCryptAES(string text,string AesKey = "")
		{
			if (AesKey == string.Empty) {
				AesKey = PlayerPrefs.GetString ("user_key");
			}

			var rijndael = new  RijndaelManaged();
			rijndael.BlockSize = 128;
			rijndael.KeySize = 128;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.Mode = CipherMode.CBC;
			// The key's UTF-8 byte length must be a valid AES key size (16, 24 or 32 bytes), or
			// setting Key throws.
			rijndael.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);

			var encryptor = rijndael.CreateEncryptor();

			var encryptedStream = new MemoryStream();
			// The IV is written before any ciphertext, so the output is laid out as IV followed by
			// ciphertext, which DecryptAES relies on.
			encryptedStream.Write(rijndael.IV, 0, rijndael.IV.Length);
			var pCryptStream = new CryptoStream(encryptedStream, encryptor, CryptoStreamMode.Write);

			byte[] buf = System.Text.Encoding.UTF8.GetBytes(text);
			pCryptStream.Write(buf, 0, buf.Length);
			// Adds PKCS7 padding. A 5-byte text becomes one 16-byte block, so with the IV that is
			// 32 bytes, or 44 Base64 characters.
			pCryptStream.FlushFinalBlock();

			byte[] result = encryptedStream.ToArray();

			return System.Convert.ToBase64String(result);
		}

		/// <summary>
		/// Aesで解凍する。Base64で受け取りする
		/// </summary>
		/// <returns>The crypt AE.</returns>
		/// <param name="cryptText">Text.</param>
		/// <param name="AesKey">Aes key.</param>
		public static string DecryptAES(string cryptText,string AesKey = "")
		{
			if (AesKey == string.Empty) {
				AesKey = PlayerPrefs.GetString ("user_key");
			}

			var rijndael = new RijndaelManaged();
			rijndael.BlockSize = 128;
			rijndael.KeySize = 128;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.Mode = CipherMode.CBC;
			rijndael.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);

			var encryptedStream = System.Convert.FromBase64String(cryptText);
			// 128 / 8 = 16 bytes, matching the IV that EnCryptAES writes.
			var iv = new byte[rijndael.BlockSize / 8];
			// Input too short to hold an IV gives an empty string rather than an exception.
			if (encryptedStream.Length < iv.Length) {
				return string.Empty;
			}
			System.Array.Copy(encryptedStream, iv, iv.Length);

			var decryptor = rijndael.CreateDecryptor(rijndael.Key, iv);

			// The full input length is enough, because the padded ciphertext is never shorter than
			// the plaintext.
			var decryptBuf = new byte[encryptedStream.Length];

			var ms = new MemoryStream(encryptedStream, iv.Length, encryptedStream.Length - iv.Length);
			CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);

			// Reads until the stream ends without throwing; length is the count of plaintext bytes
			// after the padding is removed.
			int length = cs.ReadAtLeast(decryptBuf, decryptBuf.Length, false);

			return System.Text.Encoding.UTF8.GetString(decryptBuf, 0, length);
		}
	}
}
