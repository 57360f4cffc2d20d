// Stand-in for the message server that Dalsalia.Net.WS's socket client logs in to. It listens on 127.0.0.1,
// reads packs framed as HPSocket packs (PackFraming) holding 004's messages (JSON, Base64, UTF-8), notes each
// LOGIN's sender id, relays a MSG or RECEIPT to the client whose id it names, answers a MSG's sender with a
// RECEIPT of its own, and drops a client on LOGOUT.
using Dalsalia.Net.WS.Socket.Common;
using Dalsalia.Net.WS.Socket.Common.Model;
using HPSocket;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MessageServerStub
{
    public class MessageServer
    {
        private readonly ushort mPort;
        private readonly ushort mPackHeaderFlag;
        private TcpListener mListener;
        private readonly List<TcpClient> mConnections = new List<TcpClient>();
        private readonly Dictionary<string, TcpClient> mLoggedIn = new Dictionary<string, TcpClient>();

        /// <summary>Raised on a connection's thread for every message read, after it was handled.</summary>
        public event Action<MessageBase> OnMessage;

        public MessageServer(ushort port, ushort packHeaderFlag = 0)
        {
            mPort = port;
            mPackHeaderFlag = packHeaderFlag;
        }

        public static void Main(string[] args)
        {
            MessageServer server = new MessageServer(ushort.Parse(args[0]), args.Length > 1 ? ushort.Parse(args[1]) : (ushort)0);
            server.OnMessage += m => Console.WriteLine("{0} {1} -> {2}: {3}", m.MgsType, m.SendId, m.ReceiveId, m.Content);
            server.Start();
            Console.WriteLine("Listening on 127.0.0.1:{0}; Ctrl+C stops it.", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            mListener = new TcpListener(IPAddress.Loopback, mPort);
            mListener.Start();
            new Thread(mAcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>Stops listening and closes every connection.</summary>
        public void Stop()
        {
            mListener.Stop();
            lock (mConnections)
            {
                mConnections.ForEach(c => c.Close());
                mConnections.Clear();
                mLoggedIn.Clear();
            }
        }

        private void mAcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient connection = mListener.AcceptTcpClient();
                    lock (mConnections) { mConnections.Add(connection); }
                    new Thread(() => mServe(connection)) { IsBackground = true }.Start();
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
            }
        }

        private void mServe(TcpClient connection)
        {
            try
            {
                byte[] pack;
                while ((pack = PackFraming.Read(connection.GetStream(), mPackHeaderFlag, PackFraming.MaxLength)) != null)
                {
                    MessageBase msg = MessageBase.Parse(StringUtils.DecodeBase64(Encoding.UTF8.GetString(pack)));
                    if (msg == null) { continue; }
                    TcpClient target = null;
                    lock (mConnections)
                    {
                        if (msg.MgsType == MsgType.LOGIN && msg.SendId != null) { mLoggedIn[msg.SendId] = connection; }
                        if (msg.ReceiveId != null) { mLoggedIn.TryGetValue(msg.ReceiveId, out target); }
                    }
                    if (msg.MgsType == MsgType.MSG || msg.MgsType == MsgType.RECEIPT)
                    {
                        if (target != null) { mSend(target, pack); }
                        if (msg.MgsType == MsgType.MSG) { mSend(connection, Encoding.UTF8.GetBytes(StringUtils.EncodeBase64(new ReceiptMsg(msg.SendId, "SERVER", msg.MsgId).ToJSON()))); }
                    }
                    OnMessage?.Invoke(msg);
                    if (msg.MgsType == MsgType.LOGOUT) { break; }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
            }
            lock (mConnections)
            {
                mConnections.Remove(connection);
                foreach (KeyValuePair<string, TcpClient> pair in new List<KeyValuePair<string, TcpClient>>(mLoggedIn))
                {
                    if (pair.Value == connection) { mLoggedIn.Remove(pair.Key); }
                }
            }
            connection.Close();
        }

        private void mSend(TcpClient connection, byte[] body)
        {
            byte[] frame = PackFraming.Frame(mPackHeaderFlag, body, body.Length);
            try
            {
                lock (connection) { connection.GetStream().Write(frame, 0, frame.Length); }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
            }
        }
    }
}
