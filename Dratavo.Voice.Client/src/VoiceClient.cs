using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using Dratavo.Logging;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using Dratavo.Voice.Contracts;

namespace Dratavo.Voice.Client
{
    /// <summary>
    ///     Maintains a connection with a Dratavo voice server.
    /// </summary>
    public class VoiceClient : ClientSocketInterface
    {
        private uint _currentSequenceNumber;

        #region Events

        /// <summary>
        ///     Raised when this client is disconnected from the voice server.
        /// </summary>
        public event EventHandler<SocketDisconnectEventArgs> DisconnectedSession;

        /// <summary>
        ///     Raised when a user has left your session.
        /// </summary>
        public event EventHandler<EventArgs<UserLeftNotification>> UserLeft;

        /// <summary>
        ///     Raised when a user has joined your session.
        /// </summary>
        public event EventHandler<EventArgs<UserJoinedNotification>> UserJoined;

        /// <summary>
        ///     Raised when a user in your session has updated.
        /// </summary>
        public event EventHandler<EventArgs<UserUpdatedNotification>> UserUpdated;

        /// <summary>
        ///     Raised when a user has stopped voice transmission.
        /// </summary>
        public event EventHandler<EventArgs<TransmitEndNotification>> UserEndTransmission;

        /// <summary>
        ///     Raised when receiving a voice transmission from another session client.
        /// </summary>
        public event EventHandler<EventArgs<TransmitNotification>> VoiceTranmission;

        /// <summary>
        ///     Raised when a voice failover occurs.
        /// </summary>
        public event EventHandler<EventArgs<FailoverNotification>> Failover;

        /// <summary>
        ///     Raised when receiving a chat message notification from the voice server.
        /// </summary>
        public event EventHandler<EventArgs<ChatMessageNotification>> ChatMessageReceived;

        /// <summary>
        ///     Raised when receiving a response from the voice server to the 'ChatMessageRequest'
        /// </summary>
        public event EventHandler<EventArgs<ChatMessageResponse>> ChatMessageResponse;

        /// <summary>
        ///     Raised when a user list is received from the voice server.
        /// </summary>
        public event EventHandler<EventArgs<GetUsersResponse>> UserListUpdated;

        /// <summary>
        ///     Raised when the ping time between the client and server changes.
        /// </summary>
        public event EventHandler<EventArgs<TimeSpan>> PingUpdated;

        /// <summary>
        ///     Raised when a user is disconnected, either by server kick or disconnect
        /// </summary>
        public event EventHandler<EventArgs<UserDisconnectNotification>> UserDisconnected;

        /// <summary>
        ///     Raised when a user is sent a pending user request
        /// </summary>
        public event EventHandler<EventArgs<AddPendingUsersNotification>> AddPendingUsers;

        /// <summary>
        ///     Raised when a pending user is removed
        /// </summary>
        public event EventHandler<EventArgs<RemovePendingUserNotification>> RemovePendingUsers;

        /// <summary>
        ///     Raised when a session's voice instance changes
        /// </summary>
        public event EventHandler<EventArgs<VoiceInstanceChangedNotification>> VoiceInstanceChanged;
        #endregion

        #region Public properties

        private readonly Dictionary<int, IContractDispatcher> _contractDispatchers =
            new Dictionary<int, IContractDispatcher>();
        private Thread _handshakeThread;
        private DateTime _lastHandshakeSent;
        private readonly object _joinSync = new object();
        private ManualResetEvent _joinResetEvent;
        private ManualResetEvent _handshakeResetEvent;
        private JoinSessionResponse _joinResponse;

        /// <summary>
        ///     Gets or sets the connection state of a client instance.
        /// </summary>
        public ConnectionState ConnectionState = ConnectionState.Disconnected;

        /// <summary>
        ///     Gets or sets the unique session ID that identifies a user in chat session.
        /// </summary>
        public string SessionID { get; set; }

        /// <summary>
        ///     Gets or sets the name of the user who has joined a chat session.
        /// </summary>
        public string DisplayName { get; set; }
       
        /// <summary>
        ///     Gets or sets the URL for the user's avatar.
        /// </summary>
        public string AvatarUrl { get; set; }

        /// <summary>
        ///     Gets or sets a nullable value for the desktop client's unique user ID.
        /// </summary>
        public int? UserID { get; set; }

        /// <summary>
        ///     Gets or sets the name of the user's current game.
        /// </summary>
        public string InGameName { get; set; }

        /// <summary>
        ///     Gets or sets the region of the user's current game.
        /// </summary>
        public string InGameRegion { get; set; }

        /// <summary>
        ///     Gets the version of the client.
        /// </summary>
        public string ClientVersion { get; set; }

        /// <summary>
        ///     Gets whether or not loopback is enabled for this client.
        /// </summary>
        public bool LoopbackEnabled { get; private set; }

        /// <summary>
        ///     The current measure between the client and server.
        /// </summary>
        public TimeSpan Ping { get; private set; }
        
        /// <summary>
        ///     Gets or sets the access token for the voice server
        /// </summary>
        public long? AccessToken { get; set; }

        /// <summary>
        ///     Gets or sets the auth token for the voice server
        /// </summary>
        public string AuthToken { get; set; }

        #endregion

        #region Constructor/Destructors

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="port"></param>
        /// <param name="connectionInfo"></param>
        /// <param name="loopbackEnabled"></param>
        /// <param name="clientVersion"></param>
        private VoiceClient(VoiceConnectionInfo connectionInfo, int port, bool loopbackEnabled, string clientVersion)
            : base(connectionInfo.IPAddress, port, ClientSocketOptions.HandshakesEnabled)
        {
            SessionID = connectionInfo.InstanceID;
            DisplayName = connectionInfo.DisplayName;
            AvatarUrl = connectionInfo.AvatarUrl;
            UserID = connectionInfo.UserID;
            InGameName = connectionInfo.InGameName;
            InGameRegion = connectionInfo.InGameRegion;
            LoopbackEnabled = loopbackEnabled;
            ClientVersion = clientVersion;
            AccessToken = connectionInfo.AccessToken;
            AuthToken = connectionInfo.AuthToken;

            AddContractDispatcher<JoinSessionResponse>(OnJoinSession);
            AddContractDispatcher<Handshake>(OnHandshake);
            AddContractDispatcher<UserLeftNotification>(OnUserLeft);
            AddContractDispatcher<UserJoinedNotification>(OnUserJoined);
            AddContractDispatcher<UserUpdatedNotification>(OnUserUpdated);
            AddContractDispatcher<TransmitNotification>(OnVoiceTransmission);
            AddContractDispatcher<TransmitEndNotification>(OnTransmitEnd);
            AddContractDispatcher<FailoverNotification>(OnFailover);
            AddContractDispatcher<ChatMessageResponse>(OnChatMessageResponse);
            AddContractDispatcher<ChatMessageNotification>(OnChatMessageNotification);
            AddContractDispatcher<GetUsersResponse>(OnGetUsersResponse);
            AddContractDispatcher<UserDisconnectNotification>(OnUserDisconnected);
            AddContractDispatcher<VoiceInstanceChangedNotification>(OnVoiceInstanceChanged);
            AddContractDispatcher<AddPendingUsersNotification>(OnAddPendingUsersNotification);
            AddContractDispatcher<RemovePendingUserNotification>(OnRemovePendingUsersNotification);

            Disconnected += OnDisconnected;
            MessageReceived += OnMessageReceived;
        }

        #endregion

        #region Contract responses

        /// <summary>
        ///     Sends the stream handshake.
        /// </summary>
        private void SendHandshake()
        {
            _lastHandshakeSent = DateTime.UtcNow;

            SendPacket(new Handshake());
        }

        private void OnHandshake(BaseSocketInterface baseSocketInterface, Handshake handshake)
        {
            // if _lastHandshakeSent is default, then this must be the first

            if (_lastHandshakeSent != default(DateTime))
            {
                Ping = DateTime.UtcNow - _lastHandshakeSent;
                _lastHandshakeSent = default(DateTime);

                var handler = PingUpdated;

                if (handler != null)
                {
                    handler(this, new EventArgs<TimeSpan>(Ping));
                }
            }


            if (ConnectionState == ConnectionState.Handshaking)
            {
                ConnectionState = ConnectionState.Connected;

                lock (_joinSync)
                {
                    if (_handshakeResetEvent != null)
                    {
                        _handshakeResetEvent.Set();
                    }
                }
            }
        }

        /// <summary>
        ///     Gets a notification when a contact has sent this user a chat message.
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="chatMessageNotification"></param>
        private void OnChatMessageNotification(BaseSocketInterface baseSocketInterface,
            ChatMessageNotification chatMessageNotification)
        {
            var handler = ChatMessageReceived;

            if (handler != null)
            {
                handler(this, new EventArgs<ChatMessageNotification>(chatMessageNotification));
            }
        }

        /// <summary>
        ///   Gets the immediate response for sending a chat message 
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="chatMessageResponse"></param>
        private void OnChatMessageResponse(BaseSocketInterface baseSocketInterface,
            ChatMessageResponse chatMessageResponse)
        {
            var handler = ChatMessageResponse;

            if (handler != null)
            {
                handler(this, new EventArgs<ChatMessageResponse>(chatMessageResponse));
            }
        }

        /// <summary>
        ///     Gets notified of a failover to another voice server.
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="failoverNotification"></param>
        private void OnFailover(BaseSocketInterface baseSocketInterface, FailoverNotification failoverNotification)
        {
            Logger.Info("Received failover command from voice host. Failover to host '" + 
                failoverNotification.HostName + "' with IP address '" + 
                failoverNotification.IPAddress + "' and port '" + 
                failoverNotification.Port + "'");
            
            var handler = Failover;

            if (handler != null)
                handler(this, new EventArgs<FailoverNotification>(failoverNotification));
        }

        /// <summary>
        ///     Receiving a notification that a sesion client has ended their voice transmission.
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="notification"></param>
        private void OnTransmitEnd(BaseSocketInterface baseSocketInterface, TransmitEndNotification notification)
        {
            var handler = UserEndTransmission;

            if (handler != null)
                handler(this, new EventArgs<TransmitEndNotification>(notification));
        }

        /// <summary>
        ///     Receiving a notification that a session client has updated.
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="userUpdatedNotification"></param>
        private void OnUserUpdated(BaseSocketInterface baseSocketInterface, UserUpdatedNotification userUpdatedNotification)
        {
            var handler = UserUpdated;

            if (handler != null)
                handler(this, new EventArgs<UserUpdatedNotification>(userUpdatedNotification));
        }

        /// <summary>
        ///     Receive notification that a user has joined this user's session.
        /// </summary>
        private void OnUserJoined(BaseSocketInterface baseSocketInterface, UserJoinedNotification userJoinedNotification)
        {
            var handler = UserJoined;

            if (handler != null)
            {
                handler(this, new EventArgs<UserJoinedNotification>(userJoinedNotification));
            }
        }

        /// <summary>
        ///     Receive a section of voice data from another session client.
        /// </summary>
        private void OnVoiceTransmission(BaseSocketInterface baseSocketInterface, TransmitNotification voiceTransmissionResponse)
        {
            var handler = VoiceTranmission;

            if (handler != null)
            {
                handler(this, new EventArgs<TransmitNotification>(voiceTransmissionResponse));
            }
        }
        
        /// <summary>
        ///     Processes the OnJoinSession response status message.
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="joinSessionResponse"></param>
        private void OnJoinSession(BaseSocketInterface baseSocketInterface, JoinSessionResponse joinSessionResponse)
        {
            _joinResponse = joinSessionResponse;

            lock (_joinSync)
            {
                if (_joinResetEvent != null)
                {
                    _joinResetEvent.Set();
                }
            }
        }

        /// <summary>
        ///     Receive a notification that a user has left this user's session.
        /// </summary>
        private void OnUserLeft(BaseSocketInterface baseSocketInterface, UserLeftNotification userLeftNotification)
        {
            var handler = UserLeft;

            if (handler != null)
            {
                handler(this, new EventArgs<UserLeftNotification>(userLeftNotification));
            }
        }

        /// <summary>
        ///     Receive notification that a user has been disconnected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="notification"></param>
        private void OnUserDisconnected(object sender, UserDisconnectNotification notification)
        {
            var handler = UserDisconnected;

            if (handler != null)
            {
                handler(this, new EventArgs<UserDisconnectNotification>(notification));
            }
        }

        /// <summary>
        ///     Receives a notification that a session's voice instance changed
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="notification"></param>
        private void OnVoiceInstanceChanged(BaseSocketInterface socket, VoiceInstanceChangedNotification notification)
        {
            var handler = VoiceInstanceChanged;

            if (handler != null)
            {
                handler(this, new EventArgs<VoiceInstanceChangedNotification>(notification));
            }
        }

        /// <summary>
        ///     Gets the response for a get users request.
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="getUsersResponse"></param>
        private void OnGetUsersResponse(BaseSocketInterface baseSocketInterface, GetUsersResponse getUsersResponse)
        {
            var handler = UserListUpdated;

            if (handler != null)
                handler(this, new EventArgs<GetUsersResponse>(getUsersResponse));
        }

        /// <summary>
        ///     Gets when a pending user is added to this session
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="notification"></param>
        private void OnAddPendingUsersNotification(BaseSocketInterface baseSocketInterface, AddPendingUsersNotification notification)
        {
            var handler = AddPendingUsers;

            if (handler != null)
            {
                handler(this, new EventArgs<AddPendingUsersNotification>(notification));
            }
        }

        /// <summary>
        ///     Gets when a pending user is removed from this session
        /// </summary>
        /// <param name="baseSocketInterface"></param>
        /// <param name="notification"></param>
        private void OnRemovePendingUsersNotification(BaseSocketInterface baseSocketInterface, RemovePendingUserNotification notification)
        {
            var handler = RemovePendingUsers;

            if (handler != null)
            {
                handler(this, new EventArgs<RemovePendingUserNotification>(notification));
            }
        }

        #endregion
        
        public void AddContractDispatcher<T>(Action<BaseSocketInterface, T> handler) where T : Contract<T>, new()
        {
            int messageType = Contract<T>.MessageType;
            ContractDispatcher<T> dispatcher = new ContractDispatcher<T>(handler);

            _contractDispatchers.Add(messageType, dispatcher);
        }

        /// <summary>
        ///     Connects to a Dratavo voice server, returning the definitive response from said server.
        ///     At this point, we have <em>not</em> yet joined an actual session.
        /// </summary>
        /// <param name="millisecondsTimeout">Timeout (in ms) to connect to the voice server. -1 means no connection timeout.</param>
        public JoinSessionResponse TryConnect(int millisecondsTimeout = 2000)
        {
            JoinSessionResponse response = new JoinSessionResponse { Status = JoinSessionStatus.Timeout };
            
            try
            {
                if (Connect(millisecondsTimeout))
                {
                    response = Join();

                    if (response.Status == JoinSessionStatus.Successful)
                    {
                        _handshakeThread = new Thread(HandshakeThread) { IsBackground = true };
                        _handshakeThread.Start();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Unhandled exception occurred while connecting to a voice server.");
            }
            finally
            {
                if (response.Status != JoinSessionStatus.Successful)
                {
                    Dispose();
                }
            }
            return response;
        }

        /// <summary>
        ///     Attempts to connect to a port
        /// </summary>
        /// <param name="ports"></param>
        /// <param name="connectionInfo"></param>
        /// <param name="loopbackEnabled"></param>
        /// <param name="clientVersion"></param>
        /// <param name="joinSessionResponse"></param>
        /// <returns>VoiceClient object for port connection</returns>
        public static VoiceClient Connect(int[] ports, VoiceConnectionInfo connectionInfo, bool loopbackEnabled, string clientVersion, out JoinSessionResponse joinSessionResponse)
        {
            joinSessionResponse = new JoinSessionResponse { Status = JoinSessionStatus.SessionNotFound };

            // Attempt any leftover ports
            foreach (int target in ports)
            {
                Logger.Info("Attempting voice server connection on port " + target);

                var client = new VoiceClient(connectionInfo, target, loopbackEnabled, clientVersion);

                joinSessionResponse = client.TryConnect();

                if (joinSessionResponse.Status == JoinSessionStatus.Timeout ||
                    joinSessionResponse.Status == JoinSessionStatus.SessionNotFound)
                {
                    Logger.Info("Attempt on port " + target + " failed");
                    continue;
                }

                return client;
            }

            // Connection failures leftover
            try
            {
                using (var ping = new Ping())
                {
                    var opt = new PingOptions {DontFragment = true};

                    var buf = Encoding.ASCII.GetBytes("DratavoVoicePingTest");
                    var reply = ping.Send(connectionInfo.IPAddress, 500, buf, opt);

                    if (reply != null)
                    {
                        Logger.Info("Ping test analysis of connectivity to " + connectionInfo.IPAddress, new
                            {
                                reply.Status,
                                ReplyTime = reply.RoundtripTime
                            });
                    }
                    else
                    {
                        Logger.Warn("Ping test failed to return a reply.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Ping test failed with an unhandled exception!");
            }

            return null;
        }

        /// <summary>
        ///     Performs the join handshake and process with a voice server.
        /// </summary>
        /// <returns></returns>
        private JoinSessionResponse Join()
        {
            ConnectionState = ConnectionState.Joining;
            _joinResponse = null;

            var request = new JoinSessionRequest
                {
                    SessionID = SessionID,
                    DisplayName = DisplayName,
                    AvatarUrl = AvatarUrl,
                    UserID = UserID,
                    InGameName = InGameName,
                    InGameRegion = InGameRegion,
                    ClientVersion = ClientVersion,
                    AuthToken = AuthToken,
                    AccessToken = AccessToken,
                };

            try
            {
                using (_joinResetEvent = new ManualResetEvent(false))
                {
                    ConnectionState = ConnectionState.Connecting;
                    Logger.Info("Sending join session request...", new {request.SessionID, request.DisplayName, request.AvatarUrl, request.ClientVersion, request.InGameName, request.InGameRegion});

                    SendContract(request);

                    _joinResetEvent.WaitOne(2000);
                } // using joinResetEvent

                if (_joinResponse == null)
                {
                    Logger.Warn("Join session request timed out.");

                    return new JoinSessionResponse { Status = JoinSessionStatus.Timeout };
                }

                if (_joinResponse.Status != JoinSessionStatus.Successful)
                {
                    Logger.Warn("Join session request failed.", new { _joinResponse.Status });

                    return _joinResponse;
                }

                ClientID = _joinResponse.ClientID;
                ConnectionState = ConnectionState.Handshaking;

                using (_handshakeResetEvent = new ManualResetEvent(false))
                {
                    for (int attempt = 0; attempt < 5; attempt++)
                    {
                        _handshakeResetEvent.Reset();

                        Logger.Info("Sending handshake packet...", new { HandshakeAttempt = attempt + 1 });
                        SendHandshake();

                        if (attempt == 0)
                        {
                            IncomingDataChannelProcessor.Start();
                        }

                        _handshakeResetEvent.WaitOne(1000);

                        if (ConnectionState == ConnectionState.Connected)
                        {
                            break;
                        }
                    }
                } // using handshakeResetEvent

                if (ConnectionState != ConnectionState.Connected)
                {
                    Logger.Warn("Handshake timed out!");

                    return new JoinSessionResponse { Status = JoinSessionStatus.Timeout };
                }

                return _joinResponse;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                lock (_joinSync)
                {
                    _joinResetEvent = null;
                    _handshakeResetEvent = null;
                }
            }

            // Only an exception gets here, and a join that failed midway has not connected.
            return new JoinSessionResponse { Status = JoinSessionStatus.Timeout };
        }

        /// <summary>
        ///     Stops voice transmission from this client.
        /// </summary>
        public void EndTransmit()
        {
            var endTransmitRequest = new TransmitEndRequest();
            SendContract(endTransmitRequest);
        }

        /// <summary>
        ///     Increments the sequential sequence number field.
        /// </summary>
        /// <returns>an unsigned 32 bit integer value</returns>
        private uint GetNextSequenceNumber()
        {
           var t = _currentSequenceNumber = _currentSequenceNumber + 1;
           if (_currentSequenceNumber > 4294966295u) t = _currentSequenceNumber = 1;
           return t;
        }

        /// <summary>
        ///     Sends voice data to the voice server.
        /// </summary>
        public void Transmit(byte[] data)
        {
            var request = new TransmitRequest
                {
                    VoiceData = data,
                    LoopbackEnabled = LoopbackEnabled,
                    SequenceNumber = GetNextSequenceNumber()
                };

            SendPacket(request);
        }

        /// <summary>
        /// Called when a message is received.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="messageEventArgs"></param>
        private void OnMessageReceived(object sender, MessageEventArgs messageEventArgs)
        {
            if (!IsConnected)
            {
                return;
            }

            IContractDispatcher contractDispatcher = null;

            if (_contractDispatchers.TryGetValue(messageEventArgs.Message.Header.MessageType, out contractDispatcher))
            {
                contractDispatcher.Dispatch(this, messageEventArgs.Message);
            }
        }

        /// <summary>
        ///     Leave this voice chat session.
        /// </summary>
        public void LeaveSession()
        {
            var request = new LeaveSessionRequest();

            SendContract(request);
        }

        /// <summary>
        ///     Called when this client completely disconnects from the server.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDisconnected(object sender, SocketDisconnectEventArgs e)
        {
            if (ConnectionState == ConnectionState.Connected && DisconnectedSession != null)
            {
                DisconnectedSession(this, e);
            }

            ConnectionState = ConnectionState.Disconnected;
        }

        public override void Dispose()
        {
            if (_isDisposing) return;

            try
            {
                if (_handshakeThread != null)
                {
                    try
                    {
                        _handshakeThread.Interrupt();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "Failed to interrupt handshake thread!");
                    }
                }
                base.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to cleanly dispose DratavoVoiceClient!");
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void HandshakeThread()
        {
            while (!_isDisposing)
            {
                try
                {
                    Thread.Sleep(10000);

                    if (!IsConnected) continue;

                    DoHandshake();
                }
                catch (ThreadInterruptedException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "[VoiceClient] Handshake thread error");
                }
            }
        } 

        private void DoHandshake()
        {
            try
            {
                SendHandshake();

                var request = new TestContract();
                request.Message = new byte[1];
                SendContract(request);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to send handshake! Disconnecting...");
                Disconnect(SocketDisconnectReason.NoDataReceived);
            }
        }
    } // Class
} // Namespace
