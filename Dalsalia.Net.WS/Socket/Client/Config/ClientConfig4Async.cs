namespace Dalsalia.Net.WS.Socket.Client.Config
{
    /// <summary>
    /// 异步客户端配置（间隔均以主循环次数计，每次 IntervalMilSeconds 毫秒）
    /// </summary>
    public class ClientConfig4Async
    {
        /// <summary>
        /// 客户端线程名称
        /// </summary>
        public string ClientThreadName { get; set; } = "GTHPSocketPackClientAsync";
        /// <summary>
        /// 服务器IP
        /// </summary>
        public string ServerIP { get; set; }
        /// <summary>
        /// 服务器端口
        /// </summary>
        public ushort ServerPort { get; set; }
        /// <summary>
        /// 最大包长
        /// </summary>
        public uint SocketMaxPackSize { get; set; } = 0x40000;
        /// <summary>
        /// 包头标识（0-0x3FF，须与服务器一致）
        /// </summary>
        public ushort SocketPackHeaderFlag { get; set; }
        /// <summary>
        /// 主循环间隔（毫秒）
        /// </summary>
        public int IntervalMilSeconds { get; set; } = 1000;
        /// <summary>
        /// 消息处理间隔
        /// </summary>
        public int Interval4MsgDeal { get; set; }
        /// <summary>
        /// 重连间隔
        /// </summary>
        public int Interval4ReConnect { get; set; } = 50;
        /// <summary>
        /// 心跳间隔
        /// </summary>
        public int Interval4Heartbeat { get; set; } = 30;
        /// <summary>
        /// 重发间隔
        /// </summary>
        public int Interval4ReSendMsg { get; set; } = 5;
        /// <summary>
        /// 最大重发次数（小于等于0不限）
        /// </summary>
        public int MaxCount4ReSend { get; set; } = 3;
    }
}
