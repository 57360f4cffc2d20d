/*
 * Converts a loosely typed value, such as a database field, to T, and falls back to a default
 * supplied by the caller instead of throwing.
 */
using System;
using System.ComponentModel;

namespace Dalsalia.GTCore
{
    /// <summary>数据转换助手
    /// </summary>
    public static class DataConvertHelper
    {
        /// <summary>转换为T，空值或无法转换时返回默认值
        /// </summary>
        public static T StoneConvert<T>(object value, T defaultValue)
        {
            // Null, DBNull and strings that are blank or only whitespace all count as empty, so
            // StoneConvert<int>("  ", 7) returns 7 without trying to parse.
            if (value == null || value == DBNull.Value || (value is string && ((string)value).Trim().Length == 0))
            {
                return defaultValue;
            }
            try
            {
                if (value is T)
                {
                    return (T)value;
                }
                if (value is string)
                {
                    // Strings are trimmed and parsed with the invariant culture, so " 3.5 "
                    // becomes 3.5 as a double whatever the thread culture is.
                    return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(((string)value).Trim());
                }
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                // Any conversion failure, such as "abc" to int, returns the default.
                return defaultValue;
            }
        }
    }
}
