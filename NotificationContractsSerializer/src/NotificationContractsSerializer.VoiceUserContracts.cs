/*
 * Converts voice-chat messages (profile update requests, user-updated notices, join, leave and
 * disconnect notices, voice-instance type changes, session members) to and from the protobuf wire
 * format, using one hand-written Write and Read overload per message type. Each Write checks that
 * it has the exact type, then emits fields in ascending field-number order, and leaves out any
 * field that holds its default value. Each Read loops over field headers until the reader reports
 * the end of the message, creating the instance only when it is first needed and registering it
 * with the reader. Nested members go through StartSubItem/EndSubItem pairs, so each nested Write
 * or Read stays inside its own length-prefixed block.
 */
#pragma warning disable CS1591, CS0612, NU1605, CS3021
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.Voice.Contracts;
using Dratavo.Voice.Enums;

public sealed partial class NotificationContractsSerializer : TypeModel {
    /// <summary>
    /// Reads a single optional boolean in field 1; if the field is absent, Signal keeps whatever
    /// value the instance already had, which is false on a freshly created instance.
    /// </summary>
    private static TransmitEndRequest Read(TransmitEndRequest instance, ProtoReader reader) {
        int field;
        // ReadFieldHeader returns 0 at the end of the message or current sub-item, which ends the
        // loop; the same loop shape is used by every Read in this class.
        while ((field = reader.ReadFieldHeader()) > 0) {
            // The instance is created only once a field is actually present, so a caller can pass
            // an existing object and have incoming fields merged into it instead.
            if (instance == null) {
                instance = new TransmitEndRequest();
                // NoteObject registers the new object with the reader so reference tracking can
                // resolve it; it has to happen before any field is assigned.
                ProtoReader.NoteObject(instance, reader);
            }
            if (field == 1) {
                instance.Signal = reader.ReadBoolean();
            } else {
                // Unknown field numbers are skipped instead of failing, so a message that carries
                // extra fields still deserializes.
                reader.SkipField();
            }
        }
        // An empty message (no fields at all) still yields a default instance, so callers never
        // get null back from any Read here.
        if (instance == null) {
            instance = new TransmitEndRequest();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Field numbers here are 1 DisplayName, 2 AvatarUrl, 3 SmallAvatarUrl, 4 InGameName, 5
    /// InGameRegion; Read(UpdateUserRequest) uses the same numbers, so any change must be made in
    /// both.
    /// </summary>
    private static void Write(UpdateUserRequest instance, ProtoWriter writer) {
        // Only the exact type is accepted, because a derived type would carry members this method
        // does not know how to write.
        if (instance.GetType() != typeof(UpdateUserRequest)) {
            ThrowUnexpectedSubtype(typeof(UpdateUserRequest), instance.GetType());
        }
        string displayName = instance.DisplayName;
        // A null string is left out of the stream entirely, whereas an empty string is written as
        // a zero-length field, so the reader can tell the two apart.
        if (displayName != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            ProtoWriter.WriteString(displayName, writer);
        }
        string avatarUrl = instance.AvatarUrl;
        if (avatarUrl != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(avatarUrl, writer);
        }
        string smallAvatarUrl = instance.SmallAvatarUrl;
        if (smallAvatarUrl != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(smallAvatarUrl, writer);
        }
        string inGameName = instance.InGameName;
        if (inGameName != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(inGameName, writer);
        }
        string inGameRegion = instance.InGameRegion;
        if (inGameRegion != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoWriter.WriteString(inGameRegion, writer);
        }
    }

    /// <summary>
    /// Fields may arrive in any order, and a repeated field number simply overwrites the earlier
    /// value.
    /// </summary>
    private static UpdateUserRequest Read(UpdateUserRequest instance, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (instance == null) {
                instance = new UpdateUserRequest();
                ProtoReader.NoteObject(instance, reader);
            }
            string text;
            switch (field) {
                case 1:
                    text = reader.ReadString();
                    // A null result leaves the existing property untouched; because the stream
                    // never carries null strings, this only protects values already on a merged
                    // instance.
                    if (text != null) {
                        instance.DisplayName = text;
                    }
                    break;
                case 2:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.AvatarUrl = text;
                    }
                    break;
                case 3:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.SmallAvatarUrl = text;
                    }
                    break;
                case 4:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.InGameName = text;
                    }
                    break;
                case 5:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.InGameRegion = text;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null) {
            instance = new UpdateUserRequest();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes field 1 AffectedUserID, 2 InitiatingUserID, 3 Reason and 4 Timestamp, in that order.
    /// </summary>
    private static void Write(UserDisconnectNotification instance, ProtoWriter writer) {
        if (instance.GetType() != typeof(UserDisconnectNotification)) {
            ThrowUnexpectedSubtype(typeof(UserDisconnectNotification), instance.GetType());
        }
        int affectedUserId = instance.AffectedUserID;
        // Zero is the default and is omitted, so a reader sees an absent field and an ID of 0 as
        // the same thing.
        if (affectedUserId != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(affectedUserId, writer);
        }
        int initiatingUserId = instance.InitiatingUserID;
        if (initiatingUserId != 0) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(initiatingUserId, writer);
        }
        UserDisconnectReason reason = instance.Reason;
        int reasonValue = (int)reason;
        // Reason 0 is the default and is not written; values 1 to 4 are written, and anything
        // outside 0 to 4 throws. For example, Reason 3 encodes as header byte 0x18 (field 3
        // shifted left three bits, wire type 0) followed by 0x03.
        if (reasonValue != 0) {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
            if (reasonValue >= 0 && reasonValue <= 4) {
                ProtoWriter.WriteInt32(reasonValue, writer);
            } else {
                ProtoWriter.ThrowEnumException(writer, reason);
            }
        }
        // Unlike the other fields, the timestamp is written unconditionally, as a length-delimited
        // sub-message produced by BclHelpers, so even DateTime.MinValue goes on the wire.
        ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
        BclHelpers.WriteDateTime(instance.Timestamp, writer);
    }

    /// <summary>
    /// Reads the same four fields that Write(UserDisconnectNotification) emits; a missing field 3
    /// leaves Reason at its default, which corresponds to 0.
    /// </summary>
    private static UserDisconnectNotification Read(UserDisconnectNotification instance, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (instance == null) {
                instance = new UserDisconnectNotification();
                ProtoReader.NoteObject(instance, reader);
            }
            switch (field) {
                case 1:
                    instance.AffectedUserID = reader.ReadInt32();
                    break;
                case 2:
                    instance.InitiatingUserID = reader.ReadInt32();
                    break;
                case 3:
                    int reasonValue = reader.ReadInt32();
                    // The same 0 to 4 range enforced on write is enforced here, so an out-of-range
                    // number from the stream is never cast into the enum.
                    if (reasonValue < 0 || reasonValue > 4) {
                        reader.ThrowEnumException(typeof(UserDisconnectReason), reasonValue);
                    }
                    instance.Reason = (UserDisconnectReason)reasonValue;
                    break;
                case 4:
                    // ReadDateTime consumes the length-delimited block written by
                    // BclHelpers.WriteDateTime.
                    instance.Timestamp = BclHelpers.ReadDateTime(reader);
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null) {
            instance = new UserDisconnectNotification();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes field 1 as a nested VoiceSessionMember block, then field 2 as the timestamp.
    /// </summary>
    private static void Write(UserJoinedNotification instance, ProtoWriter writer) {
        if (instance.GetType() != typeof(UserJoinedNotification)) {
            ThrowUnexpectedSubtype(typeof(UserJoinedNotification), instance.GetType());
        }
        VoiceSessionMember user = instance.User;
        if (user != null) {
            ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
            // StartSubItem opens a length-prefixed block and EndSubItem closes it; the member's
            // fields must all be written between the two calls for the length to come out right.
            SubItemToken token = ProtoWriter.StartSubItem(user, writer);
            Write(user, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        BclHelpers.WriteDateTime(instance.Timestamp, writer);
    }

    /// <summary>
    /// Reads field 1 as a nested member and field 2 as the timestamp, skipping any other field.
    /// </summary>
    private static UserJoinedNotification Read(UserJoinedNotification instance, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (instance == null) {
                instance = new UserJoinedNotification();
                ProtoReader.NoteObject(instance, reader);
            }
            switch (field) {
                case 1:
                    SubItemToken token = ProtoReader.StartSubItem(reader);
                    // The current User is passed in so that a repeated field 1 merges into the
                    // existing member rather than replacing it.
                    VoiceSessionMember user = Read(instance.User, reader);
                    ProtoReader.EndSubItem(token, reader);
                    // Read never returns null, so this guard only matters if that behaviour
                    // changes.
                    if (user != null) {
                        instance.User = user;
                    }
                    break;
                case 2:
                    instance.Timestamp = BclHelpers.ReadDateTime(reader);
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null) {
            instance = new UserJoinedNotification();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes field 1 UserID, omitted when 0, then field 2 Timestamp, which is always written. For
    /// example, UserID 7 starts the output with bytes 0x08 0x07, followed by 0x12 and the length of
    /// the timestamp block.
    /// </summary>
    private static void Write(UserLeftNotification instance, ProtoWriter writer) {
        if (instance.GetType() != typeof(UserLeftNotification)) {
            ThrowUnexpectedSubtype(typeof(UserLeftNotification), instance.GetType());
        }
        int userId = instance.UserID;
        if (userId != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(userId, writer);
        }
        ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
        BclHelpers.WriteDateTime(instance.Timestamp, writer);
    }

    /// <summary>
    /// Any field other than 1 or 2 is skipped, and a missing UserID leaves the instance value
    /// unchanged.
    /// </summary>
    private static UserLeftNotification Read(UserLeftNotification instance, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (instance == null) {
                instance = new UserLeftNotification();
                ProtoReader.NoteObject(instance, reader);
            }
            switch (field) {
                case 1:
                    instance.UserID = reader.ReadInt32();
                    break;
                case 2:
                    instance.Timestamp = BclHelpers.ReadDateTime(reader);
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null) {
            instance = new UserLeftNotification();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Field numbering differs from UpdateUserRequest: here 1 is ID, 2 DisplayName, 3 AvatarUrl, 4
    /// InGameRegion and 5 InGameName, and there is no SmallAvatarUrl. The two types cannot share
    /// field-writing code without changing their wire formats.
    /// </summary>
    private static void Write(UserUpdatedNotification instance, ProtoWriter writer) {
        if (instance.GetType() != typeof(UserUpdatedNotification)) {
            ThrowUnexpectedSubtype(typeof(UserUpdatedNotification), instance.GetType());
        }
        int id = instance.ID;
        if (id != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(id, writer);
        }
        string displayName = instance.DisplayName;
        if (displayName != null) {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(displayName, writer);
        }
        string avatarUrl = instance.AvatarUrl;
        if (avatarUrl != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(avatarUrl, writer);
        }
        string inGameRegion = instance.InGameRegion;
        if (inGameRegion != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(inGameRegion, writer);
        }
        string inGameName = instance.InGameName;
        if (inGameName != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoWriter.WriteString(inGameName, writer);
        }
    }

    /// <summary>
    /// Mirrors Write(UserUpdatedNotification) field for field, including field 4 as InGameRegion
    /// and field 5 as InGameName.
    /// </summary>
    private static UserUpdatedNotification Read(UserUpdatedNotification instance, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (instance == null) {
                instance = new UserUpdatedNotification();
                ProtoReader.NoteObject(instance, reader);
            }
            string text;
            switch (field) {
                case 1:
                    instance.ID = reader.ReadInt32();
                    break;
                case 2:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.DisplayName = text;
                    }
                    break;
                case 3:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.AvatarUrl = text;
                    }
                    break;
                case 4:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.InGameRegion = text;
                    }
                    break;
                case 5:
                    text = reader.ReadString();
                    if (text != null) {
                        instance.InGameName = text;
                    }
                    break;
                default:
                    reader.SkipField();
                    break;
            }
        }
        if (instance == null) {
            instance = new UserUpdatedNotification();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes only field 1, NewType, and only when it is non-zero.
    /// </summary>
    private static void Write(VoiceInstanceChangedNotification instance, ProtoWriter writer) {
        if (instance.GetType() != typeof(VoiceInstanceChangedNotification)) {
            ThrowUnexpectedSubtype(typeof(VoiceInstanceChangedNotification), instance.GetType());
        }
        VoiceInstanceType newType = instance.NewType;
        int newTypeValue = (int)newType;
        if (newTypeValue != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            // Valid values run from 1 to 5, so a non-zero value outside that range throws instead
            // of being written. A value of 0 never reaches this check because it is omitted above.
            if (newTypeValue >= 1 && newTypeValue <= 5) {
                ProtoWriter.WriteInt32(newTypeValue, writer);
            } else {
                ProtoWriter.ThrowEnumException(writer, newType);
            }
        }
    }

    /// <summary>
    /// Reads field 1 as NewType; if the field is absent, NewType keeps its current value, which for
    /// a new instance is the enum's zero default.
    /// </summary>
    private static VoiceInstanceChangedNotification Read(VoiceInstanceChangedNotification instance, ProtoReader reader) {
        int field;
        while ((field = reader.ReadFieldHeader()) > 0) {
            if (instance == null) {
                instance = new VoiceInstanceChangedNotification();
                ProtoReader.NoteObject(instance, reader);
            }
            if (field == 1) {
                int newTypeValue = reader.ReadInt32();
                // Because 0 is never written, any 0 found here came from another writer and is
                // rejected along with values above 5.
                if (newTypeValue < 1 || newTypeValue > 5) {
                    reader.ThrowEnumException(typeof(VoiceInstanceType), newTypeValue);
                }
                instance.NewType = (VoiceInstanceType)newTypeValue;
            } else {
                reader.SkipField();
            }
        }
        if (instance == null) {
            instance = new VoiceInstanceChangedNotification();
            ProtoReader.NoteObject(instance, reader);
        }
        return instance;
    }

    /// <summary>
    /// Writes the session member's fields 1 to 8; it is also called from
    /// Write(UserJoinedNotification) inside a sub-item block.
    /// </summary>
    private static void Write(VoiceSessionMember instance, ProtoWriter writer) {
        if (instance.GetType() != typeof(VoiceSessionMember)) {
            ThrowUnexpectedSubtype(typeof(VoiceSessionMember), instance.GetType());
        }
        int clientId = instance.ClientID;
        if (clientId != 0) {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
            ProtoWriter.WriteInt32(clientId, writer);
        }
        // UserID is nullable, so it is written whenever it has a value, even a value of 0;
        // ClientID, by contrast, is omitted when it is 0. This lets a reader tell a missing user
        // from user 0.
        int? userId = instance.UserID;
        if (userId.HasValue) {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
            ProtoWriter.WriteInt32(userId.GetValueOrDefault(), writer);
        }
        string displayName = instance.DisplayName;
        if (displayName != null) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
            ProtoWriter.WriteString(displayName, writer);
        }
        string avatarUrl = instance.AvatarUrl;
        if (avatarUrl != null) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
            ProtoWriter.WriteString(avatarUrl, writer);
        }
        string smallAvatarUrl = instance.SmallAvatarUrl;
        if (smallAvatarUrl != null) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
            ProtoWriter.WriteString(smallAvatarUrl, writer);
        }
        string inGameName = instance.InGameName;
        if (inGameName != null) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
            ProtoWriter.WriteString(inGameName, writer);
        }
        string inGameRegion = instance.InGameRegion;
        if (inGameRegion != null) {
            ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
            ProtoWriter.WriteString(inGameRegion, writer);
        }
        // CodecInfo is written as a nested length-prefixed block in field 8, using the same
        // StartSubItem/EndSubItem pairing as the member block in UserJoinedNotification.
        CodecInfo codecInfo = instance.CodecInfo;
        if (codecInfo != null) {
            ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
            SubItemToken token = ProtoWriter.StartSubItem(codecInfo, writer);
            Write(codecInfo, writer);
            ProtoWriter.EndSubItem(token, writer);
        }
    }
}
#pragma warning restore CS1591, CS0612, NU1605, CS3021
