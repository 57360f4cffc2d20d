/*
 * Deserializes JSON with Json.NET into T, and returns default(T) for null, empty or malformed
 * input instead of throwing.
 */
using Newtonsoft.Json;

namespace Dalsalia.Net.WS.Socket.Common
{
    /// <summary>
    /// JSON工具
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// 解析JSON，无效输入返回默认值
        /// </summary>
        public static T Parse<T>(string json)
        {
            try
            {
                // Empty input returns early: null for a reference type T, 0 for int.
                return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
            }
            catch (System.Exception)
            {
                return default(T);
            }
        }
    }
}
