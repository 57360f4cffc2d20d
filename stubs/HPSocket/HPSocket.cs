// Stand-in for the HPSocket.Net client API (namespace HPSocket): the result and operation enums, the client
// event delegates and the pack-client interfaces, as far as Dalsalia.Net.WS calls them.
using System;

namespace HPSocket
{
    public enum HandleResult { Ok = 0 }

    public enum SocketOperation { Connect = 2, Receive = 4, Close = 5 }

    public delegate HandleResult ClientPrepareConnectEventHandler(IClient sender, IntPtr socket);
    public delegate HandleResult ClientConnectEventHandler(IClient sender);
    public delegate HandleResult ClientHandShakeEventHandler(IClient sender);
    public delegate HandleResult ClientReceiveEventHandler(IClient sender, byte[] data);
    public delegate HandleResult ClientSendEventHandler(IClient sender, byte[] data);
    public delegate HandleResult ClientCloseEventHandler(IClient sender, SocketOperation socketOperation, int errorCode);

    public interface IClient : IDisposable
    {
        /// <summary>Stored only: Connect always blocks until connected or failed, as with false, the value the project sets.</summary>
        bool Async { get; set; }
        bool IsConnected { get; }
        bool Connect(string address, ushort port);
        bool Send(byte[] bytes, int length);
        bool Stop();

        event ClientPrepareConnectEventHandler OnPrepareConnect;
        event ClientConnectEventHandler OnConnect;
        event ClientHandShakeEventHandler OnHandShake;
        event ClientReceiveEventHandler OnReceive;
        event ClientSendEventHandler OnSend;
        event ClientCloseEventHandler OnClose;
    }

    public interface ITcpPackClient : IClient
    {
        uint SocketBufferSize { get; set; }
        /// <summary>Largest pack body, at most 0x3FFFFF.</summary>
        uint MaxPackSize { get; set; }
        /// <summary>Header flag, 0..0x3FF; 0 means the received flag is not checked.</summary>
        ushort PackHeaderFlag { get; set; }
    }
}
