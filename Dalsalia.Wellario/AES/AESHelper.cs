/*
 * Encrypts and decrypts UTF-8 text with Rijndael defaults, returning Base64 or plain text, and an
 * empty string on any failure. The key and vector are passed in directly, taken from the shared
 * pair stored by SetKeyAndVector, or derived per client id by ARKSSOSecretKeyHelper, which
 * computes the vector from the key. Every convenience overload resolves its key and vector and
 * then delegates to the three-argument method.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace Dalsalia.Wellario.AES
{
	/// <summary>
	/// AES加密解密帮助类;
	/// </summary>
	public class AESHelper
	{
        #region AES

        private static string mAesKey = "";
        private static string mAesVector = "";

        /// <summary>
        /// 加密数据
        /// </summary>
        public static String AESEncrypt(string data)
        {
            return AESEncrypt(data, mAesKey, mAesVector);
        }

        /// <summary>
        /// 加密数据
        /// </summary>
        public static String AESEncrypt(string data, string clientId)
        {
            // The vector is derived from the key, so the key must come first; an empty key yields
            // an empty vector and therefore an empty result.
            String key = ARKSSOSecretKeyHelper.CreateSecretKey(clientId);
            String vector = ARKSSOSecretKeyHelper.CreateVector(clientId, key);
            return AESEncrypt(data, key, vector);
        }

		/// <summary>
		/// 加密数据
		/// </summary>
		public static String AESEncrypt(string data, string key, string vector)
		{
			try
			{
				// The IV must fill exactly one 16-byte block; a null key or vector throws here and
				// is caught, returning empty.
				if (vector.Length != 16)
				{
					return string.Empty;
				}
				// The byte arrays are sized by character count, so ASCII keys of 16, 24 or 32
				// characters give AES-128, AES-192 or AES-256.
				if (key.Length != 16 && key.Length != 24 && key.Length != 32)
				{
					return string.Empty;
				}

				Byte[] toEncryptArray = Encoding.UTF8.GetBytes(data);

				Byte[] secretKey = new Byte[key.Length];
				Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(secretKey.Length)), secretKey, secretKey.Length);
				Byte[] secretKeyIV = new Byte[vector.Length];
				Array.Copy(Encoding.UTF8.GetBytes(vector.PadRight(secretKeyIV.Length)), secretKeyIV, secretKeyIV.Length);

				Byte[] resultArray = null;

				// The defaults are CBC with PKCS7 padding, so the output is always a whole number
				// of 16-byte blocks.
				Rijndael rDel = Rijndael.Create(); ;
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rDel.CreateEncryptor(secretKey, secretKeyIV), CryptoStreamMode.Write))
					{
						cryptoStream.Write(toEncryptArray, 0, toEncryptArray.Length);
						// Writes the padded last block before the bytes are read; for example,
						// "abc" is 3 bytes, padded to 16, giving 24 Base64 characters.
						cryptoStream.FlushFinalBlock();
						resultArray = memoryStream.ToArray();
					}
				}
				return Convert.ToBase64String(resultArray);
			}
			catch (Exception)
			{
				// Successful output is never empty, because padding always adds at least one
				// block, so an empty result means failure.
				return string.Empty;
			}
		}

        /// <summary>
        /// 解密数据
        /// </summary>
        public static String AESDecrypt(string data)
        {
            return AESDecrypt(data, mAesKey, mAesVector);
        }
        /// <summary>
        /// 解密数据
        /// </summary>
        public static String AESDecrypt(string data, string clientId)
        {
            String key = ARKSSOSecretKeyHelper.CreateSecretKey(clientId);
            String vector = ARKSSOSecretKeyHelper.CreateVector(clientId, key);
            return AESDecrypt(data, key, vector);
        }

		/// <summary>
		/// 解密数据
		/// </summary>
		public static String AESDecrypt(string data, string key, string vector)
		{
			try
			{
				if (vector.Length != 16)
				{
					return string.Empty;
				}
				if (key.Length != 16 && key.Length != 24 && key.Length != 32)
				{
					return string.Empty;
				}

				// Invalid Base64 throws here, and a wrong key or corrupt data can make
				// FlushFinalBlock fail its padding check; both cases end in the catch below.
				Byte[] toDecryptArray = Convert.FromBase64String(data);

				Byte[] secretKey = new Byte[key.Length];
				Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(secretKey.Length)), secretKey, secretKey.Length);
				Byte[] secretKeyIV = new Byte[vector.Length];
				Array.Copy(Encoding.UTF8.GetBytes(vector.PadRight(secretKeyIV.Length)), secretKeyIV, secretKeyIV.Length);
				Byte[] resultArray = null;

				Rijndael rDel = Rijndael.Create(); ;
				using (MemoryStream memoryStream = new MemoryStream())
				{
					using (CryptoStream cryptoStream = new CryptoStream(memoryStream, rDel.CreateDecryptor(secretKey, secretKeyIV), CryptoStreamMode.Write))
					{
						cryptoStream.Write(toDecryptArray, 0, toDecryptArray.Length);
						cryptoStream.FlushFinalBlock();
						resultArray = memoryStream.ToArray();
					}
				}
				return Encoding.UTF8.GetString(resultArray);
			}
			catch (Exception)
			{
				// An empty result here can also be a genuine empty plaintext, and callers cannot
				// tell the two apart.
				return string.Empty;
			}
		}

        /// <summary>
        /// 设置AES默认密钥
        /// </summary>
        public static void SetKeyAndVector(string key, string vector)
        {
            // The values are stored without validation; bad lengths show up only later, as empty
            // results from the one-argument overloads.
            try
            {
                mAesKey = key;
                mAesVector = vector;
            }
            catch
            { }
        }

        #endregion
    }

    public static class ARKSSOSecretKeyHelper
    {
        public static String CreateSecretKey(String clientId)
        {
            #region 密钥生成规则(需保密)

            try
            {
                if (String.IsNullOrEmpty(clientId)) return String.Empty;
                int tmpClientId = Dalsalia.GTCore.DataConvertHelper.StoneConvert<int>(clientId, 0);
                if (tmpClientId <= 0) return String.Empty;

                // For example, clientId "7" becomes 2025, and its decimal text is what gets
                // hashed.
                tmpClientId = tmpClientId + 2018;

                // Hashes twice: 12 characters from index 5 of the first hash, followed by the
                // original clientId text; a first hash shorter than 17 characters throws and is
                // caught.
                return Dalsalia.GTCryptography.CryptographyHelper.GetMD5HashCode(Dalsalia.GTCryptography.CryptographyHelper.EncodeByMD5GT(tmpClientId.ToString(), "ARKSSO").Substring(5, 12) + clientId);
            }
            catch { return String.Empty; }

            #endregion
        }

        public static String CreateVector(String clientId, String secretKey)
        {
            #region 密钥生成规则(需保密)

            try
            {
                if (String.IsNullOrEmpty(clientId) || String.IsNullOrEmpty(secretKey)) return String.Empty;
                // Needs a key of at least 17 characters; the final Substring yields exactly the 16
                // characters that the AES methods require for the vector.
                return Dalsalia.GTCryptography.CryptographyHelper.GetMD5HashCode(secretKey.Substring(5, 12) + clientId).Substring(6, 16);
            }
            catch { return String.Empty; }

            #endregion
        }
    }
}
