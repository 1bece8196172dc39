/*
 * Client end of the socket layer. Connect opens a TCP connection to one endpoint within a timeout,
 * then a UDP socket connected to the same endpoint. It hands both to the base Initialize with four
 * SocketAsyncEventArgs drawn from one buffer pool. Each completed async operation on those args
 * goes through OnCompleted, which routes it to the channel processor held in UserToken.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Dratavo.SocketInterface
{
    [Flags]
    public enum ClientSocketOptions
    {
        None = 0,
        HandshakesEnabled = 1
    }

    /// <summary>
    /// The client end of a socket interface: a TCP connection and a UDP socket to one server.
    /// </summary>
    public class ClientSocketInterface : BaseSocketInterface
    {
        /// <summary>
        /// The pool in Connect is sized at four times this value, matching the four event args
        /// created there.
        /// </summary>
        private const int BufferSize = 512;

        private readonly IPEndPoint _endPoint;
        private Socket _udpSocket;

        public ClientSocketInterface(IPAddress address, int port, ClientSocketOptions options)
            : base(0)
        {
            _endPoint = new IPEndPoint(address, port);
        }

        /// <summary>
        /// Opens the TCP connection and the UDP socket, and starts receiving on the TCP channel.
        /// </summary>
        public bool Connect(int millisecondsTimeout)
        {
            var tcpSocket = new Socket(_endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            try
            {
                // A negative timeout becomes Infinite, so -5 waits without limit; a timed-out
                // connect disposes the socket and returns false, while a failed one throws from
                // Wait and is caught below.
                if (!tcpSocket.ConnectAsync(_endPoint).Wait(millisecondsTimeout < 0 ? System.Threading.Timeout.Infinite : millisecondsTimeout))
                {
                    tcpSocket.Dispose();
                    return false;
                }

                _udpSocket = new Socket(_endPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
                // Connecting a UDP socket sends nothing; it fixes the default destination and
                // filters incoming datagrams to that endpoint.
                _udpSocket.Connect(_endPoint);
            }
            catch (Exception ex)
            {
                Logging.Logger.Warn(ex, "Failed to connect to " + _endPoint);
                tcpSocket.Dispose();
                return false;
            }

            Socket = tcpSocket;
            var buffers = new BufferManager(4 * BufferSize, BufferSize);
            IsAuthenticated = true;
            Initialize(tcpSocket, null, CreateEventArgs(buffers, null), CreateEventArgs(buffers, null),
                _udpSocket, null, CreateEventArgs(buffers, _endPoint), false,
                CreateEventArgs(buffers, new IPEndPoint(_endPoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0)));
            return true;
        }

        public void Disconnect(SocketDisconnectReason reason)
        {
            RaiseDisconnect(reason);
        }

        public override void Dispose()
        {
            base.Dispose();

            if (IncomingDataChannelProcessor != null)
            {
                IncomingDataChannelProcessor.Dispose();
            }

            if (_udpSocket != null)
            {
                _udpSocket.Dispose();
                // Clearing the field lets a second Dispose skip the UDP socket.
                _udpSocket = null;
            }
        }

        private static SocketAsyncEventArgs CreateEventArgs(BufferManager buffers, EndPoint remoteEndPoint)
        {
            var e = new SocketAsyncEventArgs { RemoteEndPoint = remoteEndPoint };
            buffers.SetBuffer(e);
            e.Completed += OnCompleted;
            return e;
        }

        private static void OnCompleted(object sender, SocketAsyncEventArgs e)
        {
            var processor = e.UserToken as BaseChannelProcessor;
            if (processor == null)
            {
                return;
            }

            // Receive and ReceiveFrom completions go to ProcessReceive, and every other operation
            // goes to ProcessSend; args with no processor in UserToken were ignored above.
            if (e.LastOperation == SocketAsyncOperation.Receive || e.LastOperation == SocketAsyncOperation.ReceiveFrom)
            {
                processor.ProcessReceive(e);
            }
            else
            {
                processor.ProcessSend(e);
            }
        }
    }
}
