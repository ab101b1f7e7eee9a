using System;
using System.Text;
using System.Web; 
using System.Security.Cryptography;
namespace zenraLix.innUtilsV2
{
	public class cryptography
	{
		public cryptography()
		{ }

		/// <summary>
		/// Output is Base64 of whole 8-byte blocks: 5 bytes of UTF-8 pad to 8 (12 chars), and 8
		/// bytes pad to 16 (24 chars).
		/// </summary>
		public static string Encrypt(string toEncrypt, string key)
		{
			// byte array to be encrypted
			byte[] toEncryptArray = System.Text.UTF8Encoding.UTF8.GetBytes(toEncrypt);

			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

			// The MD5 hash gives 16 bytes, which TripleDES takes as a two-part key.
			byte[] keyArray = hashmd5.ComputeHash(System.Text.UTF8Encoding.UTF8.GetBytes(key));

			hashmd5.Clear();

			TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();

			tdes.Key = keyArray;   // the key used for encryption

			tdes.Mode = CipherMode.ECB;  // CBC, CFB

			tdes.Padding = PaddingMode.PKCS7; // None, PKCS7, Zeros, ANSIX923, ISO10126

			// transform the specified region of bye array to resultArray

			ICryptoTransform cTransform = tdes.CreateEncryptor();

			byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

			//Release resources held by TripleDes Encryptor

			tdes.Clear();

			//Return the encrypted data into unreadable string format

			return Convert.ToBase64String(resultArray, 0, resultArray.Length);

		}



		/// <summary>
		/// Key, mode and padding must match Encrypt. A wrong key or a changed string usually fails
		/// on padding with CryptographicException.
		/// </summary>
		public static string Decrypt(string cipherString, string key)
		{

			//get byte code of string
			byte[] keyArray;
			// Throws FormatException if the input is not valid Base64.
			byte[] toEncryptArray = Convert.FromBase64String(cipherString);

			MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
			keyArray = hashmd5.ComputeHash(System.Text.UTF8Encoding.UTF8.GetBytes(key));
			hashmd5.Clear();

			TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
			tdes.Key = keyArray; // the key used for encryption
			tdes.Mode = CipherMode.ECB;// CBC, CFB, and padding to PKCS7
			tdes.Padding = PaddingMode.PKCS7; // None, PKCS7, Zeros, ANSIX923, ISO10126

			//transform the specified regionof bye array to resultArray 
			ICryptoTransform cTransform = tdes.CreateDecryptor();
			byte[] resultArray =
				cTransform.TransformFinalBlock(toEncryptArray, 0,
				toEncryptArray.Length);

			//Release resources held by TripleDes Encryptor 
			tdes.Clear();

			//return the Clear decrypted TEXT
			return UTF8Encoding.UTF8.GetString(resultArray);

		}
	}
} 
