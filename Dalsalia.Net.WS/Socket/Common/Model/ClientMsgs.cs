/*
 * Defines the concrete message kinds built on MessageBase, and each constructor fixes the message
 * type and QOS level for its kind. Only the business message lets the caller choose its QOS level;
 * login, logout, ping and receipt messages are always sent at most once. ResendMsg wraps a message
 * that was sent and counts how many times it has been sent again.
 */
namespace Dalsalia.Net.WS.Socket.Common.Model
{
    /// <summary>
    /// 业务消息
    /// </summary>
    public class ClientMsg : MessageBase
    {
        /// <summary>
        /// The base constructor has already assigned a new MsgId by the time Content is set here.
        /// </summary>
        public ClientMsg(string receiveId, string sendId, string content, QOSLevel qosLevel)
            : base(MsgType.MSG, receiveId, sendId, qosLevel)
        {
            this.Content = content;
        }
    }

    /// <summary>
    /// 登录消息
    /// </summary>
    public class ClientLoginMsg : MessageBase
    {
        /// <summary>
        /// Login is fixed at the lowest QOS level, so it gets no receipt; the caller's flag is the
        /// only extra data it carries.
        /// </summary>
        public ClientLoginMsg(string receiveId, string sendId, bool isReconnect)
            : base(MsgType.LOGIN, receiveId, sendId, QOSLevel.QOS_LEVEL_AT_MOST_ONCE)
        {
            this.IsReconnect = isReconnect;
        }

        /// <summary>
        /// 是否重连
        /// </summary>
        public bool IsReconnect { get; set; }
    }

    /// <summary>
    /// 下线消息
    /// </summary>
    public class ClientLogoutMsg : MessageBase
    {
        public ClientLogoutMsg(string receiveId, string sendId)
            : base(MsgType.LOGOUT, receiveId, sendId, QOSLevel.QOS_LEVEL_AT_MOST_ONCE)
        {
        }
    }

    /// <summary>
    /// 心跳消息
    /// </summary>
    public class ClientPingMsg : MessageBase
    {
        public ClientPingMsg(string receiveId, string sendId)
            : base(MsgType.PING, receiveId, sendId, QOSLevel.QOS_LEVEL_AT_MOST_ONCE)
        {
        }
    }

    /// <summary>
    /// 回执消息
    /// </summary>
    public class ReceiptMsg : MessageBase
    {
        public ReceiptMsg(string receiveId, string sendId, string receiptMsgId)
            : base(MsgType.RECEIPT, receiveId, sendId, QOSLevel.QOS_LEVEL_AT_MOST_ONCE)
        {
            // Holds the MsgId of the message being acknowledged, which links a receipt back to
            // what it answers.
            this.ReceiptMsgId = receiptMsgId;
        }

        /// <summary>
        /// 被回执的消息ID
        /// </summary>
        public string ReceiptMsgId { get; set; }
    }

    /// <summary>
    /// 待重发消息
    /// </summary>
    public class ResendMsg
    {
        public ResendMsg(MessageBase msg)
        {
            // Stores a reference to the message, not a copy, so later changes to that message
            // object show up when it is sent again.
            this.Msg = msg;
        }

        /// <summary>
        /// 消息
        /// </summary>
        public MessageBase Msg { get; private set; }
        /// <summary>
        /// 已重发次数
        /// </summary>
        public int ResendCount { get; set; }
    }
}
