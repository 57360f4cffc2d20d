/*
 * Lists the message kinds and delivery levels carried in each message. Json.NET writes these as
 * their numeric values by default, so renumbering or reordering them changes the wire format.
 */
namespace Dalsalia.Net.WS.Socket.Common.Model
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public enum MsgType
    {
        MSG = 0,
        PING = 1,
        LOGIN = 2,
        LOGOUT = 3,
        RECEIPT = 4
    }

    /// <summary>
    /// 消息质量等级
    /// </summary>
    public enum QOSLevel
    {
        /// <summary>最多一次（无回执，不缓存）</summary>
        QOS_LEVEL_AT_MOST_ONCE = 0,
        /// <summary>至少一次</summary>
        QOS_LEVEL_AT_LEAST_ONCE = 1,
        /// <summary>恰好一次</summary>
        QOS_LEVEL_EXACTLY_ONCE = 2
    }
}
