/*
 * Converts each enum used by the notification messages to a fixed wire number and back, and
 * encodes a group role paired with a name as a small two-field message. Every enum Write method
 * emits field header 1 as a varint and then the mapped number. The matching enum Read method reads
 * only the varint, so its caller must already have consumed the field header. Both directions list
 * the mapping member by member, so the wire numbers stay fixed even if the enum's own numeric
 * values change, but a new member must be added to both switches of its pair or round trips break.
 * Any value outside a mapping throws protobuf-net's enum exception instead of passing through
 * unchanged, and GetKeyImpl answers the type model's key lookup from the knownTypes table.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.Friends.NotificationContracts;
using System.Security.Authentication;
using Dratavo.Voice.Contracts;
using Dratavo.Voice.Enums;
using Dratavo.Friends.Enums;

public sealed partial class NotificationContractsSerializer : TypeModel
{
    /// <summary>
    /// Writes the pair as field 1 for the role and an optional field 2 for the name, the same
    /// layout that the Read overload below parses. Role numbers are spaced out rather than
    /// consecutive: Associate is sent as 100 and Banned as 1000.
    /// </summary>
    private static void Write(KeyValuePair<GroupRole, string> value, ProtoWriter writer)
    {
        GroupRole role = value.Key;
        // The header is written for every role, so None goes out as an explicit 0 rather than
        // being left out as a default.
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(role)
        {
            case GroupRole.None: ProtoWriter.WriteInt32(0, writer); break;
            case GroupRole.Associate: ProtoWriter.WriteInt32(100, writer); break;
            case GroupRole.Member: ProtoWriter.WriteInt32(200, writer); break;
            case GroupRole.Mod: ProtoWriter.WriteInt32(300, writer); break;
            case GroupRole.Leader: ProtoWriter.WriteInt32(400, writer); break;
            case GroupRole.Banned: ProtoWriter.WriteInt32(1000, writer); break;
            // By this point the field 1 header is already in the writer, so an unmapped role
            // leaves an incomplete field behind when it throws; every enum Write default below
            // behaves the same way.
            default: ProtoWriter.ThrowEnumException(writer, role); break;
        }
        string name = value.Value;
        // A null name is simply not written. On reading, the absent field 2 leaves whatever name
        // the caller passed in, so null survives a round trip only if the caller starts from a
        // null name.
        if (name != null)
        {
            ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
            ProtoWriter.WriteString(name, writer);
        }
    }

    /// <summary>
    /// Starts from the key and name passed in, so fields missing from the stream keep those values.
    /// For example, a message carrying only field 1 = 300 returns Mod together with the caller's
    /// original name.
    /// </summary>
    private static KeyValuePair<GroupRole, string> Read(KeyValuePair<GroupRole, string> value, ProtoReader reader)
    {
        int field;
        GroupRole role = value.Key;
        string name = value.Value;
        // ReadFieldHeader returns 0 at the end of the current message, which ends the loop. A
        // field that appears twice just overwrites the earlier value, so the last occurrence wins.
        while ((field = reader.ReadFieldHeader()) > 0)
        {
            switch(field)
            {
                case 1:
                    int rawRole = reader.ReadInt32();
                    // Initialised only so the variable is assigned on every path. The default
                    // branch throws, so an unlisted number such as 150 never reaches the
                    // assignment to role.
                    GroupRole parsedRole = 0;
                    switch(rawRole)
                    {
                        case 0: parsedRole = GroupRole.None; break;
                        case 100: parsedRole = GroupRole.Associate; break;
                        case 200: parsedRole = GroupRole.Member; break;
                        case 300: parsedRole = GroupRole.Mod; break;
                        case 400: parsedRole = GroupRole.Leader; break;
                        case 1000: parsedRole = GroupRole.Banned; break;
                        default: reader.ThrowEnumException(typeof(GroupRole), rawRole); break;
                    }
                    role = parsedRole;
                    break;
                case 2:
                    string text = reader.ReadString();
                    // A null result from ReadString does not clear a name that is already held.
                    if (text != null)
                    {
                        name = text;
                    }
                    break;
                default:
                    // Unknown field numbers are skipped rather than rejected, so extra fields from
                    // a sender do not break this reader.
                    reader.SkipField();
                    break;
            }
        }
        // KeyValuePair cannot be modified in place, so the result is a new pair built from the
        // role and name tracked in the loop.
        value = new KeyValuePair<GroupRole, string>(role, name);
        return value;
    }

    /// <summary>
    /// Open is sent as 0 and Locked as 1. Any other value throws after the header has been written.
    /// </summary>
    private static void Write(GroupStatus value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case GroupStatus.Open: ProtoWriter.WriteInt32(0, writer); break;
            case GroupStatus.Locked: ProtoWriter.WriteInt32(1, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Reads only the varint payload, relying on the caller to have read the field header that
    /// Write emits. Wire 1 returns Locked, and wire 2 throws.
    /// </summary>
    private static GroupStatus Read(GroupStatus value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        // Zero here only satisfies definite assignment; it is returned solely when the wire value
        // is 0, because every unlisted value throws first. The same applies to each result
        // initialiser below.
        GroupStatus result = 0;
        switch(raw)
        {
            case 0: result = GroupStatus.Open; break;
            case 1: result = GroupStatus.Locked; break;
            default: reader.ThrowEnumException(typeof(GroupStatus), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Uses a 0-based sequence, so All travels as 0 and must still be written explicitly for the
    /// reader to see it.
    /// </summary>
    private static void Write(NotificationPreference value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case NotificationPreference.All: ProtoWriter.WriteInt32(0, writer); break;
            case NotificationPreference.Friends: ProtoWriter.WriteInt32(1, writer); break;
            case NotificationPreference.None: ProtoWriter.WriteInt32(2, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 1 returns Friends; wire 3 or a negative number throws.
    /// </summary>
    private static NotificationPreference Read(NotificationPreference value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        NotificationPreference result = 0;
        switch(raw)
        {
            case 0: result = NotificationPreference.All; break;
            case 1: result = NotificationPreference.Friends; break;
            case 2: result = NotificationPreference.None; break;
            default: reader.ThrowEnumException(typeof(NotificationPreference), raw); break;
        }
        return result;
    }

    /// <summary>
    /// The wire numbers are the sparse hexadecimal constants listed, not a 0-based sequence. None
    /// alone is 0, Aes128 goes out as 0x660e and Aes256 as 0x6610, so anything assuming consecutive
    /// codes would misread them.
    /// </summary>
    private static void Write(CipherAlgorithmType value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case CipherAlgorithmType.None: ProtoWriter.WriteInt32(0, writer); break;
            case CipherAlgorithmType.Rc2: ProtoWriter.WriteInt32(0x6602, writer); break;
            case CipherAlgorithmType.Rc4: ProtoWriter.WriteInt32(0x6801, writer); break;
            case CipherAlgorithmType.Des: ProtoWriter.WriteInt32(0x6601, writer); break;
            case CipherAlgorithmType.TripleDes: ProtoWriter.WriteInt32(0x6603, writer); break;
            case CipherAlgorithmType.Aes: ProtoWriter.WriteInt32(0x6611, writer); break;
            case CipherAlgorithmType.Aes128: ProtoWriter.WriteInt32(0x660e, writer); break;
            case CipherAlgorithmType.Aes192: ProtoWriter.WriteInt32(0x660f, writer); break;
            case CipherAlgorithmType.Aes256: ProtoWriter.WriteInt32(0x6610, writer); break;
            case CipherAlgorithmType.Null: ProtoWriter.WriteInt32(0x6000, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Accepts exactly the ten constants that Write produces. A neighbouring number such as 0x6612
    /// is not listed and throws, as does any small value other than 0.
    /// </summary>
    private static CipherAlgorithmType Read(CipherAlgorithmType value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        CipherAlgorithmType result = 0;
        switch(raw)
        {
            case 0: result = CipherAlgorithmType.None; break;
            case 0x6602: result = CipherAlgorithmType.Rc2; break;
            case 0x6801: result = CipherAlgorithmType.Rc4; break;
            case 0x6601: result = CipherAlgorithmType.Des; break;
            case 0x6603: result = CipherAlgorithmType.TripleDes; break;
            case 0x6611: result = CipherAlgorithmType.Aes; break;
            case 0x660e: result = CipherAlgorithmType.Aes128; break;
            case 0x660f: result = CipherAlgorithmType.Aes192; break;
            case 0x6610: result = CipherAlgorithmType.Aes256; break;
            case 0x6000: result = CipherAlgorithmType.Null; break;
            default: reader.ThrowEnumException(typeof(CipherAlgorithmType), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Numbering starts at 1, so no member maps to 0, and a zero on the wire is rejected by the
    /// reader below.
    /// </summary>
    private static void Write(JoinStatus value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case JoinStatus.Successful: ProtoWriter.WriteInt32(1, writer); break;
            case JoinStatus.FailedUnhandledException: ProtoWriter.WriteInt32(2, writer); break;
            case JoinStatus.InvalidClientVersion: ProtoWriter.WriteInt32(3, writer); break;
            case JoinStatus.InvalidSessionID: ProtoWriter.WriteInt32(4, writer); break;
            case JoinStatus.Timeout: ProtoWriter.WriteInt32(5, writer); break;
            case JoinStatus.Throttled: ProtoWriter.WriteInt32(6, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 3 returns InvalidClientVersion, while wire 0 throws. This differs from GroupStatus,
    /// where 0 is a valid value.
    /// </summary>
    private static JoinStatus Read(JoinStatus value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        JoinStatus result = 0;
        switch(raw)
        {
            case 1: result = JoinStatus.Successful; break;
            case 2: result = JoinStatus.FailedUnhandledException; break;
            case 3: result = JoinStatus.InvalidClientVersion; break;
            case 4: result = JoinStatus.InvalidSessionID; break;
            case 5: result = JoinStatus.Timeout; break;
            case 6: result = JoinStatus.Throttled; break;
            default: reader.ThrowEnumException(typeof(JoinStatus), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Also 1-based: Successful is 1 and the three failure outcomes follow as 2 to 4.
    /// </summary>
    private static void Write(ChatMessageStatus value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case ChatMessageStatus.Successful: ProtoWriter.WriteInt32(1, writer); break;
            case ChatMessageStatus.FloodControl: ProtoWriter.WriteInt32(2, writer); break;
            case ChatMessageStatus.MessageTooLarge: ProtoWriter.WriteInt32(3, writer); break;
            case ChatMessageStatus.Error: ProtoWriter.WriteInt32(4, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Only 1 to 4 are accepted. A zero or 5 on the wire throws rather than falling back to
    /// Successful.
    /// </summary>
    private static ChatMessageStatus Read(ChatMessageStatus value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        ChatMessageStatus result = 0;
        switch(raw)
        {
            case 1: result = ChatMessageStatus.Successful; break;
            case 2: result = ChatMessageStatus.FloodControl; break;
            case 3: result = ChatMessageStatus.MessageTooLarge; break;
            case 4: result = ChatMessageStatus.Error; break;
            default: reader.ThrowEnumException(typeof(ChatMessageStatus), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Placements are numbered 1 to 5 in the order listed, with no member at 0.
    /// </summary>
    private static void Write(VoiceInstanceType value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case VoiceInstanceType.AdHoc: ProtoWriter.WriteInt32(1, writer); break;
            case VoiceInstanceType.AutoMatch: ProtoWriter.WriteInt32(2, writer); break;
            case VoiceInstanceType.Friend: ProtoWriter.WriteInt32(3, writer); break;
            case VoiceInstanceType.Group: ProtoWriter.WriteInt32(4, writer); break;
            case VoiceInstanceType.MultiFriend: ProtoWriter.WriteInt32(5, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 5 returns MultiFriend; 0 and 6 throw.
    /// </summary>
    private static VoiceInstanceType Read(VoiceInstanceType value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        VoiceInstanceType result = 0;
        switch(raw)
        {
            case 1: result = VoiceInstanceType.AdHoc; break;
            case 2: result = VoiceInstanceType.AutoMatch; break;
            case 3: result = VoiceInstanceType.Friend; break;
            case 4: result = VoiceInstanceType.Group; break;
            case 5: result = VoiceInstanceType.MultiFriend; break;
            default: reader.ThrowEnumException(typeof(VoiceInstanceType), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Successful is 1, and the eight failure outcomes occupy 2 to 9, ending with Forbidden
    /// at 9.
    /// </summary>
    private static void Write(JoinSessionStatus value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case JoinSessionStatus.Successful: ProtoWriter.WriteInt32(1, writer); break;
            case JoinSessionStatus.FailedNameAlreadyTaken: ProtoWriter.WriteInt32(2, writer); break;
            case JoinSessionStatus.FailedUnhandledException: ProtoWriter.WriteInt32(3, writer); break;
            case JoinSessionStatus.InvalidClientVersion: ProtoWriter.WriteInt32(4, writer); break;
            case JoinSessionStatus.SessionNotFound: ProtoWriter.WriteInt32(5, writer); break;
            case JoinSessionStatus.FailedSessionFull: ProtoWriter.WriteInt32(6, writer); break;
            case JoinSessionStatus.Timeout: ProtoWriter.WriteInt32(7, writer); break;
            case JoinSessionStatus.Throttled: ProtoWriter.WriteInt32(8, writer); break;
            case JoinSessionStatus.Forbidden: ProtoWriter.WriteInt32(9, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 8 returns Throttled. Anything outside 1 to 9, including 0, throws.
    /// </summary>
    private static JoinSessionStatus Read(JoinSessionStatus value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        JoinSessionStatus result = 0;
        switch(raw)
        {
            case 1: result = JoinSessionStatus.Successful; break;
            case 2: result = JoinSessionStatus.FailedNameAlreadyTaken; break;
            case 3: result = JoinSessionStatus.FailedUnhandledException; break;
            case 4: result = JoinSessionStatus.InvalidClientVersion; break;
            case 5: result = JoinSessionStatus.SessionNotFound; break;
            case 6: result = JoinSessionStatus.FailedSessionFull; break;
            case 7: result = JoinSessionStatus.Timeout; break;
            case 8: result = JoinSessionStatus.Throttled; break;
            case 9: result = JoinSessionStatus.Forbidden; break;
            default: reader.ThrowEnumException(typeof(JoinSessionStatus), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Starts at 0 with Declined, so unlike the session status above, a zero on the
    /// wire is a meaningful reason.
    /// </summary>
    private static void Write(RemovePendingUserReason value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case RemovePendingUserReason.Declined: ProtoWriter.WriteInt32(0, writer); break;
            case RemovePendingUserReason.NoAnswer: ProtoWriter.WriteInt32(1, writer); break;
            case RemovePendingUserReason.Kicked: ProtoWriter.WriteInt32(2, writer); break;
            case RemovePendingUserReason.LeftGroup: ProtoWriter.WriteInt32(3, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 3 returns LeftGroup; 4 throws.
    /// </summary>
    private static RemovePendingUserReason Read(RemovePendingUserReason value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        RemovePendingUserReason result = 0;
        switch(raw)
        {
            case 0: result = RemovePendingUserReason.Declined; break;
            case 1: result = RemovePendingUserReason.NoAnswer; break;
            case 2: result = RemovePendingUserReason.Kicked; break;
            case 3: result = RemovePendingUserReason.LeftGroup; break;
            default: reader.ThrowEnumException(typeof(RemovePendingUserReason), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Kicked is 0 and LeftGroup is 4. Because the header is always written, a plain Kicked is still sent
    /// explicitly.
    /// </summary>
    private static void Write(UserDisconnectReason value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case UserDisconnectReason.Kicked: ProtoWriter.WriteInt32(0, writer); break;
            case UserDisconnectReason.Duplicate: ProtoWriter.WriteInt32(1, writer); break;
            case UserDisconnectReason.CallEnded: ProtoWriter.WriteInt32(2, writer); break;
            case UserDisconnectReason.NoAnswer: ProtoWriter.WriteInt32(3, writer); break;
            case UserDisconnectReason.LeftGroup: ProtoWriter.WriteInt32(4, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 2 returns CallEnded. Values outside 0 to 4 throw.
    /// </summary>
    private static UserDisconnectReason Read(UserDisconnectReason value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        UserDisconnectReason result = 0;
        switch(raw)
        {
            case 0: result = UserDisconnectReason.Kicked; break;
            case 1: result = UserDisconnectReason.Duplicate; break;
            case 2: result = UserDisconnectReason.CallEnded; break;
            case 3: result = UserDisconnectReason.NoAnswer; break;
            case 4: result = UserDisconnectReason.LeftGroup; break;
            default: reader.ThrowEnumException(typeof(UserDisconnectReason), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Each call carries exactly one permission, numbered 0 to 13 in the order listed. Any value
    /// that is not one of these members throws, so a set of permissions has to travel as separate
    /// values.
    /// </summary>
    private static void Write(GroupPermissions value, ProtoWriter writer)
    {
        ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
        switch(value)
        {
            case GroupPermissions.UpdateGroup: ProtoWriter.WriteInt32(0, writer); break;
            case GroupPermissions.CreateTextChannels: ProtoWriter.WriteInt32(1, writer); break;
            case GroupPermissions.CreateVoiceChannels: ProtoWriter.WriteInt32(2, writer); break;
            case GroupPermissions.DeleteChannels: ProtoWriter.WriteInt32(3, writer); break;
            case GroupPermissions.UpdateTextChannels: ProtoWriter.WriteInt32(4, writer); break;
            case GroupPermissions.UpdateVoiceChannels: ProtoWriter.WriteInt32(5, writer); break;
            case GroupPermissions.ViewChannels: ProtoWriter.WriteInt32(6, writer); break;
            case GroupPermissions.MuteUsers: ProtoWriter.WriteInt32(7, writer); break;
            case GroupPermissions.KickUsers: ProtoWriter.WriteInt32(8, writer); break;
            case GroupPermissions.BanUsers: ProtoWriter.WriteInt32(9, writer); break;
            case GroupPermissions.InviteUsers: ProtoWriter.WriteInt32(10, writer); break;
            case GroupPermissions.ManageRanks: ProtoWriter.WriteInt32(11, writer); break;
            case GroupPermissions.AssignRanks: ProtoWriter.WriteInt32(12, writer); break;
            case GroupPermissions.ApproveUsers: ProtoWriter.WriteInt32(13, writer); break;
            default: ProtoWriter.ThrowEnumException(writer, value); break;
        }
    }

    /// <summary>
    /// Wire 13 returns ApproveUsers, and 14 throws. Wire 0 is valid and returns UpdateGroup.
    /// </summary>
    private static GroupPermissions Read(GroupPermissions value, ProtoReader reader)
    {
        int raw = reader.ReadInt32();
        GroupPermissions result = 0;
        switch(raw)
        {
            case 0: result = GroupPermissions.UpdateGroup; break;
            case 1: result = GroupPermissions.CreateTextChannels; break;
            case 2: result = GroupPermissions.CreateVoiceChannels; break;
            case 3: result = GroupPermissions.DeleteChannels; break;
            case 4: result = GroupPermissions.UpdateTextChannels; break;
            case 5: result = GroupPermissions.UpdateVoiceChannels; break;
            case 6: result = GroupPermissions.ViewChannels; break;
            case 7: result = GroupPermissions.MuteUsers; break;
            case 8: result = GroupPermissions.KickUsers; break;
            case 9: result = GroupPermissions.BanUsers; break;
            case 10: result = GroupPermissions.InviteUsers; break;
            case 11: result = GroupPermissions.ManageRanks; break;
            case 12: result = GroupPermissions.AssignRanks; break;
            case 13: result = GroupPermissions.ApproveUsers; break;
            default: reader.ThrowEnumException(typeof(GroupPermissions), raw); break;
        }
        return result;
    }

    /// <summary>
    /// Resolves a type to the key the model registered for it in knownTypes, returning -1 for any
    /// type that is not in the table.
    /// </summary>
    protected override int GetKeyImpl(Type type)
    {
        int key;
        // TryGetValue is used so that a missing type yields the -1 result instead of a dictionary
        // exception.
        if (knownTypes.TryGetValue(type, out key))
        {
            return key;
        }
        return -1;
    }
}
