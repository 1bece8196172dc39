/*
 * Drives one direction of a socket connection through a single pooled SocketAsyncEventArgs whose
 * buffer slice starts at a fixed offset. Sends go through a bounded queue. SendMessage enqueues,
 * StartSend loads the next chunk of at most 512 bytes of the current message and issues the send,
 * and ProcessSend handles the completion and loops back into StartSend until the queue is empty.
 * Receives loop the same way through StartReceive and the subclass's ProcessReceive, which feeds
 * bytes to ProcessIncomingData to rebuild framed messages across reads. _syncRoot, _isSending and
 * _isAlive keep at most one send in flight and stop new work after Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using Dratavo.Logging;
using Dratavo.SocketInterface.Exceptions;

namespace Dratavo.SocketInterface
{
    public abstract class BaseChannelProcessor : IDisposable
    {
        #region Configuration Values

        protected static long StartTime = DateTime.UtcNow.Ticks;

        /// <summary>
        /// Replaced in the constructor: 10 for TCP, 20 for UDP.
        /// </summary>
        private int _maxQueueSize = 2;

        #endregion

        #region Member Variables
        /// <summary>
        /// The message being sent or received across several socket operations, kept between calls
        /// so a partial message resumes on the next chunk or read.
        /// </summary>
        protected Message _currentMessage;
        /// <summary>
        /// The owning connection. Dispose sets it to null, so readers copy it to a local before
        /// use.
        /// </summary>
        protected BaseSocketInterface _socketInterface;
        protected Socket _socket;
        protected ISocketEventArgsPool _socketEventArgsPool;
        /// <summary>
        /// Shared by every send or receive of this processor. Its UserToken points back here so
        /// completion handlers can find the processor.
        /// </summary>
        protected SocketAsyncEventArgs _eventArgs;
        protected ConcurrentQueue<Message> _messageQueue;

        /// <summary>
        /// Guards the start and finish of sends and the start of receives.
        /// </summary>
        protected readonly object _syncRoot = new object();
        /// <summary>
        /// Cleared once by Dispose and checked under _syncRoot before each operation.
        /// </summary>
        protected volatile bool _isAlive = true;
        private readonly object _disposeLock = new object();
        /// <summary>
        /// True while a send is outstanding. StartSend returns early while it is set, so at most
        /// one send runs at a time.
        /// </summary>
        protected volatile bool _isSending;
        /// <summary>
        /// Timeout for a pending send. ProcessSend and Dispose take it with Interlocked.Exchange,
        /// so only one of them disposes it.
        /// </summary>
        private Timer _sendTimer;
        private readonly ChannelType _type;
        /// <summary>
        /// Start of this processor's slice in the shared buffer, captured once because later
        /// SetBuffer calls reset the window from it.
        /// </summary>
        private readonly int _bufferOffset;

        private int ID { set; get; }
        #endregion

        public void Trace(string message)
        {
        }

        private static int _instanceCounter = 0;

        protected BaseChannelProcessor(BaseSocketInterface socketInterface, ISocketEventArgsPool socketEventArgsPool, SocketAsyncEventArgs e, ChannelType type, Socket socket)
        {
            // Every instance takes the next sequence number, and a positive ClientID replaces it.
            ID = Interlocked.Increment(ref _instanceCounter);
            if (socketInterface.ClientID > 0)
            {
                ID = socketInterface.ClientID;
            }

            _type = type;
            _maxQueueSize = (type == ChannelType.Tcp) ? 10 : 20;
            _messageQueue = new ConcurrentQueue<Message>();
            _socketInterface = socketInterface;
            _socket = socket;
            _socketEventArgsPool = socketEventArgsPool;
            _eventArgs = e;
            _bufferOffset = e.Offset;
            _eventArgs.UserToken = this;
        }

        public void Dispose()
        {
            // Waits at most 500 ms. If another thread holds the lock, this call logs and returns,
            // leaving the dispose to that thread.
            var tempLock = Monitor.TryEnter(_disposeLock, 500);

            if (!tempLock)
            {
                Logger.Warn("Failed to acquire a lock to dispose the channel processor. A dispose must already be in progress");
                return;
            }

            try
            {
                // Only the first dispose does any work; later calls see _isAlive false and return.
                if (!_isAlive)
                {
                    return;
                }

                _isAlive = false;
            
                if (_currentMessage != null)
                {
                    _currentMessage.Dispose();
                    _currentMessage = null;
                }

                if (_eventArgs != null)
                {
                    // Cleared before the args go back to the pool, so a reused instance carries no
                    // endpoint and no reference to this processor.
                    _eventArgs.RemoteEndPoint = null;
                    _eventArgs.UserToken = null;

                    if (_socketEventArgsPool != null)
                    {
                        _socketEventArgsPool.Return(_eventArgs);
                    }
                    else
                    {
                        _eventArgs.Dispose();
                    }

                    _eventArgs = null;
                }

                // The exchange keeps a concurrent ProcessSend and this call from both disposing
                // the same timer.
                var sendTimer = Interlocked.Exchange(ref _sendTimer, null);
                if (sendTimer != null)
                {
                    sendTimer.Dispose();
                }

                // Nulled last. Code that runs afterwards sees null and skips raising events and
                // queuing.
                _socketInterface = null;
                _messageQueue = null;
            }
            finally
            {
                if (tempLock)
                {
                    Monitor.Exit(_disposeLock);
                }
            }
        }

        /// <summary>
        /// Drops the message without error when the processor is disposed or the queue already
        /// holds more than _maxQueueSize. With the TCP limit of 10, a message is still accepted
        /// when 10 are queued, so up to 11 can wait. It then tries to start a send, which returns
        /// at once if one is already running.
        /// </summary>
        public void SendMessage(Message message)
        {
            var messageQueue = _messageQueue;
            if (messageQueue == null || messageQueue.Count > _maxQueueSize)
            {
                return;
            }

            messageQueue.Enqueue(message);
            StartSend(_eventArgs);
        }

        /// <summary>
        /// Takes the current message or the next queued one, loads its next chunk into e and issues
        /// the send. e.BytesTransferred is read as the bytes the previous chunk of the current
        /// message put on the wire, so the message's send cursor advances by that amount.
        /// </summary>
        public void StartSend(SocketAsyncEventArgs e)
        {
            Timer sendTimeout = null;

            try
            {
                bool willRaiseEvent;
                Message message;
                int totalSent;

                // Fires when a pending send has not completed within 10 seconds, and treats it as
                // a socket failure.
                TimerCallback timeoutCallback = (o) =>
                {
                    if (_socketInterface != null)
                    {
                        _socketInterface.RaiseDisconnect(SocketDisconnectReason.SocketError);
                    }
                };

                willRaiseEvent = false;

                lock (_syncRoot)
                {
                    // A send already in flight resumes the queue itself in ProcessSend, and a
                    // disposed processor sends nothing.
                    if (_isSending || !_isAlive)
                    {
                        return;
                    }

                    _isSending = true;
                    Trace("StartSend");

                    //There is an outstanding _currentMessage that gives us a total amount we still need to send
                    //(maybe we sent 512 bytes of a 2048 byte message). We will keep going until _messageQueue complete
                    message = _currentMessage;
                    totalSent = e.BytesTransferred;

                    //Try to get a new message
                    if (message == null && _messageQueue.TryDequeue(out message))
                    {
                        // A new message starts at its beginning, so the byte count left in e from
                        // the previous message must not advance its cursor.
                        totalSent = 0;
                        _currentMessage = message;
                    }

                    //If no message exists to send, return
                    if (message == null)
                    {
                        Trace("No current message exists. Exiting events...");
                        _isSending = false;
                        return;
                    }

                    // Example: a 2048-byte message goes out as four 512-byte chunks. On the second
                    // call totalSent is 512, the cursor moves to 512, and bytes 512 to 1023 are
                    // copied into e.
                    message.WriteOutgoingData(_bufferOffset, e, totalSent);

                    // Armed before the send is issued, so a send that never completes still ends
                    // the connection.
                    sendTimeout = new Timer(timeoutCallback, null, 10000, Timeout.Infinite);

                    try
                    {
                        // willRaiseEvent becomes true when SendAsync or SendToAsync returns false,
                        // meaning the send finished synchronously and no Completed event will
                        // follow. Only a pending send moves the timer into _sendTimer; otherwise
                        // the finally below disposes it.
                        willRaiseEvent = _type == ChannelType.Tcp ? !_socket.SendAsync(e) : !_socket.SendToAsync(e);
                        if (!willRaiseEvent)
                        {
                            _sendTimer = sendTimeout;
                            sendTimeout = null;
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        // The socket was already closed, so the send is abandoned without raising
                        // a disconnect.
                        return;
                    }
                    finally
                    {
                        if (sendTimeout != null)
                        {
                            sendTimeout.Dispose();
                        }
                    }
                }

                if (willRaiseEvent)
                {
                    // A synchronous completion is handled here, outside the lock, and ProcessSend
                    // then calls StartSend again for the next chunk.
                    ProcessSend(e);
                }
            }
            catch (Exception ex)
            {
                // Any other failure ends the connection with ProcessingError.
                Logger.Error(ex, "Failed to start sending on channel processor. Disconnecting client.");

                if (_socketInterface != null)
                {
                    _socketInterface.RaiseDisconnect(SocketDisconnectReason.ProcessingError);
                }
            }
            finally
            {
                // Disposes a timer that was never handed to _sendTimer when an exception left the
                // lock early.
                if (sendTimeout != null)
                {
                    sendTimeout.Dispose();
                }
            }
        }

        /// <summary>
        /// Completion handler for a send, called directly by StartSend or from the Completed event.
        /// It cancels the send timeout first, so the timeout cannot disconnect a send that did
        /// finish. It then disconnects on a socket error, or, once the whole message has gone out,
        /// drops the current message so that StartSend dequeues the next one.
        /// </summary>
        public void ProcessSend(SocketAsyncEventArgs e)
        {
            Trace("ProcessSend");

            BaseSocketInterface socketInterface;

            lock (_syncRoot)
            {
                var sendTimer = Interlocked.Exchange(ref _sendTimer, null);
                if (sendTimer != null)
                {
                    sendTimer.Dispose();
                }

                socketInterface = _socketInterface;
                // A disposed processor stops here without continuing the send loop.
                if (!_isAlive || socketInterface == null) return;
            }

            if (e.SocketError != SocketError.Success) 
            {
                socketInterface.RaiseDisconnect(e.SocketError);
                _isSending = false;
                return;
            }

            var message = _currentMessage;

            // IsSendComplete adds the chunk just sent to the bytes counted before it. Example:
            // with 1536 already counted and 512 just sent, a 2048-byte message is complete.
            if (message != null && message.IsSendComplete(e.BytesTransferred))
            {
                Trace("Disposing completed message");
                message.Dispose();
                _currentMessage = null;
            }

            Trace("Resuming Send");

            lock (_syncRoot)
            {
                // Clearing the flag and restarting under one lock lets no other thread start a
                // send in between. The lock is reentrant, so StartSend's own lock on _syncRoot
                // succeeds.
                _isSending = false;
                StartSend(e);
            }
        }

        /// <summary>
        /// BaseSocketInterface starts only its TCP incoming processor this way.
        /// </summary>
        public void Start()
        {
            StartReceive(_eventArgs);
        }

        /// <summary>
        /// Arms one receive of up to 512 bytes into this processor's slice. A pending receive
        /// finishes later through the Completed event. A receive that completed synchronously is
        /// handed to ProcessReceive here, outside the lock.
        /// </summary>
        public void StartReceive(SocketAsyncEventArgs e)
        {
            try
            {
                Trace("StartReceive");

                var willRaiseEvent = false;

                lock (_syncRoot)
                {
                    if (!_isAlive)
                    {
                        return;
                    }

                    // Resets both offset and count, since WriteOutgoingData or earlier operations
                    // may have changed them.
                    e.SetBuffer(_bufferOffset, 512);

                    try
                    {
                        willRaiseEvent = _type == ChannelType.Tcp ? _socket.ReceiveAsync(e) : _socket.ReceiveFromAsync(e);
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                }

                if (!willRaiseEvent)
                {
                    ProcessReceive(e);
                }
            }
            catch (Exception ex)
            {
                var socketInterface = _socketInterface;

                if (socketInterface != null)
                {
                    // Logged as a warning with a snapshot of the connection's state rather than as
                    // an error; in either case the client is disconnected.
                    if (ex is InvalidOperationException)
                    {
                        var session = socketInterface.Session;
                        var idleFor = DateTime.UtcNow - socketInterface.DateCreated;

                        Logger.Warn(ex, "Failed to start receiving on channel processor for socket interface. Client will be disconnected.",
                            new {
                                socketInterface.ClientID,
                                socketInterface.IsConnected,
                                socketInterface.IsAuthenticated,
                                socketInterface.IsDisconnecting,
                                socketInterface.IsHandshaken,
                                HasSession = session != null,
                                IdleFor = (int)idleFor.TotalSeconds,
                                socketInterface.DateLastHandshake
                            });
                    }
                    else
                    {
                        Logger.Error(ex, "Failed to start receiving on channel processor for socket interface. Client will be disconnected.");
                    }

                    socketInterface.RaiseDisconnect(SocketDisconnectReason.ProcessingError);
                }
                else
                {
                    Logger.Error(ex, "Failed to start receiving on channel processor, without a connected client.");
                }
            }
        }

        /// <summary>
        /// Called for each completed receive. Implementations decide whether to process the data
        /// and whether to call StartReceive again.
        /// </summary>
        public abstract void ProcessReceive(SocketAsyncEventArgs e);

        /// <summary>
        /// Rebuilds framed messages from one read. A read can finish one message, hold several
        /// whole ones and begin another, so the loop consumes data until it is used up and leaves
        /// any unfinished message in _currentMessage for the next read. Example: if the current
        /// message needs 100 more body bytes and 512 arrive, AddIncomingData takes 100, the message
        /// is raised, and the other 412 bytes begin a new message's header.
        /// </summary>
        protected void ProcessIncomingData(SocketAsyncEventArgs e)
        {
            // The same 1024000-byte ceiling that InitializeBody applies to a message's TotalSize.
            if (e.BytesTransferred > 1024000)
            {
                throw new Exception("More data transferred (" + e.BytesTransferred + ") than permitted (" + 1024000 + ")");
            }

            // Copied out because the next receive reuses this slice of the shared buffer.
            var data = new byte[e.BytesTransferred];
            
            Buffer.BlockCopy(e.Buffer, e.Offset, data, 0, e.BytesTransferred);
            Trace("ProcessIncomingData");

            var indexAdjustment = 0;
            var message = _currentMessage;

            while (indexAdjustment < data.Length)
            {
                if (message == null)
                {
                    message  = _currentMessage = Message.FromIncoming();
                }

                //We need to initialize the message header - which we will only do if we still have data in this ProcessIncomingData cycle
                if (!message.Header.IsComplete)
                {
                    // Header bytes are consumed first. Once the header is complete, AddHeaderData
                    // allocates the body buffer, which the else branch needs.
                    indexAdjustment += message.AddHeaderData(data, indexAdjustment);
                }
                else
                {
                    indexAdjustment += message.AddIncomingData(data, indexAdjustment);

                    if (message.IsReceiveComplete)
                    {
                        var socketInterface = _socketInterface;
                        if (socketInterface != null)
                        {
                            socketInterface.RaiseMessageReceived(message);
                        }
                        
                        // The Message is disposed right after the handlers return, and its GetBody
                        // then throws, so handlers must read the body during the event.
                        message.Dispose();
                        message = _currentMessage = null;
                    }
                }
            }
        }
    }
}
