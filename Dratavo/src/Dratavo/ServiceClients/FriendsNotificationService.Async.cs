/*
 * Keeps one WebSocket connection to the notifications service and turns each incoming JSON frame
 * into a typed contract and a static .NET event. Connect stores the session values and opens the
 * socket. Socket_Opened sends a JoinRequest. A successful JoinResponse starts a periodic Handshake
 * heartbeat and raises ClientConnected. Incoming frames are read as a TypeID/Body envelope. The
 * TypeID selects both the CLR type from contractTypes and the raise method from contractMethods,
 * and both maps are filled once by the static constructor. Outgoing requests go through Send,
 * which wraps them in the same envelope, and Disconnect, Socket_Closed and Socket_Error share the
 * teardown path that stops the heartbeat timer and raises ClientDisconnected.
 */
using Dratavo.ServiceClients.Contracts;
using Dratavo.SocketMessages;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using WebSocket4Net;
using static Dratavo.ServiceClients.WebSocketClient;

namespace Dratavo.ServiceClients
{
    public static partial class FriendsNotificationService
    {
        /// <summary>
        /// Maps a wire TypeID to the CLR type that the envelope Body is deserialized into. It is
        /// read by Socket_MessageReceived and written only by BuildContractMap. Every key here
        /// needs the same key in contractMethods, or the message is deserialized and then dropped
        /// without any event.
        /// </summary>
        private static readonly ConcurrentDictionary<long, Type> contractTypes = new ConcurrentDictionary<long, Type>();
        /// <summary>
        /// Maps the same wire TypeIDs to the private On...Received methods that raise the public
        /// events. Each method receives the already deserialized object and casts it with "as", so
        /// the type stored under a key in contractTypes has to match the type that method casts to.
        /// </summary>
        private static readonly ConcurrentDictionary<long, Action<object>> contractMethods = new ConcurrentDictionary<long, Action<object>>();

        /// <summary>
        /// Builds a dictionary of the types in the contracts assembly and dispatches method to call when that type is received
        /// </summary>
        static FriendsNotificationService()
        {
            // A static constructor runs once, before the first access to any static member. Both
            // maps are therefore complete before Connect can create a socket or any message can
            // arrive.
            BuildContractMap();
        }

        #region Service

        /// <summary>
        /// The four fields are set by Connect and read later by Socket_Opened, because the
        /// JoinRequest can only be built once the socket reports that it is open. _userId is stored
        /// as a string and parsed to an int only at that point.
        /// </summary>
        private static string _sessionId;
        private static string _userId;
        private static string _machineKey;
        private static string _clientVersion;

        /// <summary>
        /// The socket is null until the first Connect, and each Connect replaces it. SocketState,
        /// Send and the heartbeat callback all test it for null before using it, but Disconnect
        /// does not.
        /// </summary>
        private static WebSocket socket;

        #region Heartbeats

        /// <summary>
        /// This is re-read from the current configuration on every access. Connect reads it once
        /// when it builds the socket, so a changed URL takes effect only on the next Connect.
        /// </summary>
        private static string serviceUrl => Common.ConfigurationManager.CurrentConfiguration.ServiceUrls.Notifications;

        #endregion

        /// <summary>
        /// Returns WebSocketState.None before the first Connect, when socket is still null.
        /// Otherwise it reports the live state of the current socket.
        /// </summary>
        public static WebSocketState SocketState => socket?.State ?? WebSocketState.None;

        /// <summary>
        /// Fills both lookup tables under identical numeric keys. ConcurrentDictionary.TryAdd keeps
        /// the first value when a key is already present and returns false, so a repeated key here
        /// would silently keep the earlier type or method.
        /// </summary>
        private static void BuildContractMap()
        {

            // As a traced example, a frame whose TypeID is -439561082 has its Body deserialized as
            // AttachmentNotification, and the same key in contractMethods then routes it to
            // OnAttachmentNotificationReceived.
            contractTypes.TryAdd(-439561082, typeof(Dratavo.ServiceClients.Contracts.AttachmentNotification));
            contractTypes.TryAdd(1235570992, typeof(Dratavo.ServiceClients.Contracts.ChannelContract));
            contractTypes.TryAdd(705131365, typeof(Dratavo.ServiceClients.Contracts.ConversationMessageResponse));
            contractTypes.TryAdd(-635182161, typeof(Dratavo.ServiceClients.Contracts.ConversationMessageNotification));
            contractTypes.TryAdd(-695526586, typeof(Dratavo.ServiceClients.Contracts.ConversationReadNotification));
            contractTypes.TryAdd(1278532235, typeof(Dratavo.ServiceClients.Contracts.ExternalAccountContract));
            contractTypes.TryAdd(-1424394004, typeof(Dratavo.ServiceClients.Contracts.ExternalCommunityEmoticonContract));
            contractTypes.TryAdd(-432598648, typeof(Dratavo.ServiceClients.Contracts.FriendHintContract));
            contractTypes.TryAdd(580569888, typeof(Dratavo.ServiceClients.Contracts.FriendshipChangeNotification));
            contractTypes.TryAdd(-1001397130, typeof(Dratavo.ServiceClients.Contracts.FriendSuggestionNotification));
            contractTypes.TryAdd(149631008, typeof(Dratavo.ServiceClients.Contracts.GroupChangeNotification));
            contractTypes.TryAdd(1578025038, typeof(Dratavo.ServiceClients.Contracts.GroupEmoticonNotification));
            contractTypes.TryAdd(1519023790, typeof(Dratavo.ServiceClients.Contracts.GroupGiveawayChangedNotification));
            contractTypes.TryAdd(-202331355, typeof(Dratavo.ServiceClients.Contracts.GroupGiveawayNotification));
            contractTypes.TryAdd(-1318725298, typeof(Dratavo.ServiceClients.Contracts.GroupGiveawaySettingsNotification));
            contractTypes.TryAdd(-1732183626, typeof(Dratavo.ServiceClients.Contracts.GroupInvitationNotification));
            contractTypes.TryAdd(-358993500, typeof(Dratavo.ServiceClients.Contracts.GroupMembershipNotification));
            contractTypes.TryAdd(1283752302, typeof(Dratavo.ServiceClients.Contracts.GroupNotification));
            contractTypes.TryAdd(-815972846, typeof(Dratavo.ServiceClients.Contracts.GroupMemberContract));
            contractTypes.TryAdd(-1942550100, typeof(Dratavo.ServiceClients.Contracts.GroupPollChangedNotification));
            contractTypes.TryAdd(-1111006316, typeof(Dratavo.ServiceClients.Contracts.GroupPollNotification));
            contractTypes.TryAdd(72981382, typeof(Dratavo.ServiceClients.Contracts.GroupPreferenceNotification));
            contractTypes.TryAdd(1726856442, typeof(Dratavo.ServiceClients.Contracts.GroupRoleNotification));
            contractTypes.TryAdd(-34150280, typeof(Dratavo.ServiceClients.Contracts.GroupPollSettingsNotification));
            contractTypes.TryAdd(-786184341, typeof(Dratavo.ServiceClients.Contracts.TwitchGroupSuggestionNotification));
            contractTypes.TryAdd(459473430, typeof(Dratavo.ServiceClients.Contracts.GroupSuggestionsNotification));
            contractTypes.TryAdd(-1669214322, typeof(Dratavo.ServiceClients.Contracts.CallNotification));
            contractTypes.TryAdd(-1145188782, typeof(Dratavo.ServiceClients.Contracts.CallRespondedNotification));
            contractTypes.TryAdd(-1443549391, typeof(Dratavo.ServiceClients.Contracts.MutualFriendNotification));
            contractTypes.TryAdd(1216900677, typeof(Dratavo.ServiceClients.Contracts.FriendshipRemovedNotification));
            contractTypes.TryAdd(937250613, typeof(Dratavo.ServiceClients.Contracts.UserChangeNotification));
            contractTypes.TryAdd(-1554170625, typeof(Dratavo.ServiceClients.Contracts.UserProfileNotification));
            contractTypes.TryAdd(-815187584, typeof(Dratavo.ServiceClients.Contracts.JoinResponse));
            // The Handshake type is also sent outbound by SendHandshake under this same key.
            // Handshake frames from the service therefore arrive through HandshakeReceived like
            // any other contract.
            contractTypes.TryAdd(-476754606, typeof(Handshake));

            
            // Only keys present in both maps lead to an event. The key order here has no effect,
            // because lookups are by key.
            contractMethods.TryAdd(-439561082, OnAttachmentNotificationReceived);
            contractMethods.TryAdd(1235570992, OnChannelContractReceived);
            contractMethods.TryAdd(705131365, OnConversationMessageResponseReceived);
            contractMethods.TryAdd(-635182161, OnConversationMessageNotificationReceived);
            contractMethods.TryAdd(-695526586, OnConversationReadNotificationReceived);
            contractMethods.TryAdd(1278532235, OnExternalAccountNotificationReceived);
            contractMethods.TryAdd(-1424394004, OnExternalCommunityEmoticonNotificationReceived);
            contractMethods.TryAdd(-432598648, OnFriendHintContractReceived);
            contractMethods.TryAdd(580569888, OnFriendshipChangeNotificationReceived);
            contractMethods.TryAdd(-1001397130, OnFriendSuggestionNotificationReceived);
            contractMethods.TryAdd(149631008, OnGroupChangeNotificationReceived);
            contractMethods.TryAdd(1578025038, OnGroupEmoticonNotificationReceived);
            contractMethods.TryAdd(1519023790, OnGroupGiveawayChangedNotificationReceived);
            contractMethods.TryAdd(-202331355, OnGroupGiveawayNotificationReceived);
            contractMethods.TryAdd(-1318725298, OnGroupGiveawaySettingsNotificationReceived);
            contractMethods.TryAdd(-1732183626, OnGroupInvitationNotificationReceived);
            contractMethods.TryAdd(-358993500, OnGroupMembershipNotificationReceived);
            contractMethods.TryAdd(1283752302, OnGroupNotificationReceived);
            contractMethods.TryAdd(-815972846, OnGroupMemberNotificationReceived);
            contractMethods.TryAdd(-1942550100, OnGroupPollChangedNotificationReceived);
            contractMethods.TryAdd(-1111006316, OnGroupPollNotificationReceived);
            contractMethods.TryAdd(72981382, OnGroupPreferenceNotificationReceived);
            contractMethods.TryAdd(1726856442, OnGroupRoleNotificationReceived);
            contractMethods.TryAdd(-34150280, OnGroupPollSettingsNotificationReceived);
            contractMethods.TryAdd(-786184341, OnTwitchGroupSuggestionNotificationReceived);
            contractMethods.TryAdd(459473430, OnGroupSuggestionsNotificationReceived);
            contractMethods.TryAdd(-1443549391, OnMutualFriendNotificationReceived);
            contractMethods.TryAdd(1216900677, OnFriendshipRemovedNotificationReceived);
            contractMethods.TryAdd(937250613, OnUserChangeNotificationReceived);
            contractMethods.TryAdd(-1554170625, OnUserProfileNotificationReceived);
            // Unlike the other entries, OnJoinResponseReceived also drives the connection state.
            // It starts heartbeats and raises ClientConnected on success, and it disconnects on
            // failure.
            contractMethods.TryAdd(-815187584, OnJoinResponseReceived);
            contractMethods.TryAdd(-476754606, OnHandshakeReceived);

            // These two call entries sit after the rest, but their keys match the CallNotification
            // and CallRespondedNotification entries in contractTypes.
            contractMethods.TryAdd(-1669214322, OnCallNotificationReceived);
            contractMethods.TryAdd(-1145188782, OnCallResponseReasonNotificationReceived);
        }

        /// <summary>
        /// Publically exposed method to connect to the notification service,
        ///     and setup instanced variables for later usage in requesting headers
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="userId"></param>
        /// <param name="machineKey"></param>
        /// <param name="clientVersion"></param>
        public static void Connect(string sessionId, string userId, string machineKey, string clientVersion)
        {
            // The log line includes the user id and client version, but not the session id or
            // machine key.
            Common.MobileLogger.Info($"FriendsNotificationService->Connect(): Attempting to connect. {userId} {clientVersion}");
            // These values are kept for Socket_Opened, which runs later on the socket's own event
            // once the connection is up.
            _sessionId = sessionId;
            _userId = userId;
            _machineKey = machineKey;
            _clientVersion = clientVersion;

            // A new WebSocket instance is built for every call, using the service URL read at this
            // moment.
            socket = new WebSocket(serviceUrl);
            // The TCP connect goes through DirectConnector, defined in the other part of this
            // class. It reports the outcome only through its Completed event, from a continuation
            // of ConnectAsync.
            socket.Proxy = new DirectConnector();

            // All handlers are attached before Open, so an Opened or Error raised by a fast
            // connection is not missed.
            socket.Opened += Socket_Opened;
            socket.Error += Socket_Error;
            socket.Closed += Socket_Closed;

            socket.MessageReceived += Socket_MessageReceived;

            // Open returns before the connection is established. Joining continues in
            // Socket_Opened, and a connect failure arrives through Socket_Error.
            socket.Open();
        }

        /// <summary>
        /// Disconnect from the notification service. Remove listeners before disconnecting from
        ///     socket, and stop all heartbeats currently happening.
        /// </summary>
        /// <param name="userInitiated"></param>
        public static void Disconnect(bool userInitiated = false)
        {
            // Logs whether the caller asked for this disconnect or it was triggered internally,
            // for example by Socket_Error, a failed join or an exception in Socket_Opened, all of
            // which use the default false.
            Common.MobileLogger.Info($"FriendsNotificationService->Disconnect: userInitiated? {userInitiated}");
            // The handlers are detached before Close. Closing then no longer reaches
            // Socket_Closed, so one Disconnect raises ClientDisconnected only once, with the
            // reason chosen below rather than ServerInitiated.
            socket.Opened -= Socket_Opened;
            socket.Error -= Socket_Error;
            socket.Closed -= Socket_Closed;

            socket.MessageReceived -= Socket_MessageReceived;

            // This closes the socket whose handlers were just removed, so no further messages from
            // it are dispatched.
            socket.Close();

            // Disposes the heartbeat timer so no more Handshake frames are sent after the close.
            StopHeartbeats();

            // The reason is ClientInitiated only when the caller passes true. Every internal
            // caller uses the default, so errors and rejected joins are reported as Dropped.
            OnClientDisconnected(userInitiated ? DisconnectReason.ClientInitiated : DisconnectReason.Dropped);
        }

        /// <summary>
        /// Handler for when a message is received from the notification service.
        /// 
        /// After constructing the correct WebSocketMessage object, attempt to 
        /// deserialize the body of the message to the correct type (contained in the
        /// contracts map)
        /// 
        /// From this new object, we call the appropriate handler for the new contract type,
        /// which will notify subscribed parties of the new information.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Socket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Empty or whitespace-only frames are ignored before any JSON parsing is attempted.
            if (string.IsNullOrWhiteSpace(e.Message))
            {
                return;
            }
            // The try covers parsing and the subscriber callbacks. A malformed frame, a null
            // envelope or a subscriber that throws is logged, and the socket stays open.
            try
            {
                // The envelope's Body is declared as object, so Json.NET leaves it as a JSON token
                // tree rather than a typed contract. Body.ToString() below turns it back into JSON
                // text for the second, typed pass.
                var message = Newtonsoft.Json.JsonConvert.DeserializeObject<WebSocketMessage>(e.Message);
                // A TypeID missing from contractTypes is dropped without logging.
                if (contractTypes.TryGetValue(message.TypeID, out var handlerType))
                {
                    // This is the second deserialization pass, into the type chosen by TypeID. For
                    // example, {"TypeID":-815187584,"Body":{...}} becomes a JoinResponse here. If
                    // Body is absent, ToString throws and the catch logs it.
                    var obj = Newtonsoft.Json.JsonConvert.DeserializeObject(message.Body.ToString(), handlerType);
                    // A body that deserializes to null is discarded without raising any event.
                    if (obj == null)
                    {
                        return;
                    }
                    // The key was found in contractTypes above, so this lookup only fails if
                    // contractMethods lacks the same key.
                    if (contractMethods.TryGetValue(message.TypeID, out var handlerMethod))
                    {
                        // The raise method runs synchronously on the thread that delivered the
                        // frame, and no thread marshalling is done here. If one subscriber throws,
                        // the remaining subscribers of that event are not called.
                        handlerMethod(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure affects only this frame. The method returns after logging, and later
                // frames are still processed.
                Common.MobileLogger.Warn("FriendsNotificationService->Socket_MessageReceived failed with an exception.", ex);
            }
        }

        /// <summary>
        /// On socket close handler, we want to stop all heartbeat activity and alert
        /// subscribed parties of the socket disconnect
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Socket_Closed(object sender, EventArgs e)
        {
            // Reached only when the socket closes while its handlers are still attached, which
            // means the close was not started by Disconnect. The stop runs first so no heartbeat
            // is sent on a closed socket.
            StopHeartbeats();
            // Any close that reaches this handler is reported as ServerInitiated, whatever its
            // actual cause.
            OnClientDisconnected(DisconnectReason.ServerInitiated);
        }

        /// <summary>
        /// Call Disconnect if the socket broadcasts an exception.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Socket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            // The exception carried by the socket event is logged before teardown.
            Common.MobileLogger.Error("FriendsNotificationService->Socket_Error: an error was propagated up by the web socket. Exception: ", e.Exception);
            // Disconnect is called with the default argument, so subscribers receive
            // DisconnectReason.Dropped.
            Disconnect();
        }

        /// <summary>
        /// If the socket has opened, then we proceed with the service login.
        /// 
        /// Build a JoinRequest object and send it over the web socket.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Socket_Opened(object sender, EventArgs e)
        {
            try
            {
                // The join request asks for no cipher: the algorithm is CipherAlgorithmType.None
                // cast to int, the strength is 0 and the public key is null. The remaining values
                // come from the fields stored by Connect, and the reported status is Online.
                var request = new JoinRequest
                {
                    CipherAlgorithm = (int)System.Security.Authentication.CipherAlgorithmType.None,
                    CipherStrength = 0,
                    ClientVersion = _clientVersion,
                    PublicKey = null,
                    MachineKey = _machineKey,
                    UserID = int.Parse(_userId),
                    SessionID = _sessionId,
                    Status = UserConnectionStatus.Online
                };
                // Because this runs inside the Opened event, the socket should already be Open, so
                // Send's state check lets the request through.
                Send(-2101997347, request);
            }
            catch (Exception ex)
            {
                // Reached when building the request fails, for example when int.Parse rejects a
                // null, non-numeric or out-of-range user id such as "3000000000". Send catches its
                // own exceptions and does not raise them here.
                Common.MobileLogger.Warn($"FriendsNotificationService->Socket_Opened()", ex);
                // Without a valid join the connection is useless, so it is torn down and reported
                // as Dropped.
                Disconnect();
            }
        }

        #endregion

        #region Event Handlers

        #region AttachmentNotificationReceived
        /// <summary>
        /// Every public event in this class is static and raised with a null sender. Subscribers
        /// get the payload only from the EventArgs field.
        /// </summary>
        public static event EventHandler<AttachmentNotificationReceivedEventArgs> AttachmentNotificationReceived;

        private static void OnAttachmentNotificationReceived(object contract)
        {
            // The "as" cast yields null if the object is not an AttachmentNotification. With the
            // key pairing in BuildContractMap, the object passed in is always of that type.
            AttachmentNotificationReceived?.Invoke(null, new AttachmentNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.AttachmentNotification));
        }

        /// <summary>
        /// Each EventArgs class in this region exposes its payload as a public, writable field
        /// rather than a property.
        /// </summary>
        public class AttachmentNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.AttachmentNotification Contract;
            public AttachmentNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.AttachmentNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region ChannelContractReceived
        public static event EventHandler<ChannelContractReceivedEventArgs> ChannelContractReceived;

        private static void OnChannelContractReceived(object contract)
        {
            // Raised for frames with TypeID 1235570992, whose body was deserialized as
            // ChannelContract.
            ChannelContractReceived?.Invoke(null, new ChannelContractReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.ChannelContract));
        }

        public class ChannelContractReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.ChannelContract Contract;
            public ChannelContractReceivedEventArgs(Dratavo.ServiceClients.Contracts.ChannelContract contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region ConversationMessageResponseReceived
        public static event EventHandler<ConversationMessageResponseReceivedEventArgs> ConversationMessageResponseReceived;

        private static void OnConversationMessageResponseReceived(object contract)
        {
            // Raised for frames with TypeID 705131365, carrying a ConversationMessageResponse.
            ConversationMessageResponseReceived?.Invoke(null, new ConversationMessageResponseReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.ConversationMessageResponse));
        }

        public class ConversationMessageResponseReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.ConversationMessageResponse Contract;
            public ConversationMessageResponseReceivedEventArgs(Dratavo.ServiceClients.Contracts.ConversationMessageResponse contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region ConversationMessageNotificationReceived
        public static event EventHandler<ConversationMessageNotificationReceivedEventArgs> ConversationMessageNotificationReceived;

        private static void OnConversationMessageNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -635182161, carrying a
            // ConversationMessageNotification.
            ConversationMessageNotificationReceived?.Invoke(null, new ConversationMessageNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.ConversationMessageNotification));
        }

        public class ConversationMessageNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.ConversationMessageNotification Contract;
            public ConversationMessageNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.ConversationMessageNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region ConversationReadNotificationReceived
        public static event EventHandler<ConversationReadNotificationReceivedEventArgs> ConversationReadNotificationReceived;

        private static void OnConversationReadNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -695526586, carrying a ConversationReadNotification.
            ConversationReadNotificationReceived?.Invoke(null, new ConversationReadNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.ConversationReadNotification));
        }

        public class ConversationReadNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.ConversationReadNotification Contract;
            public ConversationReadNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.ConversationReadNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region ExternalAccountNotificationReceived
        public static event EventHandler<ExternalAccountNotificationReceivedEventArgs> ExternalAccountNotificationReceived;

        private static void OnExternalAccountNotificationReceived(object contract)
        {
            // Despite the event name, the payload type is ExternalAccountContract, registered
            // under TypeID 1278532235.
            ExternalAccountNotificationReceived?.Invoke(null, new ExternalAccountNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.ExternalAccountContract));
        }

        public class ExternalAccountNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.ExternalAccountContract Contract;
            public ExternalAccountNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.ExternalAccountContract contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region ExternalCommunityEmoticonNotificationReceived
        public static event EventHandler<ExternalCommunityEmoticonNotificationReceivedEventArgs> ExternalCommunityEmoticonNotificationReceived;

        private static void OnExternalCommunityEmoticonNotificationReceived(object contract)
        {
            // The payload type is ExternalCommunityEmoticonContract, registered under TypeID
            // -1424394004.
            ExternalCommunityEmoticonNotificationReceived?.Invoke(null, new ExternalCommunityEmoticonNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.ExternalCommunityEmoticonContract));
        }

        public class ExternalCommunityEmoticonNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.ExternalCommunityEmoticonContract Contract;
            public ExternalCommunityEmoticonNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.ExternalCommunityEmoticonContract contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region FriendHintContractReceived
        public static event EventHandler<FriendHintContractReceivedEventArgs> FriendHintContractReceived;

        private static void OnFriendHintContractReceived(object contract)
        {
            // Raised for frames with TypeID -432598648, carrying a FriendHintContract.
            FriendHintContractReceived?.Invoke(null, new FriendHintContractReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.FriendHintContract));
        }

        public class FriendHintContractReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.FriendHintContract Contract;
            public FriendHintContractReceivedEventArgs(Dratavo.ServiceClients.Contracts.FriendHintContract contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region FriendshipChangeNotificationReceived
        public static event EventHandler<FriendshipChangeNotificationReceivedEventArgs> FriendshipChangeNotificationReceived;

        private static void OnFriendshipChangeNotificationReceived(object contract)
        {
            // Raised for frames with TypeID 580569888, carrying a FriendshipChangeNotification.
            FriendshipChangeNotificationReceived?.Invoke(null, new FriendshipChangeNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.FriendshipChangeNotification));
        }

        public class FriendshipChangeNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.FriendshipChangeNotification Contract;
            public FriendshipChangeNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.FriendshipChangeNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region FriendSuggestionNotificationReceived
        public static event EventHandler<FriendSuggestionNotificationReceivedEventArgs> FriendSuggestionNotificationReceived;

        private static void OnFriendSuggestionNotificationReceived(object contract)
        {
            FriendSuggestionNotificationReceived?.Invoke(null, new FriendSuggestionNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.FriendSuggestionNotification));
        }

        public class FriendSuggestionNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.FriendSuggestionNotification Contract;
            public FriendSuggestionNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.FriendSuggestionNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupChangeNotificationReceived
        public static event EventHandler<GroupChangeNotificationReceivedEventArgs> GroupChangeNotificationReceived;

        private static void OnGroupChangeNotificationReceived(object contract)
        {
            // Raised for frames with TypeID 149631008, carrying a GroupChangeNotification.
            GroupChangeNotificationReceived?.Invoke(null, new GroupChangeNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupChangeNotification));
        }

        public class GroupChangeNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupChangeNotification Contract;
            public GroupChangeNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupChangeNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupEmoticonNotificationReceived
        public static event EventHandler<GroupEmoticonNotificationReceivedEventArgs> GroupEmoticonNotificationReceived;

        private static void OnGroupEmoticonNotificationReceived(object contract)
        {
            GroupEmoticonNotificationReceived?.Invoke(null, new GroupEmoticonNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupEmoticonNotification));
        }

        public class GroupEmoticonNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupEmoticonNotification Contract;
            public GroupEmoticonNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupEmoticonNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupGiveawayChangedNotificationReceived
        public static event EventHandler<GroupGiveawayChangedNotificationReceivedEventArgs> GroupGiveawayChangedNotificationReceived;

        private static void OnGroupGiveawayChangedNotificationReceived(object contract)
        {
            GroupGiveawayChangedNotificationReceived?.Invoke(null, new GroupGiveawayChangedNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupGiveawayChangedNotification));
        }

        public class GroupGiveawayChangedNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupGiveawayChangedNotification Contract;
            public GroupGiveawayChangedNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupGiveawayChangedNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupGiveawayNotificationReceived
        public static event EventHandler<GroupGiveawayNotificationReceivedEventArgs> GroupGiveawayNotificationReceived;

        private static void OnGroupGiveawayNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -202331355, carrying a GroupGiveawayNotification.
            GroupGiveawayNotificationReceived?.Invoke(null, new GroupGiveawayNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupGiveawayNotification));
        }

        public class GroupGiveawayNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupGiveawayNotification Contract;
            public GroupGiveawayNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupGiveawayNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupGiveawaySettingsNotificationReceived
        public static event EventHandler<GroupGiveawaySettingsNotificationReceivedEventArgs> GroupGiveawaySettingsNotificationReceived;

        private static void OnGroupGiveawaySettingsNotificationReceived(object contract)
        {
            GroupGiveawaySettingsNotificationReceived?.Invoke(null, new GroupGiveawaySettingsNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupGiveawaySettingsNotification));
        }

        public class GroupGiveawaySettingsNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupGiveawaySettingsNotification Contract;
            public GroupGiveawaySettingsNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupGiveawaySettingsNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupInvitationNotificationReceived
        public static event EventHandler<GroupInvitationNotificationReceivedEventArgs> GroupInvitationNotificationReceived;

        private static void OnGroupInvitationNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -1732183626, carrying a GroupInvitationNotification.
            GroupInvitationNotificationReceived?.Invoke(null, new GroupInvitationNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupInvitationNotification));
        }

        public class GroupInvitationNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupInvitationNotification Contract;
            public GroupInvitationNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupInvitationNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupMembershipNotificationReceived
        public static event EventHandler<GroupMembershipNotificationReceivedEventArgs> GroupMembershipNotificationReceived;

        private static void OnGroupMembershipNotificationReceived(object contract)
        {
            GroupMembershipNotificationReceived?.Invoke(null, new GroupMembershipNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupMembershipNotification));
        }

        public class GroupMembershipNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupMembershipNotification Contract;
            public GroupMembershipNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupMembershipNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupNotificationReceived
        public static event EventHandler<GroupNotificationReceivedEventArgs> GroupNotificationReceived;

        private static void OnGroupNotificationReceived(object contract)
        {
            // Raised for frames with TypeID 1283752302, carrying a GroupNotification.
            GroupNotificationReceived?.Invoke(null, new GroupNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupNotification));
        }

        public class GroupNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupNotification Contract;
            public GroupNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupMemberNotificationReceived
        public static event EventHandler<GroupMemberNotificationReceivedEventArgs> GroupMemberNotificationReceived;

        private static void OnGroupMemberNotificationReceived(object contract)
        {
            // Despite the event name, the payload type is GroupMemberContract, registered under
            // TypeID -815972846.
            GroupMemberNotificationReceived?.Invoke(null, new GroupMemberNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupMemberContract));
        }

        public class GroupMemberNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupMemberContract Contract;
            public GroupMemberNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupMemberContract contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupPollChangedNotificationReceived
        public static event EventHandler<GroupPollChangedNotificationReceivedEventArgs> GroupPollChangedNotificationReceived;

        private static void OnGroupPollChangedNotificationReceived(object contract)
        {
            GroupPollChangedNotificationReceived?.Invoke(null, new GroupPollChangedNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupPollChangedNotification));
        }

        public class GroupPollChangedNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupPollChangedNotification Contract;
            public GroupPollChangedNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupPollChangedNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupPollNotificationReceived
        public static event EventHandler<GroupPollNotificationReceivedEventArgs> GroupPollNotificationReceived;

        private static void OnGroupPollNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -1111006316, carrying a GroupPollNotification.
            GroupPollNotificationReceived?.Invoke(null, new GroupPollNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupPollNotification));
        }

        public class GroupPollNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupPollNotification Contract;
            public GroupPollNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupPollNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupPreferenceNotificationReceived
        public static event EventHandler<GroupPreferenceNotificationReceivedEventArgs> GroupPreferenceNotificationReceived;

        private static void OnGroupPreferenceNotificationReceived(object contract)
        {
            GroupPreferenceNotificationReceived?.Invoke(null, new GroupPreferenceNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupPreferenceNotification));
        }

        public class GroupPreferenceNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupPreferenceNotification Contract;
            public GroupPreferenceNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupPreferenceNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupRoleNotificationReceived
        public static event EventHandler<GroupRoleNotificationReceivedEventArgs> GroupRoleNotificationReceived;

        private static void OnGroupRoleNotificationReceived(object contract)
        {
            // Raised for frames with TypeID 1726856442, carrying a GroupRoleNotification.
            GroupRoleNotificationReceived?.Invoke(null, new GroupRoleNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupRoleNotification));
        }

        public class GroupRoleNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupRoleNotification Contract;
            public GroupRoleNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupRoleNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupPollSettingsNotificationReceived
        public static event EventHandler<GroupPollSettingsNotificationReceivedEventArgs> GroupPollSettingsNotificationReceived;

        private static void OnGroupPollSettingsNotificationReceived(object contract)
        {
            GroupPollSettingsNotificationReceived?.Invoke(null, new GroupPollSettingsNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupPollSettingsNotification));
        }

        public class GroupPollSettingsNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupPollSettingsNotification Contract;
            public GroupPollSettingsNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupPollSettingsNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region TwitchGroupSuggestionNotificationReceived
        public static event EventHandler<TwitchGroupSuggestionNotificationReceivedEventArgs> TwitchGroupSuggestionNotificationReceived;

        private static void OnTwitchGroupSuggestionNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -786184341, carrying a
            // TwitchGroupSuggestionNotification.
            TwitchGroupSuggestionNotificationReceived?.Invoke(null, new TwitchGroupSuggestionNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.TwitchGroupSuggestionNotification));
        }

        public class TwitchGroupSuggestionNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.TwitchGroupSuggestionNotification Contract;
            public TwitchGroupSuggestionNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.TwitchGroupSuggestionNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region GroupSuggestionsNotificationReceived
        public static event EventHandler<GroupSuggestionsNotificationReceivedEventArgs> GroupSuggestionsNotificationReceived;

        private static void OnGroupSuggestionsNotificationReceived(object contract)
        {
            GroupSuggestionsNotificationReceived?.Invoke(null, new GroupSuggestionsNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.GroupSuggestionsNotification));
        }

        public class GroupSuggestionsNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.GroupSuggestionsNotification Contract;
            public GroupSuggestionsNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.GroupSuggestionsNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region CallRespondedNotification
        public static event EventHandler<CallRespondedNotificationReceivedEventArgs> CallRespondedNotificationReceived;

        /// <summary>
        /// The method name differs from the event it raises. It is registered under TypeID
        /// -1145188782 and casts the body to CallRespondedNotification.
        /// </summary>
        private static void OnCallResponseReasonNotificationReceived(object contract)
        {
            CallRespondedNotificationReceived?.Invoke(null, new CallRespondedNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.CallRespondedNotification));
        }

        public class CallRespondedNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.CallRespondedNotification Contract;
            public CallRespondedNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.CallRespondedNotification contract)
            {
                Contract = contract;
            }
        }
	    #endregion

        #region CallNotification
        public static event EventHandler<CallNotificationReceivedEventArgs> CallNotificationReceived;

        private static void OnCallNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -1669214322, carrying a CallNotification.
            CallNotificationReceived?.Invoke(null, new CallNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.CallNotification));
        }

        public class CallNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.CallNotification Contract;
            public CallNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.CallNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region MutualFriendNotificationReceived
        public static event EventHandler<MutualFriendNotificationReceivedEventArgs> MutualFriendNotificationReceived;

        private static void OnMutualFriendNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -1443549391, carrying a MutualFriendNotification.
            MutualFriendNotificationReceived?.Invoke(null, new MutualFriendNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.MutualFriendNotification));
        }

        public class MutualFriendNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.MutualFriendNotification Contract;
            public MutualFriendNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.MutualFriendNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region FriendshipRemovedNotificationReceived
        public static event EventHandler<FriendshipRemovedNotificationReceivedEventArgs> FriendshipRemovedNotificationReceived;

        private static void OnFriendshipRemovedNotificationReceived(object contract)
        {
            // Raised for frames with TypeID 1216900677, carrying a FriendshipRemovedNotification.
            FriendshipRemovedNotificationReceived?.Invoke(null, new FriendshipRemovedNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.FriendshipRemovedNotification));
        }

        public class FriendshipRemovedNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.FriendshipRemovedNotification Contract;
            public FriendshipRemovedNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.FriendshipRemovedNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region UserChangeNotificationReceived
        public static event EventHandler<UserChangeNotificationReceivedEventArgs> UserChangeNotificationReceived;

        private static void OnUserChangeNotificationReceived(object contract)
        {
            // Raised for frames with TypeID 937250613, carrying a UserChangeNotification.
            UserChangeNotificationReceived?.Invoke(null, new UserChangeNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.UserChangeNotification));
        }

        public class UserChangeNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.UserChangeNotification Contract;
            public UserChangeNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.UserChangeNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region UserProfileNotificationReceived
        public static event EventHandler<UserProfileNotificationReceivedEventArgs> UserProfileNotificationReceived;

        private static void OnUserProfileNotificationReceived(object contract)
        {
            // Raised for frames with TypeID -1554170625, carrying a UserProfileNotification.
            UserProfileNotificationReceived?.Invoke(null, new UserProfileNotificationReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.UserProfileNotification));
        }

        public class UserProfileNotificationReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.UserProfileNotification Contract;
            public UserProfileNotificationReceivedEventArgs(Dratavo.ServiceClients.Contracts.UserProfileNotification contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region JoinResponseReceived
        public static event EventHandler<JoinResponseReceivedEventArgs> JoinResponseReceived;

        private static void OnJoinResponseReceived(object contract)
        {
            // Only a JoinResponse whose Status is JoinStatus.Successful counts as a completed
            // login. Any other status, or a body of another type, takes the failure branch.
            if (contract is Dratavo.ServiceClients.Contracts.JoinResponse response && response.Status == JoinStatus.Successful)
            {
                // Heartbeats start before ClientConnected is raised, so they are already scheduled
                // when subscribers react. The first beat comes heartbeatDelay milliseconds later.
                StartHeartbeats();
                OnClientConnected(response);
            }
            else
            {
                // A rejected join closes the socket and raises ClientDisconnected with Dropped,
                // before JoinResponseReceived below.
                Disconnect();
            }
            // This is raised on both branches, after the connect or disconnect outcome has been
            // signalled. Subscribers can still inspect the Status of a failed join here.
            JoinResponseReceived?.Invoke(null, new JoinResponseReceivedEventArgs(contract as Dratavo.ServiceClients.Contracts.JoinResponse));
        }

        public class JoinResponseReceivedEventArgs : EventArgs
        {
            public Dratavo.ServiceClients.Contracts.JoinResponse Contract;
            public JoinResponseReceivedEventArgs(Dratavo.ServiceClients.Contracts.JoinResponse contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region HandshakeReceived
        public static event EventHandler<HandshakeReceivedEventArgs> HandshakeReceived;

        private static void OnHandshakeReceived(object contract)
        {
            // Handshake frames from the service come through here as well as through heartbeat
            // traffic, because incoming and outgoing Handshakes share one TypeID.
            HandshakeReceived?.Invoke(null, new HandshakeReceivedEventArgs(contract as Handshake));
        }

        public class HandshakeReceivedEventArgs : EventArgs
        {
            public Handshake Contract;
            public HandshakeReceivedEventArgs(Handshake contract)
            {
                Contract = contract;
            }
        }
        #endregion

        #region Connect / Disconnect events
        /// <summary>
        /// Raised from two places: Disconnect, with ClientInitiated or Dropped, and Socket_Closed,
        /// with ServerInitiated.
        /// </summary>
        public static event EventHandler<ClientDisconnectedEventArgs> ClientDisconnected;

        private static void OnClientDisconnected(DisconnectReason reason)
        {
            ClientDisconnected?.Invoke(null, new ClientDisconnectedEventArgs(reason));
        }

        public class ClientDisconnectedEventArgs : EventArgs
        {
            public DisconnectReason Reason;
            public ClientDisconnectedEventArgs(DisconnectReason reason)
            {
                Reason = reason;
            }
        }

        /// <summary>
        /// Raised only from OnJoinResponseReceived after a successful join, not when the socket
        /// merely opens.
        /// </summary>
        public static event EventHandler<ClientConnectedEventArgs> ClientConnected;

        /// <summary>
        /// The whole JoinResponse is passed on, so subscribers see the service's reply to the
        /// login.
        /// </summary>
        private static void OnClientConnected(JoinResponse response)
        {
            ClientConnected?.Invoke(null, new ClientConnectedEventArgs(response));
        }

        public class ClientConnectedEventArgs : EventArgs
        {
            public JoinResponse Response;
            public ClientConnectedEventArgs(JoinResponse response)
            {
                Response = response;
            }
        }
        #endregion

        #endregion

        #region Requests

        /// <summary>
        /// Workhorse private method for sending a message over the web socket.
        /// 
        /// Note that this also builds a WebSocketMessage wrapper around the
        /// supplied contract object, before serializing it to a string.
        /// 
        /// This method will silently drop the request if the socket has closed before
        /// the send.
        /// </summary>
        /// <param name="typeID"></param>
        /// <param name="contract"></param>
        private static void Send(long typeID, object contract)
        {
            // When the socket is missing or not Open, the message is discarded with no log entry
            // and no exception.
            if (socket != null && socket.State == WebSocketState.Open)
            {
                try
                {
                    // The outgoing envelope has the same TypeID/Body shape that
                    // Socket_MessageReceived parses on the way in.
                    var request = new WebSocketMessage
                    {
                        TypeID = typeID,
                        Body = contract
                    };
                    // Body is serialized from the contract's runtime type, so the wire JSON
                    // contains that type's members.
                    var sendString = Newtonsoft.Json.JsonConvert.SerializeObject(request);
                    // Each envelope is sent as a single text frame.
                    socket.Send(sendString);
                }
                catch (Exception ex)
                {
                    // Serialization or send errors are logged and swallowed, so callers get no
                    // signal that the message was not sent.
                    Common.MobileLogger.Warn("FriendsNotificationService->Send()", ex);
                }
            }
        }

        public static void SendConversationRead(Dratavo.ServiceClients.Contracts.ConversationMarkReadRequest request)
        {
            // Each public Send method pairs its contract with a fixed TypeID. This one sends a
            // ConversationMarkReadRequest under -342895375.
            Send(-342895375, request);
        }
        public static void SendConversationMessage(Dratavo.ServiceClients.Contracts.ConversationMessageRequest request)
        {
            // Sends a ConversationMessageRequest under TypeID -2124552136.
            Send(-2124552136, request);
        }
        public static void SendHealthCheckRequest(Dratavo.ServiceClients.Contracts.HealthCheckRequest request)
        {
            // Sends a HealthCheckRequest under TypeID -1422086075.
            Send(-1422086075, request);
        }
        public static void SendHandshake(Handshake handshake)
        {
            // Uses the same TypeID that BuildContractMap registers for Handshake. The heartbeat
            // timer sends through this method.
            Send(-476754606, handshake);
        }

        #endregion

        #region Heartbeat functions

        /// <summary>
        /// The heartbeat timer is null whenever heartbeats are stopped. StartHeartbeats replaces
        /// it, and StopHeartbeats disposes it and clears it.
        /// </summary>
        private static Timer heartbeatTimer;
        /// <summary>
        /// The period between heartbeats, in milliseconds. It can be changed through
        /// SetHeartbeatInterval.
        /// </summary>
        private static int heartbeatIntervalMs = 5000;
        /// <summary>
        /// The wait in milliseconds before the first heartbeat after each restart. Nothing in this
        /// class changes it.
        /// </summary>
        private static int heartbeatDelay = 5000;

        /// <summary>
        /// Start Heartbeats will dispose of any already existing Heartbeat,
        /// and create a new Callback Timer object to send a heartbeat every X many
        /// seconds. The heartbeat will not do anything if the socket has closed.
        /// </summary>
        private static void StartHeartbeats()
        {
            // The previous timer is disposed first so that only one heartbeat timer is active at
            // any time.
            if (heartbeatTimer != null)
            {
                heartbeatTimer.Dispose();
            }

            // System.Threading.Timer runs this callback on a thread-pool thread. Sends can
            // therefore happen alongside sends from other threads.
            heartbeatTimer = new Timer((o) =>
            {
                // The state is checked again on every tick, because the socket can close between
                // ticks.
                if (socket != null && socket.State == WebSocketState.Open)
                {
                    // Each heartbeat is a Handshake with Signal set to true, sent through
                    // SendHandshake.
                    SendHandshake(new Handshake
                    {
                        Signal = true,
                    });
                }
            }, null, heartbeatDelay, heartbeatIntervalMs);
        }

        /// <summary>
        /// If there's already a heartbeat, then we need to Dispose of it and remove the reference
        /// to the object.
        /// </summary>
        private static void StopHeartbeats()
        {
            // Calling this when no timer exists does nothing, so Disconnect and Socket_Closed can
            // both call it safely.
            if (heartbeatTimer != null)
            {
                heartbeatTimer.Dispose();
                // The field is cleared so a later StopHeartbeats or StartHeartbeats does not
                // dispose the same timer twice.
                heartbeatTimer = null;
            }
        }

        /// <summary>
        /// Changing the interval always restarts the timer, even when no join has succeeded. For
        /// example, SetHeartbeatInterval(10000) sends the first beat 5000 ms later and then one
        /// every 10000 ms while the socket is Open. A value of 0 makes the Timer fire only once,
        /// and a negative value other than -1 makes the Timer constructor throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void SetHeartbeatInterval(int intervalInMs)
        {
            heartbeatIntervalMs = intervalInMs;
            // The restart is needed because the running timer keeps the period it was created
            // with.
            StartHeartbeats();
        }


        #endregion
    }
}
