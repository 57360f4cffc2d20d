/*
 * Produces Unix timestamps in seconds by converting to UTC before handing off to DateTimeHelper,
 * whose epoch arithmetic ignores Kind, so local or unspecified times are shifted by the machine's
 * UTC offset.
 */
using System;
using Dalsalia.GTDateTime;

namespace Dalsalia.Net.WS.Socket.Common
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// 时间转Unix时间戳（秒）
        /// </summary>
        public static long ConvertDateTime2Unix(DateTime time)
        {
            return DateTimeHelper.GetTimestamp(time.ToUniversalTime());
        }
    }
}
