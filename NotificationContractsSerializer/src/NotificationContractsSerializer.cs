/*
 * Serializes the friends and notification contract types through protobuf-net's low-level
 * ProtoWriter and ProtoReader. A static table gives each supported type an integer key, and each
 * contract has a Write and Read pair that encode or decode its members as numbered protobuf
 * fields. Writers reject subclasses, then emit fields in ascending number, leaving out zero,
 * empty-Guid, false and null values but always writing DateTime fields. Readers loop over field
 * headers until the reader signals the end, create the target lazily, skip unknown numbers and
 * never return null. Nested contracts pass between outer and inner methods inside StartSubItem and
 * EndSubItem.
 */
using System;
using System.Collections.Generic;
using Dratavo.Voice.Contracts;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.Friends.Enums;
using Dratavo.Friends.NotificationContracts;
using Dratavo.SocketMessages;

public sealed partial class NotificationContractsSerializer : TypeModel
{
    /// <summary>
    /// Filled once by the static constructor and then only looked up, so every use of the class
    /// sees the same type-to-key mapping.
    /// </summary>
    private static readonly Dictionary<Type, int> knownTypes = new Dictionary<Type, int>();

    // Each type at the index its key has in the Serialize and Deserialize switches.
    static NotificationContractsSerializer()
    {
        // The position in this array is the key: ConversationReadNotification gets 0,
        // ConversationReadRequest 1, FriendshipChangeNotification 2, and so on. Inserting or
        // removing an entry anywhere but the end shifts every later key, so each place that
        // depends on those keys would have to change with it. Enum types and closed KeyValuePair
        // types sit in the same sequence as the message contracts.
        Type[] types =
        {
            typeof(ConversationReadNotification), typeof(ConversationReadRequest), typeof(FriendshipChangeNotification),
            typeof(FriendshipContract), typeof(FriendshipRemovedNotification), typeof(FriendshipStatusNotification),
            typeof(FriendSuggestionContract), typeof(FriendSuggestionNotification), typeof(GroupChangeNotification),
            typeof(GroupMemberNotification), typeof(GroupMessageNotification), typeof(GroupMessageRequest),
            typeof(GroupMessageResponse), typeof(GroupNotification), typeof(GroupPreferenceNotification),
            typeof(GroupVoiceDeclineNotification), typeof(GroupVoiceDeclineRequest), typeof(GroupVoiceInvitationNotification),
            typeof(GroupVoiceInvitationRequest), typeof(GroupVoiceInvitationResponse), typeof(HealthCheckRequest),
            typeof(InstantMessageNotification), typeof(InstantMessageRequest), typeof(InstantMessageResponse), typeof(JoinRequest),
            typeof(JoinResponse), typeof(OfflineGroupMessages), typeof(OfflineInstantMessages), typeof(OfflineMessageNotification),
            typeof(OfflineMessageRequest), typeof(OfflineMessageResponse), typeof(UserChangeNotification), typeof(UserContract),
            typeof(UserStatusNotification), typeof(VoiceAcceptNotification), typeof(VoiceDeclineNotification),
            typeof(VoiceDeclineRequest), typeof(VoiceDeclineResponse), typeof(VoiceInvitationNotification),
            typeof(VoiceInvitationRequest), typeof(VoiceInvitationResponse), typeof(ConnectContract), typeof(Handshake),
            typeof(TestContract), typeof(AddPendingUsersNotification), typeof(ChatMessageNotification), typeof(ChatMessageRequest),
            typeof(ChatMessageResponse), typeof(CodecInfo), typeof(FailoverNotification), typeof(GetUsersRequest),
            typeof(GetUsersResponse), typeof(JoinSessionRequest), typeof(JoinSessionResponse), typeof(LeaveSessionRequest),
            typeof(PendingUser), typeof(RemovePendingUserNotification), typeof(TransmitEndNotification),
            typeof(TransmitEndRequest), typeof(UpdateUserRequest), typeof(UserDisconnectNotification),
            typeof(UserJoinedNotification), typeof(UserLeftNotification), typeof(UserUpdatedNotification),
            typeof(VoiceInstanceChangedNotification), typeof(VoiceSessionMember), typeof(FriendshipStatus),
            typeof(UserConnectionStatus), typeof(FriendSuggestionType), typeof(FriendPlatform), typeof(GroupChangeType),
            typeof(GroupRole), typeof(DeliveryStatus), typeof(GroupType), typeof(KeyValuePair<GroupPermissions, int>),
            typeof(KeyValuePair<GroupRole, string>), typeof(GroupStatus), typeof(NotificationPreference),
            typeof(System.Security.Authentication.CipherAlgorithmType), typeof(JoinStatus), typeof(ChatMessageStatus),
            typeof(Dratavo.Voice.Enums.VoiceInstanceType), typeof(JoinSessionStatus), typeof(RemovePendingUserReason),
            typeof(UserDisconnectReason), typeof(GroupPermissions)
        };
        // Dictionary.Add throws on a duplicate key. Because this runs in a static constructor,
        // that failure would surface as a TypeInitializationException on first use of the class,
        // so each type may appear only once.
        for (int key = 0; key < types.Length; key++) knownTypes.Add(types[key], key);
    }

    /// <summary>
    /// Encodes fields 1 to 3 in ascending order. obj must not be null, because GetType is called on
    /// it before anything else.
    /// </summary>
    private static void Write(ConversationReadNotification obj, ProtoWriter writer)
    {
        Type actualType = obj.GetType();
        // This is an exact type comparison, not an is-check, so only ConversationReadNotification
        // itself is written and any derived instance goes to ThrowUnexpectedSubtype.
        if (actualType != typeof(Dratavo.Friends.NotificationContracts.ConversationReadNotification))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.ConversationReadNotification), actualType);
        }
        Guid val = obj.ConversationID;
        // Guid.Empty is left out entirely, so a reader finds no field 1 and ConversationID keeps
        // whatever value the target object already had.
        if (val != Guid.Empty)
        {
            // BclHelpers encodes a Guid as a small nested message, which is why the header uses
            // the length-delimited String wire type.
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            BclHelpers.WriteGuid(val, writer);
        }
        int val2 = obj.FriendID;
        // Zero is the int32 default and is omitted. For FriendID = 300 this writes key byte 0x10
        // (field 2 shifted left 3, wire type 0), then the varint bytes 0xAC 0x02.
        if (val2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val2, writer);
        }
        DateTime val3 = obj.Timestamp;
        // DateTime has no default check, so field 3 is emitted for every object, including
        // DateTime.MinValue. Like Guid, it is a nested BCL message carried under the String wire
        // type.
        ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
        BclHelpers.WriteDateTime(val3, writer);
    }

    /// <summary>
    /// Fills the caller's obj when one is passed, overwriting only the fields present in the
    /// stream, or builds a new instance when obj is null. Each case creates the object only if it
    /// is still null, so it is constructed and registered exactly once, before the first value is
    /// stored.
    /// </summary>
    private static Dratavo.Friends.NotificationContracts.ConversationReadNotification Read(Dratavo.Friends.NotificationContracts.ConversationReadNotification obj, ProtoReader reader)
    {
        int fieldNumber;
        // ReadFieldHeader returns the next field number, or zero once the current message or
        // sub-item is used up, and zero ends the loop.
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            // NoteObject registers the fresh instance with the reader for
                            // protobuf-net's object tracking. It runs immediately after
                            // construction, so the object is known to the reader before any of its
                            // fields are read.
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadNotification(), reader);
                        }
                        Guid val = BclHelpers.ReadGuid(reader);
                        obj.ConversationID = val;
                        continue;
                    }

                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadNotification(), reader);
                        }
                        int val2 = reader.ReadInt32();
                        obj.FriendID = val2;
                        continue;
                    }

                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadNotification(), reader);
                        }
                        DateTime val3 = BclHelpers.ReadDateTime(reader);
                        obj.Timestamp = val3;
                        continue;
                    }

                default:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadNotification(), reader);
                    }
                    // Unrecognised field numbers are skipped rather than rejected, so a payload
                    // with extra fields still decodes the ones mapped here.
                    reader.SkipField();
                    continue;
            }
        }
        // A message with no fields at all still produces a fresh object, so with a null obj this
        // method never returns null.
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadNotification(), reader);
        }
        return obj;
    }

    /// <summary>
    /// The layout is the same as ConversationReadNotification's writer except that field 1 holds
    /// GroupID. The two types therefore have identical field numbers and wire types.
    /// </summary>
    private static void Write(ConversationReadRequest obj, ProtoWriter writer)
    {
        Type actualType = obj.GetType();
        if (actualType != typeof(Dratavo.Friends.NotificationContracts.ConversationReadRequest))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.ConversationReadRequest), actualType);
        }
        Guid val = obj.GroupID;
        if (val != Guid.Empty)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            BclHelpers.WriteGuid(val, writer);
        }
        int val2 = obj.FriendID;
        if (val2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val2, writer);
        }
        DateTime val3 = obj.Timestamp;
        ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
        BclHelpers.WriteDateTime(val3, writer);
    }

    /// <summary>
    /// Mirrors the ConversationReadNotification reader case for case, storing field 1 in GroupID.
    /// </summary>
    private static Dratavo.Friends.NotificationContracts.ConversationReadRequest Read(Dratavo.Friends.NotificationContracts.ConversationReadRequest obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadRequest(), reader);
                        }
                        Guid val = BclHelpers.ReadGuid(reader);
                        obj.GroupID = val;
                        continue;
                    }

                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadRequest(), reader);
                        }
                        int val2 = reader.ReadInt32();
                        obj.FriendID = val2;
                        continue;
                    }

                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadRequest(), reader);
                        }
                        DateTime val3 = BclHelpers.ReadDateTime(reader);
                        obj.Timestamp = val3;
                        continue;
                    }

                default:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadRequest(), reader);
                    }
                    reader.SkipField();
                    continue;
            }
        }
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.ConversationReadRequest(), reader);
        }
        return obj;
    }

    /// <summary>
    /// The only member is a nested FriendshipContract, written as field 1 only when non-null. A
    /// notification whose Friendship is null therefore encodes to zero bytes.
    /// </summary>
    private static void Write(FriendshipChangeNotification obj, ProtoWriter writer)
    {
        Type actualType = obj.GetType();
        if (actualType != typeof(Dratavo.Friends.NotificationContracts.FriendshipChangeNotification))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.FriendshipChangeNotification), actualType);
        }
        FriendshipContract val = obj.Friendship;
        if (val != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem opens a length-prefixed region that EndSubItem closes after the inner
            // Write finishes. The token must go to the matching EndSubItem, and calls must nest in
            // order.
            SubItemToken val2 = ProtoWriter.StartSubItem(val, writer);
            // Overload resolution picks the FriendshipContract writer here, so the subtype check
            // and field rules of that method apply to the nested object too.
            Write(val, writer);
            ProtoWriter.EndSubItem(val2, writer);
        }
    }

    /// <summary>
    /// Field 1 is decoded as a length-prefixed nested FriendshipContract. Every other number is
    /// skipped.
    /// </summary>
    private static Dratavo.Friends.NotificationContracts.FriendshipChangeNotification Read(Dratavo.Friends.NotificationContracts.FriendshipChangeNotification obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipChangeNotification(), reader);
                        }
                        // The current Friendship is passed to the nested Read. When the caller
                        // supplied obj, incoming fields therefore merge into the existing contract
                        // instead of replacing it; when Friendship is null, the nested Read
                        // creates one.
                        FriendshipContract val = obj.Friendship;
                        // StartSubItem limits the reader to the nested message's length, so the
                        // inner loop's ReadFieldHeader returns zero at its end. EndSubItem then
                        // restores the outer limit.
                        SubItemToken val2 = ProtoReader.StartSubItem(reader);
                        FriendshipContract val3 = Read(val, reader);
                        ProtoReader.EndSubItem(val2, reader);
                        if (val3 != null)
                        {
                            obj.Friendship = val3;
                        }
                        continue;
                    }

                default:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipChangeNotification(), reader);
                    }
                    reader.SkipField();
                    continue;
            }
        }
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipChangeNotification(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Writes field numbers 1 to 15 in ascending order. Fields 13 and 15 are DateTime values and
    /// are always present; every other field appears only when non-default.
    /// </summary>
    private static void Write(FriendshipContract obj, ProtoWriter writer)
    {
        Type actualType = obj.GetType();
        if (actualType != typeof(Dratavo.Friends.NotificationContracts.FriendshipContract))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.FriendshipContract), actualType);
        }
        FriendshipStatus val = obj.Status;
        // The enum is compared with zero, its default value, and skipped when equal. Other values
        // go through an explicit member-to-number switch instead of a cast, so the wire numbers
        // stay fixed even if the enum's underlying values change.
        if (val != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            switch (val)
            {
                case FriendshipStatus.None:
                    ProtoWriter.WriteInt32(0, writer);
                    break;
                case FriendshipStatus.FriendRequested:
                    ProtoWriter.WriteInt32(1, writer);
                    break;
                case FriendshipStatus.RequestReceived:
                    ProtoWriter.WriteInt32(2, writer);
                    break;
                case FriendshipStatus.IgnoreRequested:
                    ProtoWriter.WriteInt32(3, writer);
                    break;
                case FriendshipStatus.IgnoreReceived:
                    ProtoWriter.WriteInt32(4, writer);
                    break;
                case FriendshipStatus.Friends:
                    ProtoWriter.WriteInt32(5, writer);
                    break;
                default:
                    // A value matching no named member, such as an arbitrary cast integer, has no
                    // wire number, and ThrowEnumException throws instead of writing it.
                    ProtoWriter.ThrowEnumException(writer, val);
                    break;
            }
        }
        // Negative IDs are non-zero and are written. As plain int32 varints, they take ten bytes
        // each on the wire.
        int val2 = obj.OtherUserID;
        if (val2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val2, writer);
        }
        string val3 = obj.OtherUsername;
        // Null strings are omitted, but an empty string is not null: it is written as field 3 with
        // length 0 and reads back as an empty string.
        if (val3 != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(val3, writer);
        }
        string val4 = obj.OtherUserNickname;
        if (val4 != null)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(val4, writer);
        }
        int val5 = obj.OtherUserRegionID;
        if (val5 != 0)
        {
            ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val5, writer);
        }
        UserConnectionStatus val6 = obj.OtherUserConnectionStatus;
        // Same scheme as Status: zero is skipped, and Offline through InVoiceSession map
        // explicitly to wire numbers 0 to 5.
        if (val6 != 0)
        {
            ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
            switch (val6)
            {
                case UserConnectionStatus.Offline:
                    ProtoWriter.WriteInt32(0, writer);
                    break;
                case UserConnectionStatus.Away:
                    ProtoWriter.WriteInt32(1, writer);
                    break;
                case UserConnectionStatus.Online:
                    ProtoWriter.WriteInt32(2, writer);
                    break;
                case UserConnectionStatus.InGame:
                    ProtoWriter.WriteInt32(3, writer);
                    break;
                case UserConnectionStatus.InLoadout:
                    ProtoWriter.WriteInt32(4, writer);
                    break;
                case UserConnectionStatus.InVoiceSession:
                    ProtoWriter.WriteInt32(5, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, val6);
                    break;
            }
        }
        string val7 = obj.InvitationMessage;
        if (val7 != null)
        {
            ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
            ProtoWriter.WriteString(val7, writer);
        }
        bool val8 = obj.IsFavorite;
        // Booleans are written only when true, encoded as varint 1. A false value simply leaves
        // field 8 out.
        if (val8)
        {
            ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
            ProtoWriter.WriteBoolean(val8, writer);
        }
        string val9 = obj.OtherUserStatusMessage;
        if (val9 != null)
        {
            ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
            ProtoWriter.WriteString(val9, writer);
        }
        int val10 = obj.OtherUserGameID;
        if (val10 != 0)
        {
            ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val10, writer);
        }
        string val11 = obj.OtherUserGameStatusMessage;
        if (val11 != null)
        {
            ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
            ProtoWriter.WriteString(val11, writer);
        }
        int val12 = obj.OtherUserGameState;
        if (val12 != 0)
        {
            ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val12, writer);
        }
        DateTime val13 = obj.OtherUserGameTimestamp;
        // There is no default check, so field 13 is always emitted between the optional fields 12
        // and 14, keeping field numbers in ascending order.
        ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
        BclHelpers.WriteDateTime(val13, writer);
        string val14 = obj.OtherUserAvatarUrl;
        if (val14 != null)
        {
            ProtoWriter.WriteFieldHeader(14, WireType.String, writer);
            ProtoWriter.WriteString(val14, writer);
        }
        DateTime val15 = obj.DateConfirmed;
        // DateConfirmed, like OtherUserGameTimestamp, is written even when it holds
        // DateTime.MinValue.
        ProtoWriter.WriteFieldHeader(15, WireType.String, writer);
        BclHelpers.WriteDateTime(val15, writer);
    }

    /// <summary>
    /// Decodes any of fields 1 to 15 into obj, creating obj on the first field when it is null.
    /// Fields may arrive in any order, and a repeated number overwrites the value stored earlier.
    /// </summary>
    private static Dratavo.Friends.NotificationContracts.FriendshipContract Read(Dratavo.Friends.NotificationContracts.FriendshipContract obj, ProtoReader reader)
    {
        // These hold the decoded enums for fields 1 and 6. They are declared outside the loop and
        // assigned in their own case before the value is stored.
        FriendshipStatus result = default(FriendshipStatus);
        UserConnectionStatus result2 = default(UserConnectionStatus);
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        int rawStatus = reader.ReadInt32();
                        // An explicit switch maps the wire number back to a named member, the
                        // inverse of the writer's table; for example, 5 becomes
                        // FriendshipStatus.Friends.
                        switch (rawStatus)
                        {
                            case 0:
                                result = FriendshipStatus.None;
                                break;
                            case 1:
                                result = FriendshipStatus.FriendRequested;
                                break;
                            case 2:
                                result = FriendshipStatus.RequestReceived;
                                break;
                            case 3:
                                result = FriendshipStatus.IgnoreRequested;
                                break;
                            case 4:
                                result = FriendshipStatus.IgnoreReceived;
                                break;
                            case 5:
                                result = FriendshipStatus.Friends;
                                break;
                            default:
                                // Wire numbers outside 0 to 5 go to ThrowEnumException, so an
                                // unknown status is reported instead of being silently cast into
                                // the enum.
                                reader.ThrowEnumException(typeof(FriendshipStatus), rawStatus);
                                break;
                        }
                        obj.Status = result;
                        continue;
                    }

                case 2:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        int val = reader.ReadInt32();
                        obj.OtherUserID = val;
                        continue;
                    }

                case 3:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        string val2 = reader.ReadString();
                        // The string is stored only when ReadString returns non-null; otherwise
                        // the property keeps its earlier value.
                        if (val2 != null)
                        {
                            obj.OtherUsername = val2;
                        }
                        continue;
                    }

                case 4:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        string val3 = reader.ReadString();
                        if (val3 != null)
                        {
                            obj.OtherUserNickname = val3;
                        }
                        continue;
                    }

                case 5:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        int val4 = reader.ReadInt32();
                        obj.OtherUserRegionID = val4;
                        continue;
                    }

                case 6:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        int rawConnectionStatus = reader.ReadInt32();
                        // Same scheme for field 6: wire numbers 0 to 5 map to Offline through
                        // InVoiceSession, so 3 becomes InGame, and any other number goes to
                        // ThrowEnumException.
                        switch (rawConnectionStatus)
                        {
                            case 0:
                                result2 = UserConnectionStatus.Offline;
                                break;
                            case 1:
                                result2 = UserConnectionStatus.Away;
                                break;
                            case 2:
                                result2 = UserConnectionStatus.Online;
                                break;
                            case 3:
                                result2 = UserConnectionStatus.InGame;
                                break;
                            case 4:
                                result2 = UserConnectionStatus.InLoadout;
                                break;
                            case 5:
                                result2 = UserConnectionStatus.InVoiceSession;
                                break;
                            default:
                                reader.ThrowEnumException(typeof(UserConnectionStatus), rawConnectionStatus);
                                break;
                        }
                        obj.OtherUserConnectionStatus = result2;
                        continue;
                    }

                case 7:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        string val5 = reader.ReadString();
                        if (val5 != null)
                        {
                            obj.InvitationMessage = val5;
                        }
                        continue;
                    }

                case 8:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        // Any field 8 present overwrites IsFavorite. An explicit false on the wire
                        // therefore clears a true already held by a caller-supplied object.
                        bool val6 = reader.ReadBoolean();
                        obj.IsFavorite = val6;
                        continue;
                    }

                case 9:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        string val7 = reader.ReadString();
                        if (val7 != null)
                        {
                            obj.OtherUserStatusMessage = val7;
                        }
                        continue;
                    }

                case 10:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        int val8 = reader.ReadInt32();
                        obj.OtherUserGameID = val8;
                        continue;
                    }

                case 11:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        string val9 = reader.ReadString();
                        if (val9 != null)
                        {
                            obj.OtherUserGameStatusMessage = val9;
                        }
                        continue;
                    }

                case 12:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        int val10 = reader.ReadInt32();
                        obj.OtherUserGameState = val10;
                        continue;
                    }

                case 13:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        // The timestamp is decoded with the same BCL helper the writer used, so
                        // both sides must agree on that DateTime encoding.
                        DateTime val11 = BclHelpers.ReadDateTime(reader);
                        obj.OtherUserGameTimestamp = val11;
                        continue;
                    }

                case 14:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        string val12 = reader.ReadString();
                        if (val12 != null)
                        {
                            obj.OtherUserAvatarUrl = val12;
                        }
                        continue;
                    }

                case 15:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                        }
                        DateTime val13 = BclHelpers.ReadDateTime(reader);
                        obj.DateConfirmed = val13;
                        continue;
                    }

                default:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
                    }
                    // This also covers every field number above 15, which this contract does not
                    // map.
                    reader.SkipField();
                    continue;
            }
        }
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipContract(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Carries only FriendID, as field 1. With FriendID 0 nothing is written, and the matching Read
    /// turns the empty message into a new object whose FriendID keeps its initial value.
    /// </summary>
    private static void Write(FriendshipRemovedNotification obj, ProtoWriter writer)
    {
        Type actualType = obj.GetType();
        if (actualType != typeof(Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification), actualType);
        }
        int val = obj.FriendID;
        if (val != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val, writer);
        }
    }

    /// <summary>
    /// Stores field 1 in FriendID and skips every other number, creating the object when none was
    /// passed.
    /// </summary>
    private static Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification Read(Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification obj, ProtoReader reader)
    {
        int fieldNumber;
        while ((fieldNumber = reader.ReadFieldHeader()) > 0)
        {
            switch (fieldNumber)
            {
                case 1:
                    {
                        if (obj == null)
                        {
                            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification(), reader);
                        }
                        int val = reader.ReadInt32();
                        obj.FriendID = val;
                        continue;
                    }

                default:
                    if (obj == null)
                    {
                        ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification(), reader);
                    }
                    reader.SkipField();
                    continue;
            }
        }
        if (obj == null)
        {
            ProtoReader.NoteObject(obj = new Dratavo.Friends.NotificationContracts.FriendshipRemovedNotification(), reader);
        }
        return obj;
    }

    /// <summary>
    /// Status, FriendID and FriendName use fields 1 to 3. This type has no DateTime member, so a
    /// fully default notification writes nothing.
    /// </summary>
    private static void Write(FriendshipStatusNotification obj, ProtoWriter writer)
    {
        Type actualType = obj.GetType();
        if (actualType != typeof(Dratavo.Friends.NotificationContracts.FriendshipStatusNotification))
        {
            TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.FriendshipStatusNotification), actualType);
        }
        FriendshipStatus val = obj.Status;
        // This uses the same FriendshipStatus to wire-number table as the FriendshipContract
        // writer. That table and its inverse in the FriendshipContract reader must stay in step,
        // or a status would decode as a different member.
        if (val != 0)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            switch (val)
            {
                case FriendshipStatus.None:
                    ProtoWriter.WriteInt32(0, writer);
                    break;
                case FriendshipStatus.FriendRequested:
                    ProtoWriter.WriteInt32(1, writer);
                    break;
                case FriendshipStatus.RequestReceived:
                    ProtoWriter.WriteInt32(2, writer);
                    break;
                case FriendshipStatus.IgnoreRequested:
                    ProtoWriter.WriteInt32(3, writer);
                    break;
                case FriendshipStatus.IgnoreReceived:
                    ProtoWriter.WriteInt32(4, writer);
                    break;
                case FriendshipStatus.Friends:
                    ProtoWriter.WriteInt32(5, writer);
                    break;
                default:
                    ProtoWriter.ThrowEnumException(writer, val);
                    break;
            }
        }
        int val2 = obj.FriendID;
        if (val2 != 0)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(val2, writer);
        }
        string val3 = obj.FriendName;
        // A null FriendName is omitted, while an empty name is written as a zero-length string.
        if (val3 != null)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(val3, writer);
        }
    }
}
