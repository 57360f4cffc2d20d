/*
 * Produces lowercase hexadecimal MD5 digests of UTF-8 text, plus a keyed variant that hashes the
 * digest again with a key appended.
 */
using System.Security.Cryptography;
using System.Text;

namespace Dalsalia.GTCryptography
{
    /// <summary>加密助手
    /// </summary>
    public static class CryptographyHelper
    {
        /// <summary>UTF-8文本的MD5（32位小写十六进制）
        /// </summary>
        public static string GetMD5HashCode(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder(32);
                // Null text is hashed as the empty string instead of throwing.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>以密钥加盐的MD5（32位十六进制）
        /// </summary>
        public static string EncodeByMD5GT(string text, string key)
        {
            // Runs two passes: the 32-character digest of text is joined with key, then that whole
            // string is digested again, so the result is also 32 characters.
            return GetMD5HashCode(GetMD5HashCode(text) + key);
        }
    }
}
