/*
 * Turns text into Base64 over its UTF-8 bytes and back again. Null encodes like an empty string
 * and invalid Base64 decodes to an empty string, so bad text throws in neither direction.
 */
using System;
using System.Text;

namespace Dalsalia.Net.WS.Socket.Common
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// UTF-8文本转Base64
        /// </summary>
        public static string EncodeBase64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? String.Empty));
        }
        /// <summary>
        /// Base64转UTF-8文本，无效输入返回空串
        /// </summary>
        public static string DecodeBase64(string base64)
        {
            try
            {
                // Only FormatException is caught; for example "aGk=" decodes to "hi", while "a!"
                // returns an empty string.
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64 ?? String.Empty));
            }
            catch (FormatException)
            {
                return String.Empty;
            }
        }
    }
}
