/*
 * Represents one client connection and owns its channel processors: two over a TCP socket for
 * sending and receiving, and optionally two over a UDP socket. A subclass calls Initialize with
 * the sockets, pools and event args; Initialize wires the processors and starts the TCP receive
 * loop. Outgoing contracts become messages, encrypted with the session's algorithm when a session
 * exists, and go out through the TCP processor (SendContract) or the UDP one (SendPacket).
 * Processors report received messages and failures back through RaiseMessageReceived and
 * RaiseDisconnect, and the first RaiseDisconnect disposes everything and then raises Disconnected.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace Dratavo.SocketInterface
{
    public class BaseSocketInterface : IDisposable
    {
        #region Event Handlers

        public event EventHandler<SocketDisconnectEventArgs> Disconnected;

        public event EventHandler<MessageEventArgs> MessageReceived;

        private EventHandler Connected;

        #endregion

        private static readonly TimeSpan _healthCheckInterval = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan _idleConnectionTimeout = TimeSpan.FromMinutes(1);

        private readonly object _syncRoot = new object();

        private readonly DateTime _dateCreated;

        private DateTime _dateLastHandshake;

        private ISocketSession _session;

        /// <summary>
        /// Set by the first RaiseDisconnect and by Dispose. Once it is true, further disconnect
        /// requests are ignored.
        /// </summary>
        public volatile bool IsDisconnecting;

        public volatile bool IsConnected;

        public bool IsAuthenticated { get; set; }

        /// <summary>
        /// Gates SendPacket. Initialize sets it true when no handshake is required.
        /// </summary>
        public bool IsHandshaken;

        protected volatile bool _isDisposing;

        private int _remoteEndpointPort = -1;

        private bool _udpEnabled;

        public Socket Socket { get; protected set; }

        public DateTime DateCreated { get { return _dateCreated; } }

        public DateTime DateLastHandshake { get { return _dateLastHandshake; } }

        public int ClientID { get; set; }

        public ISocketSession Session
        {
            get { return _session; }
        }

        public OutgoingChannelProcessor OutgoingChannelProcessor { get; private set; }

        public IncomingChannelProcessor IncomingChannelProcessor { get; private set; }
        
        public OutgoingChannelProcessor DataChannelProcessor { get; private set; }

        public IncomingUdpChannelProcessor IncomingDataChannelProcessor { get; private set; }

        /// <summary>
        /// Records the creation time, which StartReceive failure logs report as IdleFor.
        /// </summary>
        protected BaseSocketInterface(int clientID)
        {
            ClientID = clientID;
            _dateCreated = DateTime.UtcNow;
        }

        /// <summary>
        /// Must run before any send, because SendContract uses OutgoingChannelProcessor without a
        /// null check. The incoming UDP processor is created only when its event args are given,
        /// and it is not started here. Only the TCP receive loop begins, as the last step, after
        /// IsConnected and IsHandshaken are set.
        /// </summary>
        protected void Initialize(Socket tcpSocket, ISocketEventArgsPool tcpPool, SocketAsyncEventArgs outgoingEventArgs, SocketAsyncEventArgs incomingEventArgs, Socket udpSocket, ISocketEventArgsPool udpPool, SocketAsyncEventArgs dataEventArgs, bool requireHandshakeBeforeSend, SocketAsyncEventArgs dataIncomingEventArgs = null)
        {
            IsDisconnecting = false;

            OutgoingChannelProcessor = new OutgoingChannelProcessor(this, tcpPool, outgoingEventArgs, ChannelType.Tcp, tcpSocket);
            IncomingChannelProcessor = new IncomingChannelProcessor(this, tcpPool, incomingEventArgs, ChannelType.Tcp, tcpSocket);
            
            if (udpSocket != null)
            {
                _udpEnabled = true;
                DataChannelProcessor = new OutgoingChannelProcessor(this, udpPool, dataEventArgs, ChannelType.Udp, udpSocket);
            }

            if (dataIncomingEventArgs != null)
            {
                IncomingDataChannelProcessor = new IncomingUdpChannelProcessor(this, udpPool, dataIncomingEventArgs, udpSocket);
            }

            IsConnected = true;
            if (!requireHandshakeBeforeSend)
            {
                IsHandshaken = true;
            }

            if (Connected != null)
            {
                Connected(this, new EventArgs());
            }

            IncomingChannelProcessor.Start();
        }

        /// <summary>
        /// Only the first call runs. It disposes the TCP processors and the outgoing UDP processor,
        /// which returns their event args to the pool, before shutting down and closing Socket. It
        /// also sets IsDisconnecting, so a RaiseDisconnect after a direct Dispose raises no
        /// Disconnected event.
        /// </summary>
        public virtual void Dispose()
        {
            if (_isDisposing)
            {
                return;
            }

            _isDisposing = true;
            IsConnected = false;
            IsDisconnecting = true;

            if (OutgoingChannelProcessor != null)
            {
                OutgoingChannelProcessor.Dispose();
            }

            if (IncomingChannelProcessor != null)
            {
                IncomingChannelProcessor.Dispose();
            }
            
            if (DataChannelProcessor != null)
            {
                DataChannelProcessor.Dispose();
            }

            if (Socket != null)
            {
                try
                {
                    if (Socket.Connected)
                    {
                        Socket.Shutdown(SocketShutdown.Both);
                    }

                    // Close(1) waits up to one second for queued data. Errors from shutdown or
                    // close are swallowed so that the socket is still disposed.
                    try { Socket.Close(1); } catch { }
                }
                catch { }

                Socket.Dispose();

                Socket = null;
            }
        }

        #region Security

        /// <summary>
        /// Null when no session exists, in which case ToMessage receives null.
        /// </summary>
        public SymmetricAlgorithm EncryptionAlgorithm
        {
            get 
            {
                if (Session == null)
                {
                    return null;
                }

                return Session.EncryptionAlgorithm;
            }
        }

        #endregion

        /// <summary>
        /// Sends over TCP and needs only IsConnected, not a handshake. The call is ignored after a
        /// disconnect, and a full queue drops the message inside SendMessage.
        /// </summary>
        public void SendContract(IContract contract)
        {
            if (!IsConnected)
            {
                return;
            }

            var message = contract.ToMessage(ClientID, EncryptionAlgorithm);

            OutgoingChannelProcessor.SendMessage(message);
        }

        /// <summary>
        /// Sends over UDP. The call is skipped before the handshake or after a disconnect, but
        /// throws when Initialize was given no UDP socket.
        /// </summary>
        public void SendPacket(IContract contract)
        {
            if (!IsConnected || !IsHandshaken)
            {
                return;
            }

            if (!_udpEnabled)
            {
                throw new Exception("Packets can only be sent when UDP is enabled.");
            }

            DataChannelProcessor.SendMessage(contract.ToMessage(ClientID, EncryptionAlgorithm));
        }

        public void RaiseMessageReceived(Message message)
        {
            if (MessageReceived != null)
            {
                MessageReceived(this, new MessageEventArgs(message));
            }
        }

        public void RaiseDisconnect(SocketError socketError)
        {
            RaiseDisconnect(new SocketDisconnectEventArgs(socketError));
        }

        public void RaiseDisconnect(SocketDisconnectReason reason)
        {
            RaiseDisconnect(new SocketDisconnectEventArgs(reason));
        }

        /// <summary>
        /// The lock lets exactly one caller proceed. That caller disposes the connection before
        /// notifying listeners, so handlers see a connection that is already closed.
        /// </summary>
        private void RaiseDisconnect(SocketDisconnectEventArgs eventArgs)
        {
            lock (_syncRoot)
            {
                if (IsDisconnecting)
                {
                    return;
                }

                IsDisconnecting = true;
            }

            Dispose();

            if (Disconnected != null)
            {
                Disconnected(this, eventArgs);
            }
            else
            {
                Dratavo.Logging.Logger.Warn("RaiseDisconnect called on SocketInerface, with no event handler!");
            }
        }
    }
}
