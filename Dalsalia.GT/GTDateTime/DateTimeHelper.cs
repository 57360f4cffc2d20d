/*
 * Converts a DateTime to whole seconds since 1970-01-01, and the cast truncates any fractional
 * second toward zero.
 */
using System;

namespace Dalsalia.GTDateTime
{
    /// <summary>日期时间助手
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>自1970-01-01起的整秒数（不做时区转换）
        /// </summary>
        public static long GetTimestamp(DateTime time)
        {
            // Kind is ignored, so TimeHelper converts to UTC before calling this.
            return (long)(time - new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }
}
