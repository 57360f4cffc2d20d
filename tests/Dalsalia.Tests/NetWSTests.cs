/*
 * Tests GTHPSocketPackClientAsync against a MessageServer started on a free port for each test.
 * Login, logout, peer-to-peer delivery with receipts, resend after a late connect, and heartbeat
 * pings are checked. ServerReads and Arrival turn server and client events into wait handles.
 * These handles must be created before the client starts, so the first messages are not missed.
 * Every started client is tracked so Dispose can stop it before the server stops.
 */
using Dalsalia.Net.WS;
using Dalsalia.Net.WS.Socket.Client.Config;
using Dalsalia.Net.WS.Socket.Common.Model;
using MessageServerStub;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Dalsalia.Tests
{
    public class NetWSTests : IDisposable
    {
        /// <summary>
        /// Ten seconds covers a connect delay of about 21 ticks of 20 ms with room to spare.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        private readonly ushort mPort;
        private readonly MessageServer mServer;
        private readonly List<GTHPSocketPackClientAsync> mClients = new List<GTHPSocketPackClientAsync>();

        public NetWSTests()
        {
            mPort = (ushort)HttpAccessTests.FreePort();
            mServer = new MessageServer(mPort);
            mServer.Start();
        }

        public void Dispose()
        {
            // Clients are stopped in parallel, so the per-client wait in Stop is not paid once per
            // client.
            mClients.AsParallel().ForAll(c => c.Stop());
            mServer.Stop();
        }

        // Ticks of 20 ms: first connect after 21 ticks, a reconnect only after 101 (beyond Stop's one-second wait).
        private GTHPSocketPackClientAsync StartClient(string id, string peerId)
        {
            // The client is added to the list before Start, so Dispose stops it even if an
            // assertion fails later.
            GTHPSocketPackClientAsync client = new GTHPSocketPackClientAsync();
            mClients.Add(client);
            client.Start(new ClientConfig4Async { ServerIP = "127.0.0.1", ServerPort = mPort, IntervalMilSeconds = 20,
                Interval4ReConnect = 100, Interval4Heartbeat = 2, Interval4ReSendMsg = 2 }, id, peerId);
            return client;
        }

        private ManualResetEventSlim ServerReads(MsgType type, string sendId)
        {
            ManualResetEventSlim read = new ManualResetEventSlim();
            // The handler matches on both message type and sender id, so one peer's login does not
            // satisfy a wait for the other. The handler is never removed, but the server lives for
            // only one test.
            mServer.OnMessage += m => { if (m.MgsType == type && m.SendId == sendId) { read.Set(); } };
            return read;
        }

        private static ManualResetEventSlim Arrival(GTHPSocketPackClientAsync client, List<string> contents)
        {
            ManualResetEventSlim arrived = new ManualResetEventSlim();
            // Content is collected as well as signalled, so a test can also check that nothing
            // extra arrived.
            client.OnMsgArrival += (s, e) => { contents.Add(e.Msg.Content); arrived.Set(); };
            return arrived;
        }

        [Fact]
        public void Start_LogsIn_AndStop_SendsLogout()
        {
            ManualResetEventSlim login = ServerReads(MsgType.LOGIN, "A"), logout = ServerReads(MsgType.LOGOUT, "A");
            GTHPSocketPackClientAsync client = StartClient("A", "B");
            Assert.True(login.Wait(Timeout));
            client.Stop();
            Assert.True(logout.Wait(Timeout));
        }

        [Fact]
        public void SendMessage_ReachesPeer_WhoseReceiptClearsSenderCache()
        {
            ManualResetEventSlim loginA = ServerReads(MsgType.LOGIN, "A"), loginB = ServerReads(MsgType.LOGIN, "B");
            ManualResetEventSlim receipt = ServerReads(MsgType.RECEIPT, "B");
            GTHPSocketPackClientAsync a = StartClient("A", "B"), b = StartClient("B", "A");
            List<string> contents = new List<string>();
            ManualResetEventSlim arrived = Arrival(b, contents);
            Assert.True(loginA.Wait(Timeout) && loginB.Wait(Timeout));

            a.SendMessage("你好 B");

            Assert.True(arrived.Wait(Timeout));
            Assert.Equal(new[] { "你好 B" }, contents);
            Assert.True(receipt.Wait(Timeout));
            // mDic4MsgSended is the sender's private cache of sent messages. It is read through
            // reflection to see whether B's receipt emptied it.
            ICollection sent = (ICollection)typeof(GTHPSocketPackClientAsync)
                .GetField("mDic4MsgSended", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(a);
            // The server seeing the receipt does not mean A has processed it yet, so the test
            // polls until the cache is empty.
            Assert.True(SpinWait.SpinUntil(() => sent.Count == 0, Timeout));
        }

        [Fact]
        public void SendMessage_BeforeConnected_IsResentOnceConnected()
        {
            ManualResetEventSlim loginB = ServerReads(MsgType.LOGIN, "B");
            GTHPSocketPackClientAsync b = StartClient("B", "A");
            List<string> contents = new List<string>();
            ManualResetEventSlim arrived = Arrival(b, contents);
            Assert.True(loginB.Wait(Timeout));

            // A sends right after Start, before its first connect. The message must be held and
            // sent once A has logged in.
            StartClient("A", "B").SendMessage("later");

            Assert.True(arrived.Wait(Timeout));
            Assert.Equal(new[] { "later" }, contents);
        }

        [Fact]
        public void Heartbeat_SendsPingWhileConnected()
        {
            ManualResetEventSlim ping = ServerReads(MsgType.PING, "A");
            StartClient("A", "B");
            // The heartbeat interval is 2 ticks, so a PING from A should reach the server soon
            // after login.
            Assert.True(ping.Wait(Timeout));
        }
    }
}
