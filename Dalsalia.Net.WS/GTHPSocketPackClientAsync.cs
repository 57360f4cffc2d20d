/*
 * Keeps an HP-Socket TCP pack-mode connection to a server alive on a background thread, exchanging
 * JSON messages and tracking delivery by QoS level. Start stores the config and ids and launches
 * mRunning, which creates the client and then loops on a fixed sleep, using pass counters to pace
 * message dispatch, reconnects, PING heartbeats and resends. Incoming frames are decoded on
 * thread-pool threads in mClient_OnReceive, which answers with receipts and queues MSG messages
 * for mRunning_MsgDeal to raise OnMsgArrival. Outgoing messages go through mSendMessageSync;
 * failed ones land in a resend cache, and sent MSG messages wait in a sent cache until the
 * server's RECEIPT removes them. Stop sends a logout, sets the stop flag and disposes the client.
 */
using Dalsalia.Net.WS.Socket.Client.Config;
using Dalsalia.Net.WS.Socket.Common;
using Dalsalia.Net.WS.Socket.Common.Model;
using HPSocket;
using HPSocket.Tcp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Dalsalia.Net.WS
{
    /// <summary>
    /// Each instance owns one client and one worker thread. Stop and SendMessage do nothing useful
    /// until Start has run.
    /// </summary>
    public class GTHPSocketPackClientAsync
    {
        /// <summary>
        /// Worker started by Start; it runs mRunning until the stop flag is set.
        /// </summary>
        private Thread mThread;
        /// <summary>
        /// 线程运行中
        /// </summary>
        private Boolean mThreadRunningIsStarted = false;
        /// <summary>
        /// 线程是否结束运行
        /// </summary>
        private Boolean mThreadRunningIsStoped = false;
        /// <summary>
        /// 线程系统通知结束
        /// </summary>
        private Boolean mThreadIsSystemInformRunningToShop = false;



        /// <summary>
        /// Our own id, used as the sender on outgoing messages and on receipts.
        /// </summary>
        private String mMsgClientSendId = String.Empty;
        /// <summary>
        /// Server id, used as the addressee of login, logout, ping and plain content messages.
        /// </summary>
        private String mMsgServerRecieveId = String.Empty;

        /// <summary>
        /// 客户端配置文件
        /// </summary>
        private ClientConfig4Async mClientConfig;

        /// <summary>
        /// 客户端
        /// </summary>
        private ITcpPackClient mClient;
        /// <summary>
        /// Set by the first received MSG and never cleared; until then mRunning skips message
        /// dispatch.
        /// </summary>
        private Boolean mClientHasReceivedMsg = false;
        /// <summary>
        /// False until the first connect completes, then true for the rest of the instance's life.
        /// </summary>
        private Boolean mClientHasConnected = false;

        /// <summary>
        /// Guards the received queue, which thread-pool threads fill in mClient_OnReceive and the
        /// worker drains. The 10240 passed to the queue is only an initial capacity, not a limit.
        /// </summary>
        private Object mQueue4ReceivedMessagesSyncRoot = new Object();
        /// <summary>
        /// 客户端接收到的消息队列，FIFO
        /// </summary>
        private Queue<MessageBase> mQueue4ReceivedMessages = new Queue<MessageBase>(10240);

        /// <summary>
        /// 客户端已发送消息暂存
        /// </summary>
        private Object mDic4MsgSendedSyncRoot = new Object();
        /// <summary>
        /// MSG messages sent with QoS above AT_MOST_ONCE, keyed by MsgId, kept until a RECEIPT
        /// naming that id arrives.
        /// </summary>
        private Dictionary<String, MessageBase> mDic4MsgSended = new Dictionary<String, MessageBase>();


        #region 处理接收消息

        /// <summary>
        /// 收到消息委托
        /// </summary>
        /// <param name="msg"></param>
        public delegate void GTHPSocketPackClientMsgDealDelegate(MessageBase msg);
        private GTHPSocketPackClientMsgDealDelegate mMsgDealDelegate;

        /// <summary>
        /// 客户端已接收消息暂存
        /// </summary>
        private Dictionary<String, Int32> mDic4MsgReceived = new Dictionary<string, int>();
        private Object mDic4MsgReceivedSyncRoot = new Object();

        /// <summary>
        /// 客户端待重发消息暂存
        /// </summary>
        private Object mDic4MsgNeedReSendSyncRoot = new Object();
        /// <summary>
        /// Messages that failed to send, keyed by MsgId; the worker retries them in batches while
        /// connected.
        /// </summary>
        private Dictionary<String, ResendMsg> mDic4MsgNeedReSend = new Dictionary<String, ResendMsg>();


        /// <summary>
        /// 主运行间隔计数器
        /// </summary>
        Int32 mRunningMsgDealIntervals_Cur = 0;
        /// <summary>
        /// 网络连接间隔计数器
        /// </summary>
        Int32 mRunningNetConnectIntervals_Cur = 0;
        /// <summary>
        /// 网络HeartBeat间隔计数器
        /// </summary>
        Int32 mRunningNetHeartBeatIntervals_Cur = 0;

        /// <summary>
        /// 网络ReSend间隔计数器
        /// </summary>
        Int32 mRunningNetReSendMsgIntervals_Cur = 0;

        #endregion

        #region 物联平台消息

        /// <summary>
        /// 收到消息事件
        /// </summary>
        public event EventHandler<GTHPSocketPackClientAsyncMsgArrivalEventArgs> OnMsgArrival;

        #endregion

        /// <summary>
        /// 启动
        /// </summary>
        public void Start(ClientConfig4Async config, String clientSendId, String serverReceiveId)
        {
            try
            {
                mClientConfig = config;
                mMsgClientSendId = clientSendId;
                mMsgServerRecieveId = serverReceiveId;

                // Starts the reconnect counter at 80% of its limit so the first connect comes soon
                // after launch. With Interval4ReConnect = 10 the counter begins at 8 and Connect
                // runs on the fourth pass (8, 9, 10, then 11 > 10). A limit whose 80% exceeds the
                // Int16 range throws OverflowException, which the catch records, and no thread
                // starts.
                mRunningNetConnectIntervals_Cur = Convert.ToInt16(mClientConfig.Interval4ReConnect * 0.8);

                // The socket client is created on the new thread inside mRunning, so mClient stays
                // null until that thread runs. Stop returns early before then; SendMessage caches the
                // message for resend.
                ThreadStart threadStart = new ThreadStart(mRunning);

                mThread = new Thread(threadStart);
                mThread.Name = config.ClientThreadName;
                // Background thread, so it does not keep the process alive if Stop is never
                // called.
                mThread.IsBackground = true;
                mThread.Start();

            }
            catch (Exception ex)
            {
                mRecordException(ex, "Start()");
            }
        }
        /// <summary>
        /// 终止
        /// </summary>
        public void Stop()
        {
            try
            {
                // Before the worker has created mClient this returns without setting the stop
                // flag.
                if (mThread == null) { return; }
                if (mClient == null) { return; }

                // Only a loop that is still running gets the logout and the stop handshake; if
                // mRunning has already ended, the client is just torn down.
                if (mThreadRunningIsStarted && (!mThreadRunningIsStoped))
                {
                    //通知下线
                    //非阻塞调用，不再等待
                    mSendMessageSync(new ClientLogoutMsg(mMsgServerRecieveId, mMsgClientSendId), false);

                    // The logout must go out before the stop flag is set, because mSendMessageSync
                    // returns false once that flag is true. This first wait, 100 × 10 ms ≈ 1 s,
                    // ends early only if the loop has already stopped, since mRunning checks
                    // nothing but the stop flag.
                    Int32 loopCount = 100;
                    for (; loopCount > 0; loopCount--)
                    {
                        if (mThreadRunningIsStoped)
                        {
                            break;
                        }

                        // Joining the current thread with a timeout cannot complete early, so this
                        // acts as a sleep of that many milliseconds.
                        Thread.CurrentThread.Join(10);
                    }

                    // Asks mRunning to exit after its current pass, then waits up to 25 × 100 ms =
                    // 2.5 s for it to set mThreadRunningIsStoped. A long IntervalMilSeconds or a
                    // slow OnMsgArrival handler can outlast this wait.
                    mThreadIsSystemInformRunningToShop = true;
                    loopCount = 25;
                    for (; loopCount > 0; loopCount--)
                    {
                        if (mThreadRunningIsStoped)
                        {
                            break;
                        }

                        Thread.CurrentThread.Join(100);
                    }
                }

                if (mThreadRunningIsStarted)
                {
                    // The handlers are removed before the client is stopped, so close events
                    // raised during shutdown no longer reach this instance.
                    mClient.OnPrepareConnect -= mClient_OnPrepareConnect;
                    mClient.OnConnect -= mClient_OnConnect;
                    mClient.OnReceive -= mClient_OnReceive;
                    mClient.OnHandShake -= mClient_OnHandShake;
                    mClient.OnSend -= mClient_OnSend;
                    mClient.OnClose -= mClient_OnClose;
                }


                // Afterwards mClient is null, so later sends return false and a second Stop
                // returns early.
                mClient.Stop();
                mClient.Dispose();
                mClient = null;

            }
            catch (Exception ex)
            {
                mRecordException(ex, "Stop()");
            }
        }
        /// <summary>
        /// 运行中
        /// </summary>
        private void mRunning()
        {
            // Marks the loop as started before the client exists; Stop still returns early until
            // mClient is assigned below.
            this.mThreadRunningIsStarted = true;

            //客户端
            this.mClient = new TcpPackClient();
            mClient.SocketBufferSize = 4096;
            mClient.Async = false;//同步>阻塞>Receive时
            // Pack size and header flag come from config and have to agree with the pack settings
            // the server uses.
            mClient.MaxPackSize = mClientConfig.SocketMaxPackSize;
            mClient.PackHeaderFlag = mClientConfig.SocketPackHeaderFlag;

            // Handlers are attached once here and removed in Stop.
            mClient.OnPrepareConnect += mClient_OnPrepareConnect;
            mClient.OnConnect += mClient_OnConnect;
            mClient.OnReceive += mClient_OnReceive;
            mClient.OnHandShake += mClient_OnHandShake;
            mClient.OnSend += mClient_OnSend;
            mClient.OnClose += mClient_OnClose;

            #region 网络解析，业务处理，信息发送，定时处理，循环

            // One pass per IntervalMilSeconds; every interval below is counted in passes, not
            // milliseconds. A counter must exceed its limit, so with IntervalMilSeconds = 100 and
            // Interval4Heartbeat = 50 a PING goes out every 52 passes, about 5.2 s plus work time.
            while (!mThreadIsSystemInformRunningToShop)
            {
                try
                {
                    #region 业务数据处理

                    if (mClient != null)
                    {
                        // Once enabled, dispatch runs every Interval4MsgDeal + 2 passes whether or
                        // not the queue holds anything.
                        if (mClientHasReceivedMsg)
                        {
                            if (this.mRunningMsgDealIntervals_Cur > this.mClientConfig.Interval4MsgDeal)
                            {
                                this.mRunningMsgDealIntervals_Cur = 0;

                                //消息处理
                                this.mRunning_MsgDeal();

                            }
                            else
                            {
                                this.mRunningMsgDealIntervals_Cur++;
                            }
                        }
                    }
                    #endregion

                    #region 网络连接处理

                    if (mClient != null)
                    {
                        if (!mClient.IsConnected)
                        {
                            if (this.mRunningNetConnectIntervals_Cur > this.mClientConfig.Interval4ReConnect)
                            {
                                //尝试重连

                                this.mRunningNetConnectIntervals_Cur = 0;
                                // Without both ids, an IP and a positive port, the attempt is
                                // skipped; the counter was already reset, so the check repeats a
                                // full interval later.
                                if ((!String.IsNullOrEmpty(mMsgClientSendId))
                                && (!String.IsNullOrEmpty(mMsgServerRecieveId))
                                && (!String.IsNullOrEmpty(this.mClientConfig.ServerIP))
                                && (this.mClientConfig.ServerPort > 0))
                                {
                                    mClient.Connect(this.mClientConfig.ServerIP, this.mClientConfig.ServerPort);
                                    this.mDebugLog(String.Format("Client_Running>尝试连接（IP:{0},Port:{1}）", this.mClientConfig.ServerIP, this.mClientConfig.ServerPort));
                                }
                            }
                            else
                            {
                                this.mRunningNetConnectIntervals_Cur = this.mRunningNetConnectIntervals_Cur + 1;
                            }
                        }
                    }
                    #endregion

                    #region 心跳包处理

                    if (mClient != null)
                    {
                        if (mClient.IsConnected)
                        {
                            if (this.mRunningNetHeartBeatIntervals_Cur > this.mClientConfig.Interval4Heartbeat)
                            {
                                // The PING is neither retried nor cached, because
                                // mAddOrUpdateReSendMsg rejects PING.
                                this.mRunningNetHeartBeatIntervals_Cur = 0;
                                //发送心跳包
                                //非阻塞调用，不再等待
                                mSendMessageSync(new ClientPingMsg(mMsgServerRecieveId, mMsgClientSendId), false);
                            }
                            else
                            {
                                this.mRunningNetHeartBeatIntervals_Cur = this.mRunningNetHeartBeatIntervals_Cur + 1;
                            }
                        }
                    }
                    #endregion

                    #region 待重发消息处理

                    if (mClient != null)
                    {
                        if (mClient.IsConnected)
                        {
                            if (this.mRunningNetReSendMsgIntervals_Cur > this.mClientConfig.Interval4ReSendMsg)
                            {
                                this.mRunningNetReSendMsgIntervals_Cur = 0;

                                // Up to 25 rounds, each sending at most one cached message and
                                // then sleeping 10 ms. A cycle therefore delivers at most 25
                                // messages in roughly a quarter second plus send time, and ends
                                // early once the cache is empty.
                                Int32 loopCount = 25;
                                while (true)
                                {
                                    if (loopCount > 0)
                                    {
                                        //清理
                                        lock (mDic4MsgNeedReSendSyncRoot)
                                        {
                                            // Only the first non-null entry is handled per round;
                                            // the break after it leaves the enumeration right
                                            // after the dictionary may have changed.
                                            foreach (String k in mDic4MsgNeedReSend.Keys)
                                            {
                                                ResendMsg reSendMsg = mDic4MsgNeedReSend[k];
                                                if (reSendMsg != null)
                                                {
                                                    Boolean isCleared = false;

                                                    // Counts the attempt before sending. Sending with
                                                    // isReSend true keeps a failure from re-adding the
                                                    // message, so its fate is decided here.
                                                    reSendMsg.ResendCount++;
                                                    if (mSendMessageSync(reSendMsg.Msg, true))
                                                    {
                                                        isCleared = true;
                                                    }
                                                    else
                                                    {
                                                        // EXACTLY_ONCE messages are dropped after their
                                                        // first failed attempt here. AT_LEAST_ONCE messages
                                                        // are dropped once ResendCount passes
                                                        // MaxCount4ReSend, and retried without end when that
                                                        // limit is 0 or less. With a limit of 3, failed
                                                        // attempts 1–3 keep the entry and attempt 4 (count 4
                                                        // > 3) removes it.
                                                        if (reSendMsg.Msg.QosLevel == QOSLevel.QOS_LEVEL_EXACTLY_ONCE)
                                                        {
                                                            isCleared = true;
                                                        }
                                                        else if (reSendMsg.Msg.QosLevel == QOSLevel.QOS_LEVEL_AT_LEAST_ONCE && mClientConfig.MaxCount4ReSend > 0 && reSendMsg.ResendCount > mClientConfig.MaxCount4ReSend)
                                                        {
                                                            isCleared = true;
                                                        }
                                                        else
                                                        {
                                                            // Writes the same object back under its id; the
                                                            // raised ResendCount is already stored on it.
                                                            mDic4MsgNeedReSend[reSendMsg.Msg.MsgId] = reSendMsg;
                                                        }
                                                    }
                                                    if (isCleared)
                                                    {
                                                        mDic4MsgNeedReSend.Remove(reSendMsg.Msg.MsgId);
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    Thread.CurrentThread.Join(10);
                                    if (loopCount <= 0) { break; }
                                    if (mDic4MsgNeedReSend.Count <= 0) { break; }
                                    loopCount--;
                                }
                            }
                            else
                            {
                                this.mRunningNetReSendMsgIntervals_Cur++;
                            }
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    this.mRecordException(ex, "mRunning()");
                }
                finally
                {
                    // Sleeps after every pass, including one that threw, so an exception cannot
                    // spin the loop.
                    Thread.CurrentThread.Join(this.mClientConfig.IntervalMilSeconds);
                }
            }
            #endregion
            // Stop polls this flag while it waits for the loop to end.
            mThreadRunningIsStoped = true;
        }

        #region 消息处理
        /// <summary>
        /// 运行、消息处理
        /// </summary>
        private void mRunning_MsgDeal()
        {
            if (mClient == null) { return; }
            if (!mClientHasReceivedMsg) { return; }

            try
            {
                MessageBase msg = null;
                // Dequeues under the lock but raises the event outside it, so mClient_OnReceive
                // can keep enqueuing while handlers run.
                lock (mQueue4ReceivedMessagesSyncRoot)
                {
                    if (this.mQueue4ReceivedMessages.Count == 0)
                        return;

                    msg = this.mQueue4ReceivedMessages.Dequeue();
                }

                if (msg == null)
                {
                    return;
                }

                // Drains the whole queue in one call, including messages added while handlers run.
                while ((msg != null))
                {
                    #region 处理消息
                    //处理消息
                    {
                        // mClient_OnReceive queues only MSG messages, so every queued item passes
                        // this check. Handlers run on the worker thread and hold up reconnects,
                        // heartbeats and resends until they return.
                        if (msg.MgsType == MsgType.MSG)
                        {
                            //执行消息处理操作
                            if (OnMsgArrival != null)
                            {
                                OnMsgArrival.Invoke(this, new GTHPSocketPackClientAsyncMsgArrivalEventArgs(msg));
                            }
                        }
                    }

                    lock (mQueue4ReceivedMessagesSyncRoot)
                    {
                        if (this.mQueue4ReceivedMessages.Count > 0)
                        {
                            msg = this.mQueue4ReceivedMessages.Dequeue();
                        }
                        else
                        {
                            break;
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // A throwing handler loses the message it was given, since it was already
                // dequeued, and the worker pauses 5 s; the rest of the queue waits for the next
                // dispatch.
                this.mRecordException(ex, "mRunning_MsgDeal()");
                Thread.CurrentThread.Join(5000);
            }
        }
        #endregion

        #region 消息发送

        /// <summary>
        /// 发送消息简化方法
        /// </summary>
        /// <param name="content"></param>
        public void SendMessage(String content)
        {
            // Plain text goes out as a ClientMsg with AT_LEAST_ONCE, so it asks for a receipt and
            // is cached for resend if sending fails.
            SendMessage(new ClientMsg(this.mMsgServerRecieveId, this.mMsgClientSendId, content, QOSLevel.QOS_LEVEL_AT_LEAST_ONCE));
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="msg"></param>
        public void SendMessage(MessageBase msg)
        {
            try
            {
                // Messages are dropped silently once stopping, or before Start has stored a
                // config.
                if (this.mThreadIsSystemInformRunningToShop) { return; }
                if (mClientConfig == null) { return; }


                // Sending happens on a thread-pool thread, so the caller gets no result and
                // messages from separate calls may go out in any order. While disconnected the
                // message goes straight to the resend cache, where PING, LOGIN, LOGOUT and
                // AT_MOST_ONCE messages are discarded.
                ThreadPool.QueueUserWorkItem((s) =>
                {
                    try
                    {
                        if (mClient != null && mClient.IsConnected)
                        {
                            mSendMessageSync(msg, false);
                        }
                        else
                        {
                            //如果无法发出消息，则加缓存【已发送消息后续不再处理回执消息】
                            mAddOrUpdateReSendMsg(new ResendMsg(msg));
                        }
                    }
                    catch (Exception ex)
                    {
                        mRecordException(ex, "SendMessage()");
                    }
                });
            }
            catch (Exception ex)
            {
                mRecordException(ex, "SendMessage()");
            }
        }
        /// <summary>
        /// 执行发送消息【取消异步的实现，只考虑同步】
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isReSend"></param>
        private Boolean mSendMessageSync(MessageBase msg, Boolean isReSend)
        {
            // These three guards return false without caching, so a message rejected here is never
            // retried.
            if (this.mThreadIsSystemInformRunningToShop) { return false; }
            if (mClient == null) { return false; }
            if (msg == null) { return false; }

            try
            {
                // SentTime is set on every attempt, so a resent message carries the time of its
                // latest try.
                msg.SentTime = TimeHelper.ConvertDateTime2Unix(DateTime.Now);
                // The wire format is the message's JSON passed through StringUtils.EncodeBase64
                // and then turned into UTF-8 bytes; mClient_OnReceive applies the reverse steps.
                Byte[] data = Encoding.UTF8.GetBytes(StringUtils.EncodeBase64(JsonConvert.SerializeObject(msg)));

                if (mClient.Send(data, data.Length))
                {
                    if (msg.MgsType == MsgType.PING) { mDebugLog(String.Format("GTHPSocketPackClientAsync_mSendMessageSync>消息发送完成:【PING】{0}", msg.ToJSON())); }
                    else if (msg.MgsType == MsgType.LOGIN) { mDebugLog(String.Format("GTHPSocketPackClientAsync_mSendMessageSync>消息发送完成:【LOGIN】{0}", msg.ToJSON())); }
                    else if (msg.MgsType == MsgType.LOGOUT) { mDebugLog(String.Format("GTHPSocketPackClientAsync_mSendMessageSync>消息发送完成:【LOGOUT】{0}", msg.ToJSON())); }
                    else if (msg.MgsType == MsgType.RECEIPT) { mDebugLog(String.Format("GTHPSocketPackClientAsync_mSendMessageSync>消息发送完成:【RECEIPT】{0}", msg.ToJSON())); }
                    else { mDebugLog(String.Format("GTHPSocketPackClientAsync_mSendMessageSync>消息发送完成:【MSG】{0}", msg.ToJSON())); }


                    //如果发送消息成功，则加缓存【等待对端的回执消息】
                    if (msg.MgsType == MsgType.MSG)
                    {
                        // A resent MSG replaces its earlier entry in the sent cache, and the
                        // stored object has ReceivedStatus 1.
                        msg.ReceivedStatus = 1;
                        mAddOrUpdateSendedMsg(msg);
                    }

                    return true;
                }
                else
                {
                    //如果发送消息不成功，则加缓存【待重发消息】
                    if (!isReSend)
                    {
                        // When isReSend is true the resend loop owns the entry, so it is not added
                        // again here.
                        mAddOrUpdateReSendMsg(new ResendMsg(msg));
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                mRecordException(ex, "mSendMessageSync()");

                //如果发送消息出现异常，则加缓存【待重发消息】
                if (!isReSend)
                {
                    mAddOrUpdateReSendMsg(new ResendMsg(msg));
                }

                return false;
            }
        }

        #endregion
        #region 缓存处理

        /// <summary>
        /// 添加已发送消息缓存
        /// </summary>
        /// <param name="msg"></param>
        private void mAddOrUpdateSendedMsg(MessageBase msg)
        {
            //不添加空值
            if (msg == null) { return; }

            //仅对初始消息缓存
            if (msg.MgsType != MsgType.MSG) { return; }

            //只对QOS!=0的消息加入缓存
            if (msg.QosLevel == QOSLevel.QOS_LEVEL_AT_MOST_ONCE) { return; }


            // A repeated MsgId overwrites the entry; only a RECEIPT handled in mClient_OnReceive
            // removes it.
            lock (mDic4MsgSendedSyncRoot)
            {
                if (mDic4MsgSended.ContainsKey(msg.MsgId))
                {
                    mDic4MsgSended[msg.MsgId] = msg;
                    mDebugLog(String.Format("GTHPSocketPackClientAsync_mAddOrUpdateSendedMsg>已发送消息缓存更新:{0}", msg.Content));
                }
                else
                {
                    //如果消息尚未保存到缓存
                    mDic4MsgSended.Add(msg.MsgId, msg);
                    mDebugLog(String.Format("GTHPSocketPackClientAsync_mAddOrUpdateSendedMsg>已发送消息缓存新增:{0}", msg.Content));
                }
            }
        }
        /// <summary>
        /// 添加待重发消息缓存
        /// </summary>
        /// <param name="reSendMsg"></param>
        private void mAddOrUpdateReSendMsg(ResendMsg reSendMsg)
        {
            //不添加空值
            if (reSendMsg == null) { return; }

            // Connection-control messages are never cached: a fresh login is sent on every connect
            // and a PING every heartbeat interval. RECEIPT messages pass this filter.
            if (reSendMsg.Msg.MgsType == MsgType.LOGIN
                || reSendMsg.Msg.MgsType == MsgType.LOGOUT
                || reSendMsg.Msg.MgsType == MsgType.PING) { return; }

            //只对QOS!=0的消息加入缓存
            if (reSendMsg.Msg.QosLevel == QOSLevel.QOS_LEVEL_AT_MOST_ONCE) { return; }

            //只对在一定范围内的消息加入缓存
            if (mClientConfig.MaxCount4ReSend > 0 && reSendMsg.ResendCount > mClientConfig.MaxCount4ReSend) { return; }


            // An entry already stored under this MsgId is replaced by the new ResendMsg,
            // ResendCount included.
            lock (mDic4MsgNeedReSendSyncRoot)
            {
                if (mDic4MsgNeedReSend.ContainsKey(reSendMsg.Msg.MsgId))
                {
                    mDic4MsgNeedReSend[reSendMsg.Msg.MsgId] = reSendMsg;
                    mDebugLog(String.Format("GTHPSocketPackClientAsync_mAddOrUpdateReSendMsg>待重发消息缓存更新:{0}", reSendMsg.Msg.Content));
                }
                else
                {
                    //如果消息尚未保存到缓存
                    mDic4MsgNeedReSend.Add(reSendMsg.Msg.MsgId, reSendMsg);
                    mDebugLog(String.Format("GTHPSocketPackClientAsync_mAddOrUpdateReSendMsg>待重发消息缓存新增:{0}", reSendMsg.Msg.Content));
                }
            }
        }
        #endregion

        #region 客户端相关回调方法
        private HandleResult mClient_OnReceive(IClient sender, Byte[] data)
        {
            try
            {
                // Work moves to the thread pool so the receive callback returns Ok at once. Items
                // can finish out of order, so the queue follows the order in which they reach its
                // lock, not the order of arrival.
                ThreadPool.QueueUserWorkItem((s) =>
                {
                    try
                    {
                        // Convert data to string
                        String content = StringUtils.DecodeBase64(Encoding.UTF8.GetString(data));
                        // Frames that decode to empty text are ignored and get no receipt.
                        if (String.IsNullOrEmpty(content))
                        { return; }

                        mDebugLog(String.Format("Client_OnReceive>data:{0}", content));

                        MessageBase msg = MessageBase.Parse(content);
                        if (msg == null)
                        {
                            return;
                        }

                        //服务器发来的回执
                        if (msg.MgsType == MsgType.RECEIPT)
                        {
                            // Clears the sent-cache entry named by ReceiptMsgId; a receipt for an
                            // unknown id changes nothing.
                            ReceiptMsg reMsg = JSON.Parse<ReceiptMsg>(content);
                            if (reMsg != null)
                            {
                                lock (mDic4MsgSendedSyncRoot)
                                {
                                    if (mDic4MsgSended.ContainsKey(reMsg.ReceiptMsgId))
                                    {
                                        mDic4MsgSended.Remove(reMsg.ReceiptMsgId);
                                    }
                                }
                            }
                        }

                        if (msg.MgsType == MsgType.MSG)
                        {
                            // For QoS above AT_MOST_ONCE a receipt naming the received MsgId goes
                            // back to its SendId before the message is queued, whether or not a
                            // handler processes it later. If that receipt fails to send, it goes
                            // to the resend cache unless its own QoS is AT_MOST_ONCE.
                            if (msg.QosLevel != QOSLevel.QOS_LEVEL_AT_MOST_ONCE)
                            {
                                //QOS>=1，发送回执(使用ClientMsg，生成回执)
                                ClientMsg receivedClientMsg = JSON.Parse<ClientMsg>(content);
                                mSendMessageSync(new ReceiptMsg(receivedClientMsg.SendId, mMsgClientSendId, receivedClientMsg.MsgId), false);
                                mDebugLog(String.Format("GTHPSocketPackClientAsyncmClient_OnReceive>收到MSG并发回执:{0}", msg.ToJSON()));
                            }

                            //维护消息队列
                            lock (mQueue4ReceivedMessagesSyncRoot)
                            {
                                // The flag is set under the queue lock together with the first
                                // enqueue, which turns on dispatch in mRunning.
                                if (!mClientHasReceivedMsg)
                                {
                                    mClientHasReceivedMsg = true;
                                }
                                mQueue4ReceivedMessages.Enqueue(msg);
                                mDebugLog(String.Format("GTHPSocketPackClientAsyncmClient_OnReceive>收到MSG类型消息:{0}", msg.ToJSON()));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        mRecordException(ex, "mClient_OnReceive()");
                    }
                });
            }
            catch (Exception ex)
            {
                mRecordException(ex, "mClient_OnReceive()");
            }
            return HandleResult.Ok;
        }
        private HandleResult mClient_OnPrepareConnect(IClient sender, IntPtr socket)
        {
            mDebugLog(String.Format("Client_OnPrepareConnect>（sender:{0},socket:{1}）", sender, socket));
            return HandleResult.Ok;
        }
        private HandleResult mClient_OnHandShake(IClient sender)
        {
            mDebugLog(String.Format("Client_OnHandShake>（sender:{0}）", sender));
            return HandleResult.Ok;
        }
        /// <summary>
        /// Runs on every completed connect, reconnects included, and sends ClientLoginMsg with the
        /// previous mClientHasConnected value: false on the first connect, true afterwards. A login
        /// that fails to send is not cached.
        /// </summary>
        private HandleResult mClient_OnConnect(IClient sender)
        {
            //连接成功后发送指令
            //非阻塞调用，不再等待
            mSendMessageSync(new ClientLoginMsg(mMsgServerRecieveId, mMsgClientSendId, mClientHasConnected), false);

            if (!mClientHasConnected)
            {
                mClientHasConnected = true;
            }

            return HandleResult.Ok;
        }
        private HandleResult mClient_OnSend(IClient sender, Byte[] data)
        {
            return HandleResult.Ok;
        }
        /// <summary>
        /// Only logs. The run loop sees IsConnected turn false and reconnects on its own schedule,
        /// while failed messages wait in the resend cache.
        /// </summary>
        private HandleResult mClient_OnClose(IClient sender, SocketOperation socketOperation, int errorCode)
        {
            mDebugLog(String.Format("Client_OnClose>sender:{0},SocketOperation:{1},errorCode:{2}"
                , sender.ToString(), socketOperation.ToString(), errorCode));
            return HandleResult.Ok;
        }


        #endregion

        #region Utils

        /// <summary>
        /// Empty body: callers build the debug text and it is discarded here.
        /// </summary>
        private void mDebugLog(String msg)
        {
        }
        private void mRecordException(Exception ex, String methordName)
        {
            // Tags the record with the configured thread name and the method name, for example
            // "<ClientThreadName>.Stop()".
            Dalsalia.GTException.ExceptionHelper.RecordException(ex, String.Format("{0}.{1}", mClientConfig.ClientThreadName, methordName));
        }

        public Boolean DEBUGIsShowLog = false;

        #endregion
    }


    #region Args

    /// <summary>
    /// Carries one received MSG message to OnMsgArrival handlers; it holds the same object that was
    /// dequeued, not a copy.
    /// </summary>
    public class GTHPSocketPackClientAsyncMsgArrivalEventArgs : EventArgs
    {
        private MessageBase mMsg;
        public MessageBase Msg { get { return this.mMsg; } }

        public GTHPSocketPackClientAsyncMsgArrivalEventArgs(MessageBase msg)
        {
            this.mMsg = msg;
        }
    }

    #endregion

}
