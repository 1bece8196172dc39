/*
 * Maps an integer key to one concrete message, enum or key-value pair type, then runs that type's
 * own Write or Read overload against a protobuf-net ProtoWriter or ProtoReader. This lets a caller
 * holding only an object and a key encode or decode it. Serialize and Deserialize share one
 * numbering: 0–40 for the friend and group notification contracts, 41–43 for the socket connection
 * messages, 44–65 for the voice contracts, and 66–85 for enums and KeyValuePair types. The two
 * switches must stay in step, because a key that names one type when writing and another when
 * reading would decode bytes with the wrong layout. On the read side, keys 66–85 pass through
 * small static helpers that swap a null incoming value for the type's default, since a value type
 * can't be unboxed from null.
 */
using ProtoBuf.Meta;
using Dratavo.Friends.NotificationContracts;
using Dratavo.SocketMessages;
using Dratavo.Voice.Contracts;
    public sealed partial class NotificationContractsSerializer : TypeModel
    {
        /// <summary>
        /// Writes value through the Write overload picked by key. The cast in each case chooses the
        /// overload at compile time, so value must really be the type listed for that key, or the
        /// cast throws InvalidCastException before anything is written. A key outside 0–85 matches
        /// no case and returns without writing or signalling anything, so a wrong key silently
        /// leaves that item out of the output. Nothing is returned; the outcome lives only in
        /// writer's state.
        /// </summary>
        protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter writer)
        {
            // Each case ends in break, so one key leads to exactly one Write call. The switch has
            // no default branch, which is why unknown keys fall through to the end of the method
            // unnoticed.
            switch (key)
            {
                // Keys 0–40 are the Dratavo.Friends.NotificationContracts message contracts, kept as
                // one contiguous block. Adding a type inside the block rather than after key 85
                // would shift every later key, and both switches would have to change together.
                case 0:
                    Write((Dratavo.Friends.NotificationContracts.ConversationReadNotification)value, writer);
                    break;
                case 1:
                    Write((Dratavo.Friends.NotificationContracts.ConversationReadRequest)value, writer);
                    break;
                case 2:
                    Write((Dratavo.Friends.NotificationContracts.FriendshipChangeNotification)value, writer);
                    break;
                case 3:
                    Write((Dratavo.Friends.NotificationContracts.FriendshipContract)value, writer);
                    break;
                case 4:
                    Write((Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification)value, writer);
                    break;
                case 5:
                    Write((Dratavo.Friends.NotificationContracts.FriendshipStatusNotification)value, writer);
                    break;
                case 6:
                    Write((Dratavo.Friends.NotificationContracts.FriendSuggestionContract)value, writer);
                    break;
                case 7:
                    Write((Dratavo.Friends.NotificationContracts.FriendSuggestionNotification)value, writer);
                    break;
                // Keys 41–43 are the Dratavo.SocketMessages connection types, placed between the
                // friend contracts and the voice contracts so that each namespace keeps a
                // contiguous block of keys.
                case 8:
                    Write((Dratavo.Friends.NotificationContracts.GroupChangeNotification)value, writer);
                    break;
                // Keys 44–65 are the Dratavo.Voice.Contracts types, the last block of message
                // contracts before the enum and pair keys start at 66.
                case 9:
                    Write((Dratavo.Friends.NotificationContracts.GroupMemberNotification)value, writer);
                    break;
                case 10:
                    Write((Dratavo.Friends.NotificationContracts.GroupMessageNotification)value, writer);
                    break;
                case 11:
                    Write((Dratavo.Friends.NotificationContracts.GroupMessageRequest)value, writer);
                    break;
                case 12:
                    Write((Dratavo.Friends.NotificationContracts.GroupMessageResponse)value, writer);
                    break;
                case 13:
                    Write((Dratavo.Friends.NotificationContracts.GroupNotification)value, writer);
                    break;
                case 14:
                    Write((Dratavo.Friends.NotificationContracts.GroupPreferenceNotification)value, writer);
                    break;
                case 15:
                    Write((Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification)value, writer);
                    break;
                case 16:
                    Write((Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest)value, writer);
                    break;
                case 17:
                    Write((Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification)value, writer);
                    break;
                case 18:
                    Write((Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest)value, writer);
                    break;
                case 19:
                    Write((Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse)value, writer);
                    break;
                case 20:
                    Write((Dratavo.Friends.NotificationContracts.HealthCheckRequest)value, writer);
                    break;
                case 21:
                    Write((Dratavo.Friends.NotificationContracts.InstantMessageNotification)value, writer);
                    break;
                case 22:
                    Write((Dratavo.Friends.NotificationContracts.InstantMessageRequest)value, writer);
                    break;
                case 23:
                    Write((Dratavo.Friends.NotificationContracts.InstantMessageResponse)value, writer);
                    break;
                case 24:
                    Write((Dratavo.Friends.NotificationContracts.JoinRequest)value, writer);
                    break;
                case 25:
                    Write((Dratavo.Friends.NotificationContracts.JoinResponse)value, writer);
                    break;
                case 26:
                    Write((Dratavo.Friends.NotificationContracts.OfflineGroupMessages)value, writer);
                    break;
                case 27:
                    Write((Dratavo.Friends.NotificationContracts.OfflineInstantMessages)value, writer);
                    break;
                case 28:
                    Write((Dratavo.Friends.NotificationContracts.OfflineMessageNotification)value, writer);
                    break;
                case 29:
                    Write((Dratavo.Friends.NotificationContracts.OfflineMessageRequest)value, writer);
                    break;
                case 30:
                    Write((Dratavo.Friends.NotificationContracts.OfflineMessageResponse)value, writer);
                    break;
                case 31:
                    Write((Dratavo.Friends.NotificationContracts.UserChangeNotification)value, writer);
                    break;
                case 32:
                    Write((Dratavo.Friends.NotificationContracts.UserContract)value, writer);
                    break;
                case 33:
                    Write((Dratavo.Friends.NotificationContracts.UserStatusNotification)value, writer);
                    break;
                case 34:
                    Write((Dratavo.Friends.NotificationContracts.VoiceAcceptNotification)value, writer);
                    break;
                case 35:
                    Write((Dratavo.Friends.NotificationContracts.VoiceDeclineNotification)value, writer);
                    break;
                case 36:
                    Write((Dratavo.Friends.NotificationContracts.VoiceDeclineRequest)value, writer);
                    break;
                case 37:
                    Write((Dratavo.Friends.NotificationContracts.VoiceDeclineResponse)value, writer);
                    break;
                case 38:
                    Write((Dratavo.Friends.NotificationContracts.VoiceInvitationNotification)value, writer);
                    break;
                case 39:
                    Write((Dratavo.Friends.NotificationContracts.VoiceInvitationRequest)value, writer);
                    break;
                case 40:
                    Write((Dratavo.Friends.NotificationContracts.VoiceInvitationResponse)value, writer);
                    break;
                case 41:
                    Write((Dratavo.SocketMessages.ConnectContract)value, writer);
                    break;
                case 42:
                    Write((Dratavo.SocketMessages.Handshake)value, writer);
                    break;
                case 43:
                    Write((Dratavo.SocketMessages.TestContract)value, writer);
                    break;
                case 44:
                    Write((Dratavo.Voice.Contracts.AddPendingUsersNotification)value, writer);
                    break;
                case 45:
                    Write((Dratavo.Voice.Contracts.ChatMessageNotification)value, writer);
                    break;
                case 46:
                    Write((Dratavo.Voice.Contracts.ChatMessageRequest)value, writer);
                    break;
                case 47:
                    Write((Dratavo.Voice.Contracts.ChatMessageResponse)value, writer);
                    break;
                case 48:
                    Write((Dratavo.Voice.Contracts.CodecInfo)value, writer);
                    break;
                case 49:
                    Write((Dratavo.Voice.Contracts.FailoverNotification)value, writer);
                    break;
                case 50:
                    Write((Dratavo.Voice.Contracts.GetUsersRequest)value, writer);
                    break;
                case 51:
                    Write((Dratavo.Voice.Contracts.GetUsersResponse)value, writer);
                    break;
                case 52:
                    Write((Dratavo.Voice.Contracts.JoinSessionRequest)value, writer);
                    break;
                case 53:
                    Write((Dratavo.Voice.Contracts.JoinSessionResponse)value, writer);
                    break;
                case 54:
                    Write((Dratavo.Voice.Contracts.LeaveSessionRequest)value, writer);
                    break;
                case 55:
                    Write((Dratavo.Voice.Contracts.PendingUser)value, writer);
                    break;
                case 56:
                    Write((Dratavo.Voice.Contracts.RemovePendingUserNotification)value, writer);
                    break;
                case 57:
                    Write((Dratavo.Voice.Contracts.TransmitEndNotification)value, writer);
                    break;
                case 58:
                    Write((Dratavo.Voice.Contracts.TransmitEndRequest)value, writer);
                    break;
                case 59:
                    Write((Dratavo.Voice.Contracts.UpdateUserRequest)value, writer);
                    break;
                case 60:
                    Write((Dratavo.Voice.Contracts.UserDisconnectNotification)value, writer);
                    break;
                case 61:
                    Write((Dratavo.Voice.Contracts.UserJoinedNotification)value, writer);
                    break;
                case 62:
                    Write((Dratavo.Voice.Contracts.UserLeftNotification)value, writer);
                    break;
                case 63:
                    Write((Dratavo.Voice.Contracts.UserUpdatedNotification)value, writer);
                    break;
                case 64:
                    Write((Dratavo.Voice.Contracts.VoiceInstanceChangedNotification)value, writer);
                    break;
                case 65:
                    Write((Dratavo.Voice.Contracts.VoiceSessionMember)value, writer);
                    break;
                // From key 66 on, the targets are enums and KeyValuePair structs, so this cast is
                // an unbox. A null value throws NullReferenceException here instead of reaching
                // Write, because Serialize has no default substitution like the read helpers.
                case 66:
                    Write((Dratavo.Friends.Enums.FriendshipStatus)value, writer);
                    break;
                case 67:
                    Write((Dratavo.Friends.Enums.UserConnectionStatus)value, writer);
                    break;
                case 68:
                    Write((Dratavo.Friends.Enums.FriendSuggestionType)value, writer);
                    break;
                case 69:
                    Write((Dratavo.Friends.Enums.FriendPlatform)value, writer);
                    break;
                case 70:
                    Write((Dratavo.Friends.Enums.GroupChangeType)value, writer);
                    break;
                case 71:
                    Write((Dratavo.Friends.Enums.GroupRole)value, writer);
                    break;
                // DeliveryStatus belongs to the NotificationContracts namespace but is keyed among
                // the enums and handled the same way, so keys from 66 on follow no namespace
                // grouping.
                case 72:
                    Write((Dratavo.Friends.NotificationContracts.DeliveryStatus)value, writer);
                    break;
                case 73:
                    Write((Dratavo.Friends.Enums.GroupType)value, writer);
                    break;
                // Keys 74 and 75 take one KeyValuePair at a time, not a collection. The unbox
                // therefore needs a boxed pair with exactly these type arguments; a pair with a
                // different key enum or value type fails the cast.
                case 74:
                    Write((System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupPermissions, int>)value, writer);
                    break;
                case 75:
                    Write((System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupRole, string>)value, writer);
                    break;
                case 76:
                    Write((Dratavo.Friends.Enums.GroupStatus)value, writer);
                    break;
                case 77:
                    Write((Dratavo.Friends.Enums.NotificationPreference)value, writer);
                    break;
                // Key 78 is CipherAlgorithmType from System.Security.Authentication, a framework
                // enum rather than a service type, and it is written like the other enums.
                case 78:
                    Write((System.Security.Authentication.CipherAlgorithmType)value, writer);
                    break;
                case 79:
                    Write((Dratavo.Friends.NotificationContracts.JoinStatus)value, writer);
                    break;
                case 80:
                    Write((Dratavo.Voice.Contracts.ChatMessageStatus)value, writer);
                    break;
                case 81:
                    Write((Dratavo.Voice.Enums.VoiceInstanceType)value, writer);
                    break;
                case 82:
                    Write((Dratavo.Voice.Contracts.JoinSessionStatus)value, writer);
                    break;
                case 83:
                    Write((Dratavo.Voice.Contracts.RemovePendingUserReason)value, writer);
                    break;
                case 84:
                    Write((Dratavo.Voice.Contracts.UserDisconnectReason)value, writer);
                    break;
                // Key 85 is the highest key. The bare GroupPermissions enum has its own key and
                // Write overload here, separate from its use as the key type of the pair at 74.
                case 85:
                    Write((Dratavo.Friends.Enums.GroupPermissions)value, writer);
                    break;
            }
        }
        /// <summary>
        /// Reads one value of the type selected by key and returns it as object; value types come
        /// back boxed. The incoming value is an existing instance or null and is handed to the Read
        /// overload as its starting point. Keys 0–65 cast value directly with no null check, while
        /// 66–85 go through the _66–_85 helpers so that a null never has to be unboxed. An unknown
        /// key leaves reader untouched and returns null.
        /// </summary>
        protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader reader)
        {
            // Every case returns, so there is no fall-through between keys and each call reads at
            // most one value.
            switch (key)
            {
                // For the message contracts, whatever Read returns is passed straight back. The
                // cast of value is what selects the overload, and a non-null value of the wrong
                // type throws InvalidCastException before reader is used.
                case 0:
                    return Read((Dratavo.Friends.NotificationContracts.ConversationReadNotification)value, reader);
                case 1:
                    return Read((Dratavo.Friends.NotificationContracts.ConversationReadRequest)value, reader);
                case 2:
                    return Read((Dratavo.Friends.NotificationContracts.FriendshipChangeNotification)value, reader);
                case 3:
                    return Read((Dratavo.Friends.NotificationContracts.FriendshipContract)value, reader);
                case 4:
                    return Read((Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification)value, reader);
                case 5:
                    return Read((Dratavo.Friends.NotificationContracts.FriendshipStatusNotification)value, reader);
                case 6:
                    return Read((Dratavo.Friends.NotificationContracts.FriendSuggestionContract)value, reader);
                case 7:
                    return Read((Dratavo.Friends.NotificationContracts.FriendSuggestionNotification)value, reader);
                case 8:
                    return Read((Dratavo.Friends.NotificationContracts.GroupChangeNotification)value, reader);
                case 9:
                    return Read((Dratavo.Friends.NotificationContracts.GroupMemberNotification)value, reader);
                case 10:
                    return Read((Dratavo.Friends.NotificationContracts.GroupMessageNotification)value, reader);
                case 11:
                    return Read((Dratavo.Friends.NotificationContracts.GroupMessageRequest)value, reader);
                case 12:
                    return Read((Dratavo.Friends.NotificationContracts.GroupMessageResponse)value, reader);
                case 13:
                    return Read((Dratavo.Friends.NotificationContracts.GroupNotification)value, reader);
                case 14:
                    return Read((Dratavo.Friends.NotificationContracts.GroupPreferenceNotification)value, reader);
                case 15:
                    return Read((Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification)value, reader);
                case 16:
                    return Read((Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest)value, reader);
                case 17:
                    return Read((Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification)value, reader);
                case 18:
                    return Read((Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest)value, reader);
                case 19:
                    return Read((Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse)value, reader);
                case 20:
                    return Read((Dratavo.Friends.NotificationContracts.HealthCheckRequest)value, reader);
                case 21:
                    return Read((Dratavo.Friends.NotificationContracts.InstantMessageNotification)value, reader);
                case 22:
                    return Read((Dratavo.Friends.NotificationContracts.InstantMessageRequest)value, reader);
                case 23:
                    return Read((Dratavo.Friends.NotificationContracts.InstantMessageResponse)value, reader);
                case 24:
                    return Read((Dratavo.Friends.NotificationContracts.JoinRequest)value, reader);
                case 25:
                    return Read((Dratavo.Friends.NotificationContracts.JoinResponse)value, reader);
                case 26:
                    return Read((Dratavo.Friends.NotificationContracts.OfflineGroupMessages)value, reader);
                case 27:
                    return Read((Dratavo.Friends.NotificationContracts.OfflineInstantMessages)value, reader);
                case 28:
                    return Read((Dratavo.Friends.NotificationContracts.OfflineMessageNotification)value, reader);
                case 29:
                    return Read((Dratavo.Friends.NotificationContracts.OfflineMessageRequest)value, reader);
                case 30:
                    return Read((Dratavo.Friends.NotificationContracts.OfflineMessageResponse)value, reader);
                case 31:
                    return Read((Dratavo.Friends.NotificationContracts.UserChangeNotification)value, reader);
                case 32:
                    return Read((Dratavo.Friends.NotificationContracts.UserContract)value, reader);
                case 33:
                    return Read((Dratavo.Friends.NotificationContracts.UserStatusNotification)value, reader);
                case 34:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceAcceptNotification)value, reader);
                case 35:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceDeclineNotification)value, reader);
                case 36:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceDeclineRequest)value, reader);
                case 37:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceDeclineResponse)value, reader);
                case 38:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceInvitationNotification)value, reader);
                case 39:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceInvitationRequest)value, reader);
                case 40:
                    return Read((Dratavo.Friends.NotificationContracts.VoiceInvitationResponse)value, reader);
                case 41:
                    return Read((Dratavo.SocketMessages.ConnectContract)value, reader);
                case 42:
                    return Read((Dratavo.SocketMessages.Handshake)value, reader);
                case 43:
                    return Read((Dratavo.SocketMessages.TestContract)value, reader);
                case 44:
                    return Read((Dratavo.Voice.Contracts.AddPendingUsersNotification)value, reader);
                case 45:
                    return Read((Dratavo.Voice.Contracts.ChatMessageNotification)value, reader);
                case 46:
                    return Read((Dratavo.Voice.Contracts.ChatMessageRequest)value, reader);
                case 47:
                    return Read((Dratavo.Voice.Contracts.ChatMessageResponse)value, reader);
                case 48:
                    return Read((Dratavo.Voice.Contracts.CodecInfo)value, reader);
                case 49:
                    return Read((Dratavo.Voice.Contracts.FailoverNotification)value, reader);
                case 50:
                    return Read((Dratavo.Voice.Contracts.GetUsersRequest)value, reader);
                case 51:
                    return Read((Dratavo.Voice.Contracts.GetUsersResponse)value, reader);
                case 52:
                    return Read((Dratavo.Voice.Contracts.JoinSessionRequest)value, reader);
                case 53:
                    return Read((Dratavo.Voice.Contracts.JoinSessionResponse)value, reader);
                case 54:
                    return Read((Dratavo.Voice.Contracts.LeaveSessionRequest)value, reader);
                case 55:
                    return Read((Dratavo.Voice.Contracts.PendingUser)value, reader);
                case 56:
                    return Read((Dratavo.Voice.Contracts.RemovePendingUserNotification)value, reader);
                case 57:
                    return Read((Dratavo.Voice.Contracts.TransmitEndNotification)value, reader);
                case 58:
                    return Read((Dratavo.Voice.Contracts.TransmitEndRequest)value, reader);
                case 59:
                    return Read((Dratavo.Voice.Contracts.UpdateUserRequest)value, reader);
                case 60:
                    return Read((Dratavo.Voice.Contracts.UserDisconnectNotification)value, reader);
                case 61:
                    return Read((Dratavo.Voice.Contracts.UserJoinedNotification)value, reader);
                case 62:
                    return Read((Dratavo.Voice.Contracts.UserLeftNotification)value, reader);
                case 63:
                    return Read((Dratavo.Voice.Contracts.UserUpdatedNotification)value, reader);
                case 64:
                    return Read((Dratavo.Voice.Contracts.VoiceInstanceChangedNotification)value, reader);
                case 65:
                    return Read((Dratavo.Voice.Contracts.VoiceSessionMember)value, reader);
                // Enum and pair keys call a static helper per key instead of casting inline,
                // because unboxing a null object to a value type throws; the helper supplies the
                // default in that case. For example, Deserialize(66, null, reader) calls _66,
                // which reads starting from default(FriendshipStatus), the zero value of that
                // enum.
                case 66:
                    return _66(value, reader);
                case 67:
                    return _67(value, reader);
                case 68:
                    return _68(value, reader);
                case 69:
                    return _69(value, reader);
                case 70:
                    return _70(value, reader);
                case 71:
                    return _71(value, reader);
                case 72:
                    return _72(value, reader);
                case 73:
                    return _73(value, reader);
                // When value is null, _74 and _75 start from a default KeyValuePair: the key
                // enum's zero value paired with 0 in the int case, or with a null string in the
                // GroupRole case.
                case 74:
                    return _74(value, reader);
                case 75:
                    return _75(value, reader);
                case 76:
                    return _76(value, reader);
                case 77:
                    return _77(value, reader);
                case 78:
                    return _78(value, reader);
                case 79:
                    return _79(value, reader);
                case 80:
                    return _80(value, reader);
                case 81:
                    return _81(value, reader);
                case 82:
                    return _82(value, reader);
                case 83:
                    return _83(value, reader);
                case 84:
                    return _84(value, reader);
                case 85:
                    return _85(value, reader);
            }
            // Reached only when key matched no case, since every case returns; nothing has been
            // read from reader at this point.
            return null;
        }
        /// <summary>
        /// Reads a FriendshipStatus, starting from the unboxed value if one is given and from
        /// default(FriendshipStatus) otherwise, and boxes the result on return. Because the helper
        /// is static, the Read overload it calls must be static too. Every helper up to _85 follows
        /// this same two-branch shape with its own type.
        /// </summary>
        internal static object _66(object value, ProtoBuf.ProtoReader reader)
        {
            // A non-null value that isn't a boxed FriendshipStatus throws InvalidCastException on
            // this line; the null branch below never casts, so it can't throw from the conversion.
            if (value != null) return Read((Dratavo.Friends.Enums.FriendshipStatus)value, reader);
            else return Read(default(Dratavo.Friends.Enums.FriendshipStatus), reader);
        }
        /// <summary>
        /// Same shape for UserConnectionStatus under key 67: a null value becomes
        /// default(UserConnectionStatus) before the read.
        /// </summary>
        internal static object _67(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.UserConnectionStatus)value, reader);
            else return Read(default(Dratavo.Friends.Enums.UserConnectionStatus), reader);
        }
        /// <summary>
        /// Key 68 reads a FriendSuggestionType; with null input, Read starts from that enum's zero
        /// value.
        /// </summary>
        internal static object _68(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.FriendSuggestionType)value, reader);
            else return Read(default(Dratavo.Friends.Enums.FriendSuggestionType), reader);
        }
        internal static object _69(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.FriendPlatform)value, reader);
            else return Read(default(Dratavo.Friends.Enums.FriendPlatform), reader);
        }
        /// <summary>
        /// Key 70 reads a GroupChangeType the same way, so a missing starting value never stops the
        /// read.
        /// </summary>
        internal static object _70(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.GroupChangeType)value, reader);
            else return Read(default(Dratavo.Friends.Enums.GroupChangeType), reader);
        }
        internal static object _71(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.GroupRole)value, reader);
            else return Read(default(Dratavo.Friends.Enums.GroupRole), reader);
        }
        /// <summary>
        /// DeliveryStatus comes from the NotificationContracts namespace, yet it gets the same
        /// null-to-default treatment as the Dratavo.Friends.Enums types.
        /// </summary>
        internal static object _72(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.NotificationContracts.DeliveryStatus)value, reader);
            else return Read(default(Dratavo.Friends.NotificationContracts.DeliveryStatus), reader);
        }
        internal static object _73(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.GroupType)value, reader);
            else return Read(default(Dratavo.Friends.Enums.GroupType), reader);
        }
        /// <summary>
        /// With null input, the pair handed to Read has key default(GroupPermissions) and value 0,
        /// so Read always receives a zeroed entry rather than nothing.
        /// </summary>
        internal static object _74(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupPermissions, int>)value, reader);
            else return Read(default(System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupPermissions, int>), reader);
        }
        /// <summary>
        /// With null input, the starting pair carries default(GroupRole) and a null string as its
        /// value; Read receives that pair unchanged as its starting point.
        /// </summary>
        internal static object _75(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupRole, string>)value, reader);
            else return Read(default(System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupRole, string>), reader);
        }
        internal static object _76(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.GroupStatus)value, reader);
            else return Read(default(Dratavo.Friends.Enums.GroupStatus), reader);
        }
        internal static object _77(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.NotificationPreference)value, reader);
            else return Read(default(Dratavo.Friends.Enums.NotificationPreference), reader);
        }
        /// <summary>
        /// Reads the framework enum CipherAlgorithmType; with null input, the starting value is its
        /// zero value, default(CipherAlgorithmType).
        /// </summary>
        internal static object _78(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((System.Security.Authentication.CipherAlgorithmType)value, reader);
            else return Read(default(System.Security.Authentication.CipherAlgorithmType), reader);
        }
        /// <summary>
        /// JoinStatus is another NotificationContracts type keyed among the enums; null input
        /// becomes default(JoinStatus).
        /// </summary>
        internal static object _79(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.NotificationContracts.JoinStatus)value, reader);
            else return Read(default(Dratavo.Friends.NotificationContracts.JoinStatus), reader);
        }
        internal static object _80(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Voice.Contracts.ChatMessageStatus)value, reader);
            else return Read(default(Dratavo.Voice.Contracts.ChatMessageStatus), reader);
        }
        /// <summary>
        /// VoiceInstanceType comes from Dratavo.Voice.Enums and is the only helper type from that
        /// namespace; the null-to-default rule is the same as for the others.
        /// </summary>
        internal static object _81(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Voice.Enums.VoiceInstanceType)value, reader);
            else return Read(default(Dratavo.Voice.Enums.VoiceInstanceType), reader);
        }
        internal static object _82(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Voice.Contracts.JoinSessionStatus)value, reader);
            else return Read(default(Dratavo.Voice.Contracts.JoinSessionStatus), reader);
        }
        internal static object _83(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Voice.Contracts.RemovePendingUserReason)value, reader);
            else return Read(default(Dratavo.Voice.Contracts.RemovePendingUserReason), reader);
        }
        /// <summary>
        /// Key 84 reads a UserDisconnectReason, starting from the boxed value or from its zero
        /// value when value is null.
        /// </summary>
        internal static object _84(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Voice.Contracts.UserDisconnectReason)value, reader);
            else return Read(default(Dratavo.Voice.Contracts.UserDisconnectReason), reader);
        }
        /// <summary>
        /// The last helper reads the bare GroupPermissions enum, separate from the pair read by _74
        /// that uses it as a key; null input starts from default(GroupPermissions).
        /// </summary>
        internal static object _85(object value, ProtoBuf.ProtoReader reader)
        {
            if (value != null) return Read((Dratavo.Friends.Enums.GroupPermissions)value, reader);
            else return Read(default(Dratavo.Friends.Enums.GroupPermissions), reader);
        }
    }
