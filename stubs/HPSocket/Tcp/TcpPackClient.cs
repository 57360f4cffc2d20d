// Stand-in for HPSocket.Tcp.TcpPackClient: a TCP client over System.Net.Sockets that frames every Send as one
// pack (PackFraming) and raises OnReceive once per whole pack from a background receive thread.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace HPSocket.Tcp
{
    public class TcpPackClient : ITcpPackClient
    {
        private readonly object mSyncRoot = new object();
        private volatile TcpClient mTcp;

        public uint SocketBufferSize { get; set; } = 4096;
        public bool Async { get; set; }
        public uint MaxPackSize { get; set; } = 0x40000;
        public ushort PackHeaderFlag { get; set; }
        public bool IsConnected { get { return mTcp != null; } }

        public event ClientPrepareConnectEventHandler OnPrepareConnect;
        public event ClientConnectEventHandler OnConnect;
        public event ClientHandShakeEventHandler OnHandShake;
        public event ClientReceiveEventHandler OnReceive;
        public event ClientSendEventHandler OnSend;
        public event ClientCloseEventHandler OnClose;

        public bool Connect(string address, ushort port)
        {
            if (IsConnected) { return false; }
            TcpClient tcp = new TcpClient { ReceiveBufferSize = (int)SocketBufferSize, SendBufferSize = (int)SocketBufferSize };
            OnPrepareConnect?.Invoke(this, tcp.Client.Handle);
            try
            {
                tcp.Connect(address, port);
            }
            catch (SocketException ex)
            {
                tcp.Close();
                OnClose?.Invoke(this, SocketOperation.Connect, ex.ErrorCode);
                return false;
            }
            mTcp = tcp;
            // The results of the event handlers are ignored in this stub, here and for OnReceive.
            // In HPSocket, a handler that returns Error closes the connection, but the stub's
            // HandleResult defines only Ok.
            OnConnect?.Invoke(this);
            OnHandShake?.Invoke(this);
            new Thread(mReceiveLoop) { IsBackground = true }.Start(tcp);
            return true;
        }

        private void mReceiveLoop(object state)
        {
            TcpClient tcp = (TcpClient)state;
            SocketOperation operation = SocketOperation.Close;
            int errorCode = 0;
            try
            {
                byte[] pack;
                while ((pack = PackFraming.Read(tcp.GetStream(), PackHeaderFlag, MaxPackSize)) != null)
                {
                    OnReceive?.Invoke(this, pack);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                operation = SocketOperation.Receive;
                errorCode = (ex.InnerException as SocketException)?.ErrorCode ?? -1;
            }
            mClose(tcp, operation, errorCode);
        }

        public bool Send(byte[] bytes, int length)
        {
            lock (mSyncRoot)
            {
                TcpClient tcp = mTcp;
                if (tcp == null || length > MaxPackSize) { return false; }
                try
                {
                    byte[] pack = PackFraming.Frame(PackHeaderFlag, bytes, length);
                    tcp.GetStream().Write(pack, 0, pack.Length);
                }
                catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return false;
                }
            }
            OnSend?.Invoke(this, bytes);
            return true;
        }

        public bool Stop()
        {
            TcpClient tcp = mTcp;
            return tcp != null && mClose(tcp, SocketOperation.Close, 0);
        }

        /// <summary>Closes tcp once, if it is still the current connection, and raises OnClose.</summary>
        private bool mClose(TcpClient tcp, SocketOperation operation, int errorCode)
        {
            lock (mSyncRoot)
            {
                if (mTcp != tcp) { return false; }
                mTcp = null;
            }
            tcp.Close();
            OnClose?.Invoke(this, operation, errorCode);
            return true;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
