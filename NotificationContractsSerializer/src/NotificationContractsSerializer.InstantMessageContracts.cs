/*
 * Hand-written protobuf encoding and decoding for several notification contract types, as one part
 * of a partial TypeModel. Each Write emits a contract's members in ascending field-number order.
 * Most fields are left out when they hold their type's default: zero, null, Guid.Empty, or the
 * enum member chosen as default. Each Read loops over field headers until the reader reports the
 * end. On the first field it creates the object and registers it with NoteObject, then sets one
 * member per field. A Write and the Read for the same type must agree on every field number, wire
 * type and enum integer, or values land in the wrong members.
 */
using System;

using ProtoBuf;
using ProtoBuf.Meta;


using Dratavo.Friends.NotificationContracts;
    public sealed partial class NotificationContractsSerializer : TypeModel
    {
        /// <summary>
        /// Encodes Status as field 1, GroupID as field 2 and InviteUrl as field 3. obj must be
        /// non-null, because GetType is called on it before anything else and throws on null.
        /// </summary>
        private static void Write(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse obj, global::ProtoBuf.ProtoWriter writer)
        {
            // Only the exact contract type is accepted. A derived instance throws through
            // ThrowUnexpectedSubtype instead of being written, since this method only knows the
            // three members declared here.
            if (obj.GetType() != typeof (global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse), obj.GetType());
            global::Dratavo.Friends.NotificationContracts.DeliveryStatus status = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
            // UnknownUser counts as the default, so it is never put on the wire. The assignment
            // inside the condition reads the property once, and the switch below uses that same
            // value. A reader that gets no field 1 keeps whatever Status its object already has.
            if ((status = obj.Status) != global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser)
            {
                // The header has to come before the value, and Variant is used because the enum
                // travels as a varint. For example, field 1 with wire type 0 gives the tag byte
                // 0x08, so Successful goes out as the two bytes 0x08 0x04.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                // Each member is mapped to an explicit integer instead of being cast. The wire
                // values therefore come from this table, and the matching Read must use exactly
                // the same numbers in reverse.
                switch (status)
                {
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 0, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 1, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 2, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 3, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 4, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 5, writer);
                        break;

                    default:
                        // A value outside the six named members, such as an integer cast to the
                        // enum, throws here instead of being written as a number the reader would
                        // reject.
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, status);
                        break;
                }
            }
            global::System.Guid groupId = default(global::System.Guid);
            // An empty Guid is skipped. A non-empty one is written length-delimited, because
            // BclHelpers.WriteGuid writes the Guid in its own framed form under the String wire
            // type.
            if ((groupId = obj.GroupID) != global::System.Guid.Empty)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(groupId, writer);
            }
            System.String inviteUrl = default(System.String);
            // Only null is treated as absent. An empty string is still written with a zero length,
            // so the reader can tell an empty InviteUrl from a missing one.
            if ((inviteUrl = obj.InviteUrl) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(inviteUrl, writer);
            }
        }

        /// <summary>
        /// obj may be null, in which case a new instance is built, or an existing instance to merge
        /// into. Fields present in the stream overwrite members, and absent fields leave them as
        /// they were.
        /// </summary>
        private static global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse Read(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse obj, global::ProtoBuf.ProtoReader reader)
        {
            // Declared outside the loop. If field 1 appears more than once, each occurrence is
            // mapped and assigned in turn, so the last one wins.
            global::Dratavo.Friends.NotificationContracts.DeliveryStatus status = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
            int fieldNumber = default(int);
            // ReadFieldHeader gives the next field number and returns zero or less at the end of
            // the message, which stops the loop. With empty input the loop body never runs.
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
                    {
                        case 1:
                            // Creates the instance lazily and registers it with the reader before
                            // any member is set. The same check is repeated in every case because
                            // any field, known or unknown, may be the first to arrive.
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse(), reader);
                            int rawStatus = default(int);
                            // This is the reverse of the table in Write: integers 0 to 5 map to
                            // the six members. For example, a raw value of 3 yields FriendOffline,
                            // which is then stored in Status.
                            switch (rawStatus = reader.ReadInt32())
                            {
                                case 0:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser;
                                    break;
                                case 1:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error;
                                    break;
                                case 2:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden;
                                    break;
                                case 3:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline;
                                    break;
                                case 4:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful;
                                    break;
                                case 5:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled;
                                    break;

                                default:
                                    // Any integer outside 0 to 5 fails the whole read, unlike an
                                    // unknown field number, which is skipped.
                                    reader.ThrowEnumException(typeof(global::Dratavo.Friends.NotificationContracts.DeliveryStatus), rawStatus);
                                    break;
                            }
                            ;
                            // Runs only after the raw value matched one of the six cases, so
                            // Status never receives an unmapped value.
                            obj.Status = status;
                            break;
                        case 2:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse(), reader);
                            System.Guid groupId = default(System.Guid);
                            // Reads the framed Guid that BclHelpers.WriteGuid produced. Both sides
                            // go through BclHelpers, so the two formats match.
                            groupId = ProtoBuf.BclHelpers.ReadGuid(reader);
                            obj.GroupID = groupId;
                            break;
                        case 3:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse(), reader);
                            System.String inviteUrl = default(System.String);
                            inviteUrl = reader.ReadString();
                            // A null result leaves the existing InviteUrl untouched instead of
                            // clearing it.
                            if (inviteUrl != null) obj.InviteUrl = inviteUrl;
                            break;

                        default:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse(), reader);
                            // Unknown field numbers are consumed whole so the next header is read
                            // from the right position. The object is still created first, so a
                            // message holding only unknown fields yields an instance, not null.
                            reader.SkipField();
                            break;
                    }
            // Covers the empty message, where no header was read. A fresh registered instance is
            // returned, so callers never get null back from a Read.
            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationResponse(), reader);
            return obj;
        }

        /// <summary>
        /// Writes two optional strings: ApiKey as field 1 and MachineName as field 2. Each is left
        /// out only when it is null.
        /// </summary>
        private static void Write(global::Dratavo.Friends.NotificationContracts.HealthCheckRequest obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof (global::Dratavo.Friends.NotificationContracts.HealthCheckRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::Dratavo.Friends.NotificationContracts.HealthCheckRequest), obj.GetType());
            System.String apiKey = default(System.String);
            if ((apiKey = obj.ApiKey) != null)
            {
                // Field 1 with the length-delimited wire type gives the tag byte 0x0A. WriteString
                // then adds the UTF-8 byte length and the bytes.
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(apiKey, writer);
            }
            System.String machineName = default(System.String);
            if ((machineName = obj.MachineName) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(machineName, writer);
            }
        }

        /// <summary>
        /// Same lazy-create and merge pattern as the other Read methods. Fields 1 and 2 set ApiKey
        /// and MachineName, and every other field number is skipped.
        /// </summary>
        private static global::Dratavo.Friends.NotificationContracts.HealthCheckRequest Read(global::Dratavo.Friends.NotificationContracts.HealthCheckRequest obj, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber = default(int);
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
                    {
                        case 1:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.HealthCheckRequest(), reader);
                            System.String apiKey = default(System.String);
                            apiKey = reader.ReadString();
                            // A null result keeps the ApiKey the object already has.
                            if (apiKey != null) obj.ApiKey = apiKey;
                            break;
                        case 2:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.HealthCheckRequest(), reader);
                            System.String machineName = default(System.String);
                            machineName = reader.ReadString();
                            // A null result keeps the MachineName the object already has.
                            if (machineName != null) obj.MachineName = machineName;
                            break;

                        default:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.HealthCheckRequest(), reader);
                            reader.SkipField();
                            break;
                    }
            // An empty message still returns a new registered HealthCheckRequest.
            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.HealthCheckRequest(), reader);
            return obj;
        }

        /// <summary>
        /// Writes six fields: SenderID 1, Message 2, RecipientID 3, Timestamp 4, ClientID 5 and
        /// ServerID 6. All of them except Timestamp are skipped when they hold the default.
        /// </summary>
        private static void Write(global::Dratavo.Friends.NotificationContracts.InstantMessageNotification obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof (global::Dratavo.Friends.NotificationContracts.InstantMessageNotification)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::Dratavo.Friends.NotificationContracts.InstantMessageNotification), obj.GetType());
            System.Int32 senderId = default(System.Int32);
            // A SenderID of zero is not written. Otherwise, for example, SenderID 42 goes out as
            // the tag 0x08 followed by the varint 0x2A.
            if ((senderId = obj.SenderID) != default(global::System.Int32))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(senderId, writer);
            }
            System.String message = default(System.String);
            if ((message = obj.Message) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(message, writer);
            }
            System.Int32 recipientId = default(System.Int32);
            // RecipientID uses field 3 with Variant, so its tag byte is 0x18, then the varint of
            // the ID. Zero is omitted.
            if ((recipientId = obj.RecipientID) != default(global::System.Int32))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(recipientId, writer);
            }
            System.DateTime timestamp = default(System.DateTime);
            // Timestamp is the only member in these Write methods written with no default check.
            // Every notification therefore carries field 4, even when the value is DateTime's
            // default.
            timestamp = obj.Timestamp;
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
            // The DateTime is framed under the String wire type by BclHelpers, and the matching
            // ReadDateTime in Read decodes that same framing.
            ProtoBuf.BclHelpers.WriteDateTime(timestamp, writer);
            System.Guid clientId = default(System.Guid);
            // ClientID is field 5 and is omitted when it is Guid.Empty.
            if ((clientId = obj.ClientID) != global::System.Guid.Empty)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(clientId, writer);
            }
            System.Guid serverId = default(System.Guid);
            // ServerID is field 6 and follows the same Guid.Empty rule as ClientID.
            if ((serverId = obj.ServerID) != global::System.Guid.Empty)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(serverId, writer);
            }
        }

        /// <summary>
        /// Reads the six fields written above. The object is created on the first header, and
        /// unknown numbers are skipped.
        /// </summary>
        private static global::Dratavo.Friends.NotificationContracts.InstantMessageNotification Read(global::Dratavo.Friends.NotificationContracts.InstantMessageNotification obj, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber = default(int);
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
                    {
                        case 1:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            System.Int32 senderId = default(System.Int32);
                            // ReadInt32 decodes the varint. The result is assigned even when it is
                            // zero, because only Write omits defaults.
                            senderId = reader.ReadInt32();
                            obj.SenderID = senderId;
                            break;
                        case 2:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            System.String message = default(System.String);
                            message = reader.ReadString();
                            // A null string keeps the existing Message.
                            if (message != null) obj.Message = message;
                            break;
                        case 3:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            System.Int32 recipientId = default(System.Int32);
                            recipientId = reader.ReadInt32();
                            obj.RecipientID = recipientId;
                            break;
                        case 4:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            System.DateTime timestamp = default(System.DateTime);
                            // Decodes the framed DateTime written by BclHelpers.WriteDateTime into
                            // Timestamp.
                            timestamp = ProtoBuf.BclHelpers.ReadDateTime(reader);
                            obj.Timestamp = timestamp;
                            break;
                        case 5:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            System.Guid clientId = default(System.Guid);
                            clientId = ProtoBuf.BclHelpers.ReadGuid(reader);
                            // ClientID from field 5. An explicitly written empty Guid would be
                            // stored as is.
                            obj.ClientID = clientId;
                            break;
                        case 6:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            System.Guid serverId = default(System.Guid);
                            serverId = ProtoBuf.BclHelpers.ReadGuid(reader);
                            // ServerID from field 6, read in the same framed form as ClientID.
                            obj.ServerID = serverId;
                            break;

                        default:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
                            reader.SkipField();
                            break;
                    }
            // Returns a new registered instance when the message had no fields.
            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageNotification(), reader);
            return obj;
        }

        /// <summary>
        /// Writes FriendID as field 1, Message as field 2 and ClientID as field 3. Each is left out
        /// at its default of zero, null or Guid.Empty.
        /// </summary>
        private static void Write(global::Dratavo.Friends.NotificationContracts.InstantMessageRequest obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof (global::Dratavo.Friends.NotificationContracts.InstantMessageRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::Dratavo.Friends.NotificationContracts.InstantMessageRequest), obj.GetType());
            System.Int32 friendId = default(System.Int32);
            // A FriendID of zero is omitted, so a reader cannot tell a zero ID from a missing one.
            if ((friendId = obj.FriendID) != default(global::System.Int32))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(friendId, writer);
            }
            System.String message = default(System.String);
            if ((message = obj.Message) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(message, writer);
            }
            System.Guid clientId = default(System.Guid);
            if ((clientId = obj.ClientID) != global::System.Guid.Empty)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(clientId, writer);
            }
        }

        /// <summary>
        /// Mirror of the InstantMessageRequest Write: fields 1 to 3 set FriendID, Message and
        /// ClientID, and anything else is skipped.
        /// </summary>
        private static global::Dratavo.Friends.NotificationContracts.InstantMessageRequest Read(global::Dratavo.Friends.NotificationContracts.InstantMessageRequest obj, global::ProtoBuf.ProtoReader reader)
        {
            int fieldNumber = default(int);
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
                    {
                        case 1:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageRequest(), reader);
                            System.Int32 friendId = default(System.Int32);
                            friendId = reader.ReadInt32();
                            obj.FriendID = friendId;
                            break;
                        case 2:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageRequest(), reader);
                            System.String message = default(System.String);
                            message = reader.ReadString();
                            // A null string keeps the existing Message.
                            if (message != null) obj.Message = message;
                            break;
                        case 3:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageRequest(), reader);
                            System.Guid clientId = default(System.Guid);
                            clientId = ProtoBuf.BclHelpers.ReadGuid(reader);
                            obj.ClientID = clientId;
                            break;

                        default:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageRequest(), reader);
                            reader.SkipField();
                            break;
                    }
            // An empty message returns a new registered InstantMessageRequest.
            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageRequest(), reader);
            return obj;
        }

        /// <summary>
        /// Writes Status as field 1, using the same DeliveryStatus table as
        /// GroupVoiceInvitationResponse, then RecipientID as field 2 and ClientID as field 3. The
        /// table appears in both Write methods and both Read methods, so changing it means changing
        /// all four.
        /// </summary>
        private static void Write(global::Dratavo.Friends.NotificationContracts.InstantMessageResponse obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof (global::Dratavo.Friends.NotificationContracts.InstantMessageResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::Dratavo.Friends.NotificationContracts.InstantMessageResponse), obj.GetType());
            global::Dratavo.Friends.NotificationContracts.DeliveryStatus status = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
            // UnknownUser is the default here too and is omitted, so a response carrying it has no
            // field 1 at all.
            if ((status = obj.Status) != global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                switch (status)
                {
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 0, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 1, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 2, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 3, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 4, writer);
                        break;
                    case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 5, writer);
                        break;

                    default:
                        // An unnamed DeliveryStatus value throws instead of being written.
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, status);
                        break;
                }
            }
            System.Int32 recipientId = default(System.Int32);
            // A RecipientID of zero is skipped. Any other value is written as a varint under the
            // tag 0x10.
            if ((recipientId = obj.RecipientID) != default(global::System.Int32))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(recipientId, writer);
            }
            System.Guid clientId = default(System.Guid);
            if ((clientId = obj.ClientID) != global::System.Guid.Empty)
            {
                // Field 3 carries the ClientID Guid in BclHelpers framing. Guid.Empty is omitted.
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(clientId, writer);
            }
        }

        /// <summary>
        /// Reads an InstantMessageResponse. Status is decoded through the same 0 to 5 table as in
        /// the GroupVoiceInvitationResponse Read.
        /// </summary>
        private static global::Dratavo.Friends.NotificationContracts.InstantMessageResponse Read(global::Dratavo.Friends.NotificationContracts.InstantMessageResponse obj, global::ProtoBuf.ProtoReader reader)
        {
            global::Dratavo.Friends.NotificationContracts.DeliveryStatus status = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
            int fieldNumber = default(int);
            while ((fieldNumber = reader.ReadFieldHeader()) > 0) switch (fieldNumber)
                    {
                        case 1:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageResponse(), reader);
                            int rawStatus = default(int);
                            // For example, raw 5 becomes Throttled and raw 1 becomes Error. Any
                            // other number falls through to the throwing default.
                            switch (rawStatus = reader.ReadInt32())
                            {
                                case 0:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser;
                                    break;
                                case 1:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error;
                                    break;
                                case 2:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden;
                                    break;
                                case 3:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline;
                                    break;
                                case 4:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful;
                                    break;
                                case 5:
                                    status = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled;
                                    break;

                                default:
                                    // An integer outside 0 to 5 fails the read instead of leaving
                                    // Status unchanged.
                                    reader.ThrowEnumException(typeof(global::Dratavo.Friends.NotificationContracts.DeliveryStatus), rawStatus);
                                    break;
                            }
                            ;
                            obj.Status = status;
                            break;
                        case 2:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageResponse(), reader);
                            System.Int32 recipientId = default(System.Int32);
                            recipientId = reader.ReadInt32();
                            // RecipientID is assigned directly from the decoded varint.
                            obj.RecipientID = recipientId;
                            break;
                        case 3:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageResponse(), reader);
                            System.Guid clientId = default(System.Guid);
                            clientId = ProtoBuf.BclHelpers.ReadGuid(reader);
                            obj.ClientID = clientId;
                            break;

                        default:
                            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageResponse(), reader);
                            // Unknown fields are skipped after the instance exists, so a message
                            // holding only unknown fields still produces an object.
                            reader.SkipField();
                            break;
                    }
            // An empty message returns a new registered InstantMessageResponse.
            if (obj == null) ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.InstantMessageResponse(), reader);
            return obj;
        }

        /// <summary>
        /// Writes eight fields: UserID 1, MachineKey 2, SessionID 3, Status 4, ClientVersion 5,
        /// PublicKey 6, CipherAlgorithm 7 and CipherStrength 8. Each is omitted when it holds its
        /// default.
        /// </summary>
        private static void Write(global::Dratavo.Friends.NotificationContracts.JoinRequest obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof (global::Dratavo.Friends.NotificationContracts.JoinRequest)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof (global::Dratavo.Friends.NotificationContracts.JoinRequest), obj.GetType());
            System.Int32 userId = default(System.Int32);
            if ((userId = obj.UserID) != default(global::System.Int32))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(userId, writer);
            }
            System.String machineKey = default(System.String);
            if ((machineKey = obj.MachineKey) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(machineKey, writer);
            }
            System.String sessionId = default(System.String);
            if ((sessionId = obj.SessionID) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(sessionId, writer);
            }
            global::Dratavo.Friends.Enums.UserConnectionStatus connectionStatus = default(global::Dratavo.Friends.Enums.UserConnectionStatus);
            // Offline is treated as the default, so it is not written. The other members go out as
            // 1 to 5, in the order of the cases below.
            if ((connectionStatus = obj.Status) != global::Dratavo.Friends.Enums.UserConnectionStatus.Offline)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                // For example, InGame is written as field 4 with the tag byte 0x20, followed by
                // the varint 3.
                switch (connectionStatus)
                {
                    case global::Dratavo.Friends.Enums.UserConnectionStatus.Offline:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 0, writer);
                        break;
                    case global::Dratavo.Friends.Enums.UserConnectionStatus.Away:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 1, writer);
                        break;
                    case global::Dratavo.Friends.Enums.UserConnectionStatus.Online:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 2, writer);
                        break;
                    case global::Dratavo.Friends.Enums.UserConnectionStatus.InGame:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 3, writer);
                        break;
                    case global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 4, writer);
                        break;
                    case global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 5, writer);
                        break;

                    default:
                        // A UserConnectionStatus value outside the six named members throws.
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, connectionStatus);
                        break;
                }
            }
            System.String clientVersion = default(System.String);
            if ((clientVersion = obj.ClientVersion) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(clientVersion, writer);
            }
            System.Byte[] publicKey = default(System.Byte[]);
            // Only null counts as absent. A zero-length array is still written as field 6 with
            // length zero, and a non-empty one is written as a length-prefixed byte run.
            if ((publicKey = obj.PublicKey) != null)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteBytes(publicKey, writer);
            }
            global::System.Security.Authentication.CipherAlgorithmType cipherAlgorithm = default(global::System.Security.Authentication.CipherAlgorithmType);
            // None is the default here and is omitted. Every other named member of this
            // CipherAlgorithmType is written as field 7.
            if ((cipherAlgorithm = obj.CipherAlgorithm) != global::System.Security.Authentication.CipherAlgorithmType.None)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.Variant, writer);
                // Unlike the other enums in this partial class, these members are written as the
                // specific integers in each case, not as 0-based positions. That makes the varint
                // longer: Aes256 becomes 26128, which is above 16383 and so takes three varint
                // bytes.
                switch (cipherAlgorithm)
                {
                    case global::System.Security.Authentication.CipherAlgorithmType.None:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 0, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Rc2:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26114, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Rc4:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26625, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Des:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26113, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.TripleDes:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26115, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Aes:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26129, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Aes128:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26126, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Aes192:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26127, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Aes256:
                        ProtoBuf.ProtoWriter.WriteInt32((int) 26128, writer);
                        break;
                    case global::System.Security.Authentication.CipherAlgorithmType.Null:
                        // Null is a separate member from None. None is skipped by the check above,
                        // but Null is written with its own integer.
                        ProtoBuf.ProtoWriter.WriteInt32((int) 24576, writer);
                        break;

                    default:
                        // Any CipherAlgorithmType value missing from the ten cases throws instead
                        // of being written.
                        ProtoBuf.ProtoWriter.ThrowEnumException(writer, cipherAlgorithm);
                        break;
                }
            }
            System.Int32 cipherStrength = default(System.Int32);
            // A CipherStrength of zero is omitted. Any other value goes out as field 8 under the
            // tag byte 0x40, followed by its varint.
            if ((cipherStrength = obj.CipherStrength) != default(global::System.Int32))
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(cipherStrength, writer);
            }
        }
    }
