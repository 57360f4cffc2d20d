/*
 * Base message that is serialized to and from JSON. The parameterless constructor assigns a new
 * 32-character hex id, and the protected one adds type, sender, receiver and QOS level on top.
 * Parse always returns a plain MessageBase, so fields that only a subtype has, such as
 * ReceiptMsgId or IsReconnect, are not kept by it.
 */
using Dalsalia.GTCore;
using Newtonsoft.Json;

namespace Dalsalia.Net.WS.Socket.Common.Model
{
    /// <summary>
    /// 消息基类（线上格式：JSON → Base64 → UTF-8）
    /// </summary>
    public class MessageBase
    {
        /// <summary>
        /// Json.NET calls this public constructor during Parse, so the generated id is then
        /// replaced by the MsgId from the JSON when that value is present.
        /// </summary>
        public MessageBase()
        {
            // The "N" format gives 32 hex digits with no hyphens.
            this.MsgId = UuidHelper.NewUuid().ToString("N");
        }

        /// <summary>
        /// Calls the parameterless constructor first, so every typed message also gets a MsgId.
        /// </summary>
        protected MessageBase(MsgType msgType, string receiveId, string sendId, QOSLevel qosLevel) : this()
        {
            this.MgsType = msgType;
            this.ReceiveId = receiveId;
            this.SendId = sendId;
            this.QosLevel = qosLevel;
        }

        /// <summary>
        /// 消息ID
        /// </summary>
        public string MsgId { get; set; }
        /// <summary>
        /// 消息类型
        /// </summary>
        public MsgType MgsType { get; set; }
        /// <summary>
        /// 消息质量等级
        /// </summary>
        public QOSLevel QosLevel { get; set; }
        /// <summary>
        /// 接收方ID
        /// </summary>
        public string ReceiveId { get; set; }
        /// <summary>
        /// 发送方ID
        /// </summary>
        public string SendId { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 发送时间（Unix时间戳）
        /// </summary>
        public long SentTime { get; set; }
        /// <summary>
        /// 接收状态
        /// </summary>
        public int ReceivedStatus { get; set; }

        /// <summary>
        /// 转JSON，失败返回空串
        /// </summary>
        public string ToJSON()
        {
            try
            {
                // Writes the public properties of the runtime type, so a subtype's extra fields
                // are included, and enum values appear as numbers.
                return JsonConvert.SerializeObject(this);
            }
            catch (System.Exception)
            {
                // An empty string marks failure, and callers need to check for it before sending.
                return string.Empty;
            }
        }

        /// <summary>
        /// 解析JSON为消息基类，失败返回null
        /// </summary>
        public static MessageBase Parse(string json)
        {
            // Null, empty or invalid JSON returns null through JSON.Parse.
            return JSON.Parse<MessageBase>(json);
        }
    }
}
