using System;
using SuperSocket.ClientEngine;
using WebSocket4Net;

namespace Dratavo.ServiceClients
{
    public static partial class FriendsNotificationService
    {
        private class WebSocketMessage
        {
            public long TypeID;
            public object Body;

            public WebSocketMessage()
            {

            }
        }

        /// <summary>
        /// Opens the socket's TCP connection for WebSocket4Net. SuperSocket.ClientEngine 0.9.0 ignores a connect
        /// that completes at once, as one to this machine can on .NET, and the socket then stays connecting.
        /// </summary>
        private class DirectConnector : IProxyConnector
        {
            public event EventHandler<ProxyEventArgs> Completed;

            public void Connect(System.Net.EndPoint remoteEndPoint)
            {
                var tcp = new System.Net.Sockets.Socket(System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                tcp.ConnectAsync(remoteEndPoint).ContinueWith(t => Completed?.Invoke(this, t.IsFaulted ? new ProxyEventArgs(t.Exception.GetBaseException()) : new ProxyEventArgs(tcp)));
            }
        }
    }
}
