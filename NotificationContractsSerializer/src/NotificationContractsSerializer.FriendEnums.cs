/*
 * Reads voice-session member records from protobuf wire data and maps several enumeration types
 * and permission pairs to and from fixed varint numbers. The member reader loops over field
 * headers until the reader reports the end of the message. It creates the target object on
 * whichever field comes first and hands field 8 to the codec-info reader inside a length-delimited
 * sub-item. Each enum writer emits its own field-1 header before the number, while each enum
 * reader expects its caller to have consumed that header already and reads only the number. The
 * permission-pair methods put the key in field 1 and the count in field 2, and the reader builds a
 * fresh pair at the end because the pair is immutable.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
using Dratavo.Friends.Enums;
using System.Collections.Concurrent;
using Dratavo.Friends.NotificationContracts;
using Dratavo.Voice.Contracts;

public sealed partial class NotificationContractsSerializer : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills the passed member, or a new one when it is null, from the fields of the current
    /// message and returns it. Callers reading a nested member must wrap this call in StartSubItem
    /// and EndSubItem so that the loop stops at the sub-item's end.
    /// </summary>
    static global::Dratavo.Voice.Contracts.VoiceSessionMember Read(global::Dratavo.Voice.Contracts.VoiceSessionMember object_value, ProtoBuf.ProtoReader __pb__reader)
    {
        // Holds the field number of the header just read. Its value selects the branch that
        // decodes the payload that follows.
        int field;
        // ReadFieldHeader returns 0 once the current message or sub-item is exhausted, which ends
        // the loop. Fields may arrive in any order, and a repeated scalar field simply overwrites
        // the earlier value, so the last occurrence wins.
        while ((field = __pb__reader.ReadFieldHeader()) > 0)
        {
            switch (field)
            {
            	case 1: {
					// Every branch repeats this lazy creation because any field may arrive first.
					// When the caller passes an existing instance, decoded fields are written into
					// it instead, and fields absent from the data keep their old values.
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					// Registers the instance with the reader, which protobuf-net uses for
					// reference tracking. It runs after the null check on every branch, so the
					// object it records always exists.
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					int num = default(int);
					// Field 1 is a plain varint. For example, header byte 0x08 followed by 0x2A
					// sets ClientID to 42.
					num = __pb__reader.ReadInt32();
					object_value.ClientID = num;
					continue;
				}
            	case 2: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					// Wrapping the read value means that any occurrence of field 2 yields a
					// non-null UserID, even when the value is 0. Only the absence of the field
					// leaves UserID as it was.
					Int32? val = new Int32?(__pb__reader.ReadInt32());
					object_value.UserID = val;
					continue;
				}
            	case 3: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					string fieldValue = __pb__reader.ReadString();
					// Only a non-null result replaces the existing value. The same rule holds for
					// the other string fields, 4 to 7, below.
					if (fieldValue != null) object_value.DisplayName = fieldValue;
					continue;
				}
            	case 4: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					string fieldValue = __pb__reader.ReadString();
					if (fieldValue != null) object_value.AvatarUrl = fieldValue;
					continue;
				}
            	case 5: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					string fieldValue = __pb__reader.ReadString();
					if (fieldValue != null) object_value.SmallAvatarUrl = fieldValue;
					continue;
				}
            	case 6: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					string fieldValue = __pb__reader.ReadString();
					if (fieldValue != null) object_value.InGameName = fieldValue;
					continue;
				}
            	case 7: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					string fieldValue = __pb__reader.ReadString();
					if (fieldValue != null) object_value.InGameRegion = fieldValue;
					continue;
				}
            	case 8: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
					// StartSubItem reads the length prefix of field 8 and limits the reader to
					// that many bytes. It returns a token that EndSubItem uses to check that the
					// nested read stopped exactly at the boundary and to restore the outer limit.
					// Without this pair, the nested loop would run on into the member's remaining
					// fields.
					var SubItemToken = ProtoBuf.ProtoReader.StartSubItem(__pb__reader);
					// Calls the overload for CodecInfo's own type and passes the current
					// CodecInfo. A second field 8 therefore hands the instance built by the first
					// back to that overload.
					var fieldValue = Read(object_value.CodecInfo, __pb__reader);
					ProtoBuf.ProtoReader.EndSubItem(SubItemToken, __pb__reader);
					// A null result leaves CodecInfo unchanged rather than clearing it.
					if (fieldValue != null) object_value.CodecInfo = fieldValue;
					continue;
				}
                default: {
					if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
					ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
				// SkipField consumes the unknown field's payload according to its wire type, which
				// keeps the reader aligned on the next header. An unrecognised field number
				// therefore does not stop the member from being read.
				__pb__reader.SkipField();
				continue;
			}
			
			}
		}
		// Covers a message with no fields at all, where the loop body never ran. In that case the
		// method returns a fresh, empty member rather than null.
		if (object_value == null) object_value = new global::Dratavo.Voice.Contracts.VoiceSessionMember();
		ProtoBuf.ProtoReader.NoteObject(object_value, __pb__reader);
		
		return object_value;
	}
	/// <summary>
	/// Writes the status as field 1 with varint wire type. The wire number comes from this switch,
	/// not from the enum's underlying value, so reordering the enum's members leaves the wire form
	/// unchanged. For example, Friends writes the tag 0x08 followed by 0x05.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.FriendshipStatus __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.FriendshipStatus.None: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendshipStatus.FriendRequested: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendshipStatus.RequestReceived: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendshipStatus.IgnoreRequested: ProtoBuf.ProtoWriter.WriteInt32((int)3, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendshipStatus.IgnoreReceived: ProtoBuf.ProtoWriter.WriteInt32((int)4, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendshipStatus.Friends: ProtoBuf.ProtoWriter.WriteInt32((int)5, __pb__writer); break;
            // Any value without a case is reported through ThrowEnumException instead of being
            // written. This includes an integer cast to the enum, such as (FriendshipStatus)9. A
            // newly added enum member needs a case here and a matching case in Read.
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Reads only the varint payload. The field header must already have been consumed, which makes
	/// this the counterpart of the payload part of Write, not of its header. The result depends
	/// solely on the number read, for example 2 gives RequestReceived.
	/// </summary>
	static global::Dratavo.Friends.Enums.FriendshipStatus Read(global::Dratavo.Friends.Enums.FriendshipStatus __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		// The variable needs a value on every path because the default branch assigns none. Each
		// accepted number overwrites it before the return.
		global::Dratavo.Friends.Enums.FriendshipStatus returnValue = default(global::Dratavo.Friends.Enums.FriendshipStatus);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.FriendshipStatus.None; break;
			case (int)1: returnValue = global::Dratavo.Friends.Enums.FriendshipStatus.FriendRequested; break;
			case (int)2: returnValue = global::Dratavo.Friends.Enums.FriendshipStatus.RequestReceived; break;
			case (int)3: returnValue = global::Dratavo.Friends.Enums.FriendshipStatus.IgnoreRequested; break;
			case (int)4: returnValue = global::Dratavo.Friends.Enums.FriendshipStatus.IgnoreReceived; break;
			case (int)5: returnValue = global::Dratavo.Friends.Enums.FriendshipStatus.Friends; break;
            default:
                // A number outside 0 to 5, such as 6 sent by a peer with a longer list, goes to
                // ThrowEnumException with the offending number, so no unmapped value is returned.
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.FriendshipStatus), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Uses the same field-1 varint layout as the other enum writers. All six numbers are below
	/// 128, so each fits in one payload byte. InVoiceSession, for example, becomes 0x08 0x05.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.UserConnectionStatus __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.UserConnectionStatus.Offline: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.UserConnectionStatus.Away: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.UserConnectionStatus.Online: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
			case global::Dratavo.Friends.Enums.UserConnectionStatus.InGame: ProtoBuf.ProtoWriter.WriteInt32((int)3, __pb__writer); break;
			case global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout: ProtoBuf.ProtoWriter.WriteInt32((int)4, __pb__writer); break;
			case global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession: ProtoBuf.ProtoWriter.WriteInt32((int)5, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Reads the bare payload, with no header. Every number in the switch must match the numbers
	/// Write emits, or values would change meaning when they round-trip.
	/// </summary>
	static global::Dratavo.Friends.Enums.UserConnectionStatus Read(global::Dratavo.Friends.Enums.UserConnectionStatus __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.UserConnectionStatus returnValue = default(global::Dratavo.Friends.Enums.UserConnectionStatus);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.UserConnectionStatus.Offline; break;
			case (int)1: returnValue = global::Dratavo.Friends.Enums.UserConnectionStatus.Away; break;
			case (int)2: returnValue = global::Dratavo.Friends.Enums.UserConnectionStatus.Online; break;
			case (int)3: returnValue = global::Dratavo.Friends.Enums.UserConnectionStatus.InGame; break;
			case (int)4: returnValue = global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout; break;
			case (int)5: returnValue = global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.UserConnectionStatus), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Only three values are accepted, 0 to 2, with Unknown as 0. An unset enum field written
	/// through here therefore goes out as an explicit 0 rather than being omitted.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.FriendSuggestionType __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.FriendSuggestionType.Unknown: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendSuggestionType.Manual: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendSuggestionType.Dratavo: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Reverses the writer's mapping. For example, a payload of 1 yields Manual and a payload of 3
	/// is rejected.
	/// </summary>
	static global::Dratavo.Friends.Enums.FriendSuggestionType Read(global::Dratavo.Friends.Enums.FriendSuggestionType __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.FriendSuggestionType returnValue = default(global::Dratavo.Friends.Enums.FriendSuggestionType);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.FriendSuggestionType.Unknown; break;
			case (int)1: returnValue = global::Dratavo.Friends.Enums.FriendSuggestionType.Manual; break;
			case (int)2: returnValue = global::Dratavo.Friends.Enums.FriendSuggestionType.Dratavo; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.FriendSuggestionType), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Numbers 0 to 4 follow the order of the cases shown. Zero is PS3 here, so a platform value of
	/// 0 on the wire is a real platform and not an empty marker.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.FriendPlatform __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.FriendPlatform.PS3: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendPlatform.PS4: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendPlatform.PS5: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendPlatform.Xbox360: ProtoBuf.ProtoWriter.WriteInt32((int)3, __pb__writer); break;
			case global::Dratavo.Friends.Enums.FriendPlatform.XboxOne: ProtoBuf.ProtoWriter.WriteInt32((int)4, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Decodes only the payload varint. For example, 4 gives XboxOne, and anything from 5 upward or
	/// any negative number is rejected.
	/// </summary>
	static global::Dratavo.Friends.Enums.FriendPlatform Read(global::Dratavo.Friends.Enums.FriendPlatform __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.FriendPlatform returnValue = default(global::Dratavo.Friends.Enums.FriendPlatform);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.FriendPlatform.PS3; break;
			case (int)1: returnValue = global::Dratavo.Friends.Enums.FriendPlatform.PS4; break;
			case (int)2: returnValue = global::Dratavo.Friends.Enums.FriendPlatform.PS5; break;
			case (int)3: returnValue = global::Dratavo.Friends.Enums.FriendPlatform.Xbox360; break;
			case (int)4: returnValue = global::Dratavo.Friends.Enums.FriendPlatform.XboxOne; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.FriendPlatform), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Fourteen change kinds map to 0 through 13, each fitting in one byte. Adding a kind means
	/// choosing the next free number, 14, and adding it to both this switch and the one in Read.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.GroupChangeType __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRankPromoted: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRankDemoted: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserInvited: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRemoved: ProtoBuf.ProtoWriter.WriteInt32((int)3, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserLeft: ProtoBuf.ProtoWriter.WriteInt32((int)4, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRequestedToJoin: ProtoBuf.ProtoWriter.WriteInt32((int)5, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserJoined: ProtoBuf.ProtoWriter.WriteInt32((int)6, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserBanned: ProtoBuf.ProtoWriter.WriteInt32((int)7, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupSettingsUpdated: ProtoBuf.ProtoWriter.WriteInt32((int)8, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.InvitationDismissed: ProtoBuf.ProtoWriter.WriteInt32((int)9, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserCancelledJoinRequest: ProtoBuf.ProtoWriter.WriteInt32((int)10, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleAdded: ProtoBuf.ProtoWriter.WriteInt32((int)11, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleRemoved: ProtoBuf.ProtoWriter.WriteInt32((int)12, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupClosed: ProtoBuf.ProtoWriter.WriteInt32((int)13, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Reads the payload only and maps it back through the same fourteen numbers. For example, 10
	/// yields UserCancelledJoinRequest.
	/// </summary>
	static global::Dratavo.Friends.Enums.GroupChangeType Read(global::Dratavo.Friends.Enums.GroupChangeType __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.GroupChangeType returnValue = default(global::Dratavo.Friends.Enums.GroupChangeType);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserRankPromoted; break;
			case (int)1: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserRankDemoted; break;
			case (int)2: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserInvited; break;
			case (int)3: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserRemoved; break;
			case (int)4: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserLeft; break;
			case (int)5: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserRequestedToJoin; break;
			case (int)6: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserJoined; break;
			case (int)7: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserBanned; break;
			case (int)8: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.GroupSettingsUpdated; break;
			case (int)9: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.InvitationDismissed; break;
			case (int)10: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.UserCancelledJoinRequest; break;
			case (int)11: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleAdded; break;
			case (int)12: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleRemoved; break;
			case (int)13: returnValue = global::Dratavo.Friends.Enums.GroupChangeType.GroupClosed; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupChangeType), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Role numbers are sparse: 0, 100, 200, 300, 400 and then 1000 for Banned. Values from 128 up
	/// take two varint bytes, so Member (200) is written as 0x08 0xC8 0x01, and Banned (1000) as
	/// 0x08 0xE8 0x07.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.GroupRole __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.GroupRole.None: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupRole.Associate: ProtoBuf.ProtoWriter.WriteInt32((int)100, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupRole.Member: ProtoBuf.ProtoWriter.WriteInt32((int)200, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupRole.Mod: ProtoBuf.ProtoWriter.WriteInt32((int)300, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupRole.Leader: ProtoBuf.ProtoWriter.WriteInt32((int)400, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupRole.Banned: ProtoBuf.ProtoWriter.WriteInt32((int)1000, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Only the six exact numbers listed are accepted. A value between two of them, such as 150 or
	/// 500, is rejected, not rounded to a neighbouring role.
	/// </summary>
	static global::Dratavo.Friends.Enums.GroupRole Read(global::Dratavo.Friends.Enums.GroupRole __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.GroupRole returnValue = default(global::Dratavo.Friends.Enums.GroupRole);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.GroupRole.None; break;
			case (int)100: returnValue = global::Dratavo.Friends.Enums.GroupRole.Associate; break;
			case (int)200: returnValue = global::Dratavo.Friends.Enums.GroupRole.Member; break;
			case (int)300: returnValue = global::Dratavo.Friends.Enums.GroupRole.Mod; break;
			case (int)400: returnValue = global::Dratavo.Friends.Enums.GroupRole.Leader; break;
			case (int)1000: returnValue = global::Dratavo.Friends.Enums.GroupRole.Banned; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupRole), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Maps the six delivery states to 0 through 5 in the order shown, with UnknownUser as 0.
	/// </summary>
	static void Write(global::Dratavo.Friends.NotificationContracts.DeliveryStatus __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline: ProtoBuf.ProtoWriter.WriteInt32((int)3, __pb__writer); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful: ProtoBuf.ProtoWriter.WriteInt32((int)4, __pb__writer); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled: ProtoBuf.ProtoWriter.WriteInt32((int)5, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Reads a bare payload varint and maps it back. For example, 3 yields FriendOffline and 6
	/// is rejected.
	/// </summary>
	static global::Dratavo.Friends.NotificationContracts.DeliveryStatus Read(global::Dratavo.Friends.NotificationContracts.DeliveryStatus __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.NotificationContracts.DeliveryStatus returnValue = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser; break;
			case (int)1: returnValue = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error; break;
			case (int)2: returnValue = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden; break;
			case (int)3: returnValue = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline; break;
			case (int)4: returnValue = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful; break;
			case (int)5: returnValue = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.NotificationContracts.DeliveryStatus), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Encodes the three visibility kinds as 0, 1 and 2, with Public as 0.
	/// </summary>
	static void Write(global::Dratavo.Friends.Enums.GroupType __pb__value, ProtoBuf.ProtoWriter __pb__writer)
	{
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__value) {
			case global::Dratavo.Friends.Enums.GroupType.Public: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupType.Private: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupType.Secret: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__value); break;
		}
	}
	
	/// <summary>
	/// Reverses that mapping, for example 2 gives Secret. Numbers from 3 upward or below 0 are
	/// rejected.
	/// </summary>
	static global::Dratavo.Friends.Enums.GroupType Read(global::Dratavo.Friends.Enums.GroupType __pb__value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.GroupType returnValue = default(global::Dratavo.Friends.Enums.GroupType);
		int __pb__Enum = __pb__reader.ReadInt32();
		switch (__pb__Enum) {
			case (int)0: returnValue = global::Dratavo.Friends.Enums.GroupType.Public; break;
			case (int)1: returnValue = global::Dratavo.Friends.Enums.GroupType.Private; break;
			case (int)2: returnValue = global::Dratavo.Friends.Enums.GroupType.Secret; break;
            default:
                __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupType), __pb__Enum);
                break;
		}
		return returnValue;
	}
	/// <summary>
	/// Writes one permission entry as a two-field message: the key as field 1 and the count as
	/// field 2. Field 2 is written even when the count is 0. For example, the pair (MuteUsers,
	/// 3) becomes the bytes 0x08 0x07 0x10 0x03.
	/// </summary>
	static void Write(global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int> object_value, ProtoBuf.ProtoWriter __pb__writer)
	{
		// The key goes through the same explicit switch as the other enums, so the wire number is
		// fixed by the cases below. A key with no case is rejected before any count is written.
		global::Dratavo.Friends.Enums.GroupPermissions __pb__KeyEnum = object_value.Key;
		ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, __pb__writer);
		switch (__pb__KeyEnum) {
			case global::Dratavo.Friends.Enums.GroupPermissions.UpdateGroup: ProtoBuf.ProtoWriter.WriteInt32((int)0, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.CreateTextChannels: ProtoBuf.ProtoWriter.WriteInt32((int)1, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.CreateVoiceChannels: ProtoBuf.ProtoWriter.WriteInt32((int)2, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.DeleteChannels: ProtoBuf.ProtoWriter.WriteInt32((int)3, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.UpdateTextChannels: ProtoBuf.ProtoWriter.WriteInt32((int)4, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.UpdateVoiceChannels: ProtoBuf.ProtoWriter.WriteInt32((int)5, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.ViewChannels: ProtoBuf.ProtoWriter.WriteInt32((int)6, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.MuteUsers: ProtoBuf.ProtoWriter.WriteInt32((int)7, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.KickUsers: ProtoBuf.ProtoWriter.WriteInt32((int)8, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.BanUsers: ProtoBuf.ProtoWriter.WriteInt32((int)9, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.InviteUsers: ProtoBuf.ProtoWriter.WriteInt32((int)10, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.ManageRanks: ProtoBuf.ProtoWriter.WriteInt32((int)11, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.AssignRanks: ProtoBuf.ProtoWriter.WriteInt32((int)12, __pb__writer); break;
			case global::Dratavo.Friends.Enums.GroupPermissions.ApproveUsers: ProtoBuf.ProtoWriter.WriteInt32((int)13, __pb__writer); break;
            default: ProtoBuf.ProtoWriter.ThrowEnumException(__pb__writer, __pb__KeyEnum); break;
		}
		// The count is written as a plain Int32 varint without range checks. A negative count is
		// encoded by WriteInt32 as a ten-byte varint, per the protobuf rule for negative int32.
		int val = object_value.Value;
		{
			ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, __pb__writer);
			ProtoBuf.ProtoWriter.WriteInt32(val, __pb__writer);
		}
	}
	
	/// <summary>
	/// Decodes one permission entry inside a message boundary set by the caller. Because a
	/// KeyValuePair cannot be changed, the key and count are collected in locals and combined only
	/// after the loop.
	/// </summary>
	static global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int> Read(global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int> object_value, ProtoBuf.ProtoReader __pb__reader)
	{
		global::Dratavo.Friends.Enums.GroupPermissions ___KeyEnum;
		// Both locals start from the incoming pair. If a field is missing from the data, that part
		// of the result keeps the passed-in key or value.
		___KeyEnum = object_value.Key;
		int ___Value;
		___Value = object_value.Value;
		int field;
		// Reads fields until the entry ends. If the key or count field appears twice, the later
		// occurrence wins.
		while ((field = __pb__reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
				case 1: {
					// The key's number is mapped through the same table the writer uses. An
					// unknown number goes to ThrowEnumException instead of producing a key.
					int __pb__Enum = __pb__reader.ReadInt32();
					switch (__pb__Enum) {
						case (int)0: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.UpdateGroup; break;
						case (int)1: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.CreateTextChannels; break;
						case (int)2: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.CreateVoiceChannels; break;
						case (int)3: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.DeleteChannels; break;
						case (int)4: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.UpdateTextChannels; break;
						case (int)5: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.UpdateVoiceChannels; break;
						case (int)6: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.ViewChannels; break;
						case (int)7: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.MuteUsers; break;
						case (int)8: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.KickUsers; break;
						case (int)9: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.BanUsers; break;
						case (int)10: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.InviteUsers; break;
						case (int)11: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.ManageRanks; break;
						case (int)12: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.AssignRanks; break;
						case (int)13: ___KeyEnum = global::Dratavo.Friends.Enums.GroupPermissions.ApproveUsers; break;
                        default:
                            __pb__reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupPermissions), __pb__Enum);
                            break;
					}
					continue;
				}
				// Field 2 carries the count as a signed varint and is copied straight into the
				// local with no range check.
				case 2:
					int val;
					val = __pb__reader.ReadInt32();
					___Value = val;
					continue;
					// Unknown fields are skipped, so extra fields in an entry do not stop the key
					// and count from being read.
					default: __pb__reader.SkipField(); continue;
			}
		}
		// Builds the result from whatever the loop collected. An empty entry therefore returns a
		// pair equal to the one passed in.
		object_value = new global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int>(___KeyEnum, ___Value);
		return object_value;
	}

}
