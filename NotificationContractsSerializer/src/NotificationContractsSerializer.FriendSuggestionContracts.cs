/*
 * Serializes and deserializes several friend and group notification contracts as protobuf-net
 * messages, using one hand-written Read or Write per type. Each Write emits fields in ascending
 * field-number order and omits zero, null and zero-valued enum fields. Each Read loops over field
 * headers and creates the target object lazily on the first field. Nested contracts and arrays go
 * through length-prefixed sub-items, so GroupChangeNotification and FriendSuggestionNotification
 * delegate to the Read and Write of their element types. Enums are never written as their raw
 * values: an explicit switch maps each named member to a fixed wire number and back, and any other
 * value raises an enum error.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class NotificationContractsSerializer : TypeModel
{
	/// <summary>
	/// Reads a FriendshipStatusNotification from the current message, filling obj if it is supplied
	/// or else a new instance. Field 1 is the status, field 2 the friend ID and field 3 the friend
	/// name. Any other field is skipped, so data with extra fields still reads.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification Read(global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification obj, ProtoReader reader)
	{
		// Declared outside the loop, so if field 1 occurs twice, the last status read is the one
		// stored.
		global::Dratavo.Friends.Enums.FriendshipStatus value = default(global::Dratavo.Friends.Enums.FriendshipStatus);
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber != 2)
				{
					if (fieldNumber != 3)
					{
						// The object is created even for a skipped field, so a message with only
						// unknown fields still yields an instance registered with the reader.
						if (obj == null)
						{
							global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification obj2 = obj = new global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification();
							ProtoReader.NoteObject(obj2, reader);
						}
						reader.SkipField();
					}
					else
					{
						if (obj == null)
						{
							global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification obj3 = obj = new global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification();
							ProtoReader.NoteObject(obj3, reader);
						}
						string text = reader.ReadString();
						// A null string is not assigned, so FriendName keeps its earlier value.
						if (text != null)
						{
							obj.FriendName = text;
						}
					}
				}
				else
				{
					if (obj == null)
					{
						global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification obj4 = obj = new global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification();
						ProtoReader.NoteObject(obj4, reader);
					}
					obj.FriendID = reader.ReadInt32();
				}
				continue;
			}
			if (obj == null)
			{
				global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification obj5 = obj = new global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification();
				ProtoReader.NoteObject(obj5, reader);
			}
			// The wire number is mapped to a member by position in this switch, not cast. For
			// example, 5 becomes Friends and 2 becomes RequestReceived.
			int num2 = reader.ReadInt32();
			switch (num2)
			{
			case 0:
				value = global::Dratavo.Friends.Enums.FriendshipStatus.None;
				break;
			case 1:
				value = global::Dratavo.Friends.Enums.FriendshipStatus.FriendRequested;
				break;
			case 2:
				value = global::Dratavo.Friends.Enums.FriendshipStatus.RequestReceived;
				break;
			case 3:
				value = global::Dratavo.Friends.Enums.FriendshipStatus.IgnoreRequested;
				break;
			case 4:
				value = global::Dratavo.Friends.Enums.FriendshipStatus.IgnoreReceived;
				break;
			case 5:
				value = global::Dratavo.Friends.Enums.FriendshipStatus.Friends;
				break;
			default:
				// Any number outside 0 to 5 is passed to the reader's enum error instead of being
				// stored as an undefined member.
				reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.FriendshipStatus), num2);
				break;
			}
			obj.Status = value;
		}
		// An empty message never enters the loop. This creates the instance so that the caller
		// never gets null back.
		if (obj == null)
		{
			global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification obj6 = obj = new global::Dratavo.Friends.NotificationContracts.FriendshipStatusNotification();
			ProtoReader.NoteObject(obj6, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a FriendSuggestionContract as fields 1 to 7. Fields equal to zero or null are left
	/// out, so on read they keep whatever the new object starts with.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj, ProtoWriter writer)
	{
		// Only the exact type can be written. A derived instance raises an error rather than
		// having its extra data lost.
		if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract), obj.GetType());
		}
		int friendID = obj.FriendID;
		// A zero friend ID is not written. Reading it back leaves FriendID at the value the new
		// object starts with.
		if (friendID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(friendID, writer);
		}
		string username = obj.Username;
		// Null strings produce no field at all. An empty string is still written.
		if (username != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(username, writer);
		}
		string avatarUrl = obj.AvatarUrl;
		if (avatarUrl != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(avatarUrl, writer);
		}
		int friendCount = obj.FriendCount;
		if (friendCount != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteInt32(friendCount, writer);
		}
		global::Dratavo.Friends.Enums.FriendSuggestionType type = obj.Type;
		// The test is on the enum's underlying value being zero, not on a particular member. A
		// nonzero value is then translated by the switch, for example Dratavo becomes wire 2.
		if (type != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			switch (type)
			{
			case global::Dratavo.Friends.Enums.FriendSuggestionType.Unknown:
				ProtoWriter.WriteInt32(0, writer);
				break;
			case global::Dratavo.Friends.Enums.FriendSuggestionType.Manual:
				ProtoWriter.WriteInt32(1, writer);
				break;
			case global::Dratavo.Friends.Enums.FriendSuggestionType.Dratavo:
				ProtoWriter.WriteInt32(2, writer);
				break;
			default:
				// An enum value outside the three named members goes to the writer's enum error
				// once the field header has already been written.
				ProtoWriter.ThrowEnumException(writer, type);
				break;
			}
		}
		int gameID = obj.GameID;
		if (gameID != 0)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			ProtoWriter.WriteInt32(gameID, writer);
		}
		global::Dratavo.Friends.Enums.FriendPlatform platform = obj.Platform;
		// Platform is the last field, so returning here when it is zero skips only field 7.
		if (platform == 0)
		{
			return;
		}
		ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
		// The members map to wire numbers 0 to 4 in the order listed here. The matching Read
		// reverses the same table.
		switch (platform)
		{
		case global::Dratavo.Friends.Enums.FriendPlatform.PS3:
			ProtoWriter.WriteInt32(0, writer);
			break;
		case global::Dratavo.Friends.Enums.FriendPlatform.PS4:
			ProtoWriter.WriteInt32(1, writer);
			break;
		case global::Dratavo.Friends.Enums.FriendPlatform.PS5:
			ProtoWriter.WriteInt32(2, writer);
			break;
		case global::Dratavo.Friends.Enums.FriendPlatform.Xbox360:
			ProtoWriter.WriteInt32(3, writer);
			break;
		case global::Dratavo.Friends.Enums.FriendPlatform.XboxOne:
			ProtoWriter.WriteInt32(4, writer);
			break;
		default:
			ProtoWriter.ThrowEnumException(writer, platform);
			break;
		}
	}

	/// <summary>
	/// Reads a FriendSuggestionContract, matching the field numbers that the Write above uses. When
	/// it is called with null, as the notification reader does for each element, it always returns
	/// a fresh instance.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract Read(global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj, ProtoReader reader)
	{
		// Kept across iterations, so a repeated enum field overwrites the earlier one.
		global::Dratavo.Friends.Enums.FriendSuggestionType value = default(global::Dratavo.Friends.Enums.FriendSuggestionType);
		global::Dratavo.Friends.Enums.FriendPlatform value2 = default(global::Dratavo.Friends.Enums.FriendPlatform);
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber != 2)
				{
					if (fieldNumber != 3)
					{
						if (fieldNumber != 4)
						{
							if (fieldNumber != 5)
							{
								if (fieldNumber != 6)
								{
									if (fieldNumber != 7)
									{
										// Unknown field numbers are skipped after the object
										// exists.
										if (obj == null)
										{
											global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj2 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
											ProtoReader.NoteObject(obj2, reader);
										}
										reader.SkipField();
										continue;
									}
									if (obj == null)
									{
										global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj3 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
										ProtoReader.NoteObject(obj3, reader);
									}
									// Wire numbers 0 to 4 give PS3 to XboxOne, so a value of 3
									// becomes Xbox360. Anything else raises an enum error.
									int num2 = reader.ReadInt32();
									switch (num2)
									{
									case 0:
										value2 = global::Dratavo.Friends.Enums.FriendPlatform.PS3;
										break;
									case 1:
										value2 = global::Dratavo.Friends.Enums.FriendPlatform.PS4;
										break;
									case 2:
										value2 = global::Dratavo.Friends.Enums.FriendPlatform.PS5;
										break;
									case 3:
										value2 = global::Dratavo.Friends.Enums.FriendPlatform.Xbox360;
										break;
									case 4:
										value2 = global::Dratavo.Friends.Enums.FriendPlatform.XboxOne;
										break;
									default:
										reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.FriendPlatform), num2);
										break;
									}
									obj.Platform = value2;
								}
								else
								{
									if (obj == null)
									{
										global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj4 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
										ProtoReader.NoteObject(obj4, reader);
									}
									obj.GameID = reader.ReadInt32();
								}
							}
							else
							{
								if (obj == null)
								{
									global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj5 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
									ProtoReader.NoteObject(obj5, reader);
								}
								// Wire 0, 1 and 2 become Unknown, Manual and Dratavo. Other
								// numbers raise an enum error.
								int num3 = reader.ReadInt32();
								switch (num3)
								{
								case 0:
									value = global::Dratavo.Friends.Enums.FriendSuggestionType.Unknown;
									break;
								case 1:
									value = global::Dratavo.Friends.Enums.FriendSuggestionType.Manual;
									break;
								case 2:
									value = global::Dratavo.Friends.Enums.FriendSuggestionType.Dratavo;
									break;
								default:
									reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.FriendSuggestionType), num3);
									break;
								}
								obj.Type = value;
							}
						}
						else
						{
							if (obj == null)
							{
								global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj6 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
								ProtoReader.NoteObject(obj6, reader);
							}
							obj.FriendCount = reader.ReadInt32();
						}
					}
					else
					{
						if (obj == null)
						{
							global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj7 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
							ProtoReader.NoteObject(obj7, reader);
						}
						// A null string is not assigned, so AvatarUrl keeps any value it already
						// holds.
						string text = reader.ReadString();
						if (text != null)
						{
							obj.AvatarUrl = text;
						}
					}
				}
				else
				{
					if (obj == null)
					{
						global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj8 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
						ProtoReader.NoteObject(obj8, reader);
					}
					string text2 = reader.ReadString();
					if (text2 != null)
					{
						obj.Username = text2;
					}
				}
				continue;
			}
			if (obj == null)
			{
				global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj9 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
				ProtoReader.NoteObject(obj9, reader);
			}
			// Field 1 is handled after the nested checks, with its own lazy creation.
			obj.FriendID = reader.ReadInt32();
		}
		// This guarantees a non-null result when no fields were present.
		if (obj == null)
		{
			global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract obj10 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract();
			ProtoReader.NoteObject(obj10, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes each suggestion as a repeated field 1, each one a length-prefixed sub-item encoded by
	/// the contract Write above.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification), obj.GetType());
		}
		global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract[] suggestions = obj.Suggestions;
		// Both a null array and an empty array write nothing, so a reader cannot tell them apart.
		if (suggestions == null)
		{
			return;
		}
		global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract[] array = suggestions;
		foreach (global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract friendSuggestionContract in array)
		{
			// Null elements are dropped. For example, the array [a, null, b] is written as two
			// entries, and reading it back gives a two-element array.
			if (friendSuggestionContract != null)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				// The token from StartSubItem must be passed to the matching EndSubItem, which
				// completes the length prefix for this element.
				SubItemToken token = ProtoWriter.StartSubItem(friendSuggestionContract, writer);
				Write(friendSuggestionContract, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	/// <summary>
	/// Reads a FriendSuggestionNotification. Runs of field 1 are gathered into a list and appended
	/// to any array that is already present.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification Read(global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification obj, ProtoReader reader)
	{
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (obj == null)
				{
					global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification obj2 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification();
					ProtoReader.NoteObject(obj2, reader);
				}
				reader.SkipField();
				continue;
			}
			if (obj == null)
			{
				global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification obj3 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification();
				ProtoReader.NoteObject(obj3, reader);
			}
			// The current array is captured before it is replaced, so its items can be kept at the
			// front of the new array.
			global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract[] suggestions = obj.Suggestions;
			List<global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract> list = new List<global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract>();
			// The field number is saved so that TryReadFieldHeader consumes only headers that
			// continue this same repeated field.
			int fieldNumber2 = reader.FieldNumber;
			do
			{
				List<global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract> obj4 = list;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				// Each element is read into a new contract, because null is passed as the target.
				global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract item = Read((global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract)null, reader);
				ProtoReader.EndSubItem(token, reader);
				obj4.Add(item);
			}
			while (reader.TryReadFieldHeader(fieldNumber2));
			global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract[] array = suggestions;
			// The variable now holds the old array's length. For example, with 2 existing
			// suggestions and 3 read, a 5-slot array gets the old items in slots 0 to 1 and the
			// new items in slots 2 to 4.
			fieldNumber2 = ((array != null) ? array.Length : 0);
			global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract[] array2 = obj.Suggestions = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionContract[fieldNumber2 + list.Count];
			if (fieldNumber2 != 0)
			{
				// This is skipped when there was no earlier array or it was empty.
				suggestions.CopyTo(array2, 0);
			}
			list.CopyTo(array2, fieldNumber2);
		}
		if (obj == null)
		{
			global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification obj5 = obj = new global::Dratavo.Friends.NotificationContracts.FriendSuggestionNotification();
			ProtoReader.NoteObject(obj5, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes a GroupChangeNotification in field order: change type, sender, group, members,
	/// timestamp and child groups. The nested contracts use their own Write methods inside
	/// sub-items.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.GroupChangeNotification))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.GroupChangeNotification), obj.GetType());
		}
		global::Dratavo.Friends.Enums.GroupChangeType changeType = obj.ChangeType;
		// A zero underlying value is omitted. Otherwise the switch maps the 14 named members to
		// wire numbers 0 to 13.
		if (changeType != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			switch (changeType)
			{
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRankPromoted:
				ProtoWriter.WriteInt32(0, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRankDemoted:
				ProtoWriter.WriteInt32(1, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserInvited:
				ProtoWriter.WriteInt32(2, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRemoved:
				ProtoWriter.WriteInt32(3, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserLeft:
				ProtoWriter.WriteInt32(4, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserRequestedToJoin:
				ProtoWriter.WriteInt32(5, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserJoined:
				ProtoWriter.WriteInt32(6, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserBanned:
				ProtoWriter.WriteInt32(7, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupSettingsUpdated:
				ProtoWriter.WriteInt32(8, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.InvitationDismissed:
				ProtoWriter.WriteInt32(9, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.UserCancelledJoinRequest:
				ProtoWriter.WriteInt32(10, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleAdded:
				ProtoWriter.WriteInt32(11, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleRemoved:
				ProtoWriter.WriteInt32(12, writer);
				break;
			case global::Dratavo.Friends.Enums.GroupChangeType.GroupClosed:
				ProtoWriter.WriteInt32(13, writer);
				break;
			default:
				// An unnamed change type goes to the writer's enum error after the header for
				// field 1 has been written.
				ProtoWriter.ThrowEnumException(writer, changeType);
				break;
			}
		}
		int senderID = obj.SenderID;
		if (senderID != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(senderID, writer);
		}
		// A null group writes no field 3.
		global::Dratavo.Friends.NotificationContracts.GroupNotification group = obj.Group;
		if (group != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(group, writer);
			Write(group, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		// Members are a repeated field 4. Null entries are skipped and a null array writes
		// nothing.
		global::Dratavo.Friends.NotificationContracts.GroupMemberNotification[] members = obj.Members;
		if (members != null)
		{
			global::Dratavo.Friends.NotificationContracts.GroupMemberNotification[] array = members;
			foreach (global::Dratavo.Friends.NotificationContracts.GroupMemberNotification groupMemberNotification in array)
			{
				if (groupMemberNotification != null)
				{
					ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
					SubItemToken token2 = ProtoWriter.StartSubItem(groupMemberNotification, writer);
					Write(groupMemberNotification, writer);
					ProtoWriter.EndSubItem(token2, writer);
				}
			}
		}
		// The timestamp has no default check, so field 5 is written in every message, even for a
		// default DateTime.
		DateTime timeStamp = obj.TimeStamp;
		ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
		BclHelpers.WriteDateTime(timeStamp, writer);
		// Child groups are the last field, so a null array simply ends the write.
		global::Dratavo.Friends.NotificationContracts.GroupNotification[] childGroups = obj.ChildGroups;
		if (childGroups == null)
		{
			return;
		}
		global::Dratavo.Friends.NotificationContracts.GroupNotification[] array2 = childGroups;
		foreach (global::Dratavo.Friends.NotificationContracts.GroupNotification groupNotification in array2)
		{
			if (groupNotification != null)
			{
				ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
				SubItemToken token3 = ProtoWriter.StartSubItem(groupNotification, writer);
				Write(groupNotification, writer);
				ProtoWriter.EndSubItem(token3, writer);
			}
		}
	}

	/// <summary>
	/// Reads a GroupChangeNotification. Scalar fields overwrite, the Group sub-item is read with
	/// the current Group passed in, and Members and ChildGroups are appended to existing arrays.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.GroupChangeNotification Read(global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj, ProtoReader reader)
	{
		global::Dratavo.Friends.Enums.GroupChangeType value = default(global::Dratavo.Friends.Enums.GroupChangeType);
		int fieldNumber;
		while ((fieldNumber = reader.ReadFieldHeader()) > 0)
		{
			if (fieldNumber != 1)
			{
				if (fieldNumber != 2)
				{
					// One token variable is shared by every sub-item branch. Each branch pairs its
					// own StartSubItem and EndSubItem call.
					SubItemToken token;
					if (fieldNumber != 3)
					{
						if (fieldNumber != 4)
						{
							if (fieldNumber != 5)
							{
								if (fieldNumber != 6)
								{
									if (obj == null)
									{
										global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj2 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
										ProtoReader.NoteObject(obj2, reader);
									}
									reader.SkipField();
									continue;
								}
								if (obj == null)
								{
									global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj3 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
									ProtoReader.NoteObject(obj3, reader);
								}
								global::Dratavo.Friends.NotificationContracts.GroupNotification[] childGroups = obj.ChildGroups;
								List<global::Dratavo.Friends.NotificationContracts.GroupNotification> list = new List<global::Dratavo.Friends.NotificationContracts.GroupNotification>();
								// fieldNumber is reused, first as the repeated field's number and
								// then as the old array length. The while condition reassigns it
								// before the next header is handled.
								fieldNumber = reader.FieldNumber;
								do
								{
									List<global::Dratavo.Friends.NotificationContracts.GroupNotification> obj4 = list;
									token = ProtoReader.StartSubItem(reader);
									global::Dratavo.Friends.NotificationContracts.GroupNotification item = Read((global::Dratavo.Friends.NotificationContracts.GroupNotification)null, reader);
									ProtoReader.EndSubItem(token, reader);
									obj4.Add(item);
								}
								while (reader.TryReadFieldHeader(fieldNumber));
								global::Dratavo.Friends.NotificationContracts.GroupNotification[] array = childGroups;
								// The new array holds the old child groups first and then the
								// newly read ones. For example, 1 existing and 2 read give 3
								// entries.
								fieldNumber = ((array != null) ? array.Length : 0);
								array = (obj.ChildGroups = new global::Dratavo.Friends.NotificationContracts.GroupNotification[fieldNumber + list.Count]);
								if (fieldNumber != 0)
								{
									childGroups.CopyTo(array, 0);
								}
								list.CopyTo(array, fieldNumber);
							}
							else
							{
								if (obj == null)
								{
									global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj5 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
									ProtoReader.NoteObject(obj5, reader);
								}
								// The DateTime is read with the helper that matches
								// BclHelpers.WriteDateTime on the write side.
								obj.TimeStamp = BclHelpers.ReadDateTime(reader);
							}
						}
						else
						{
							if (obj == null)
							{
								global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj6 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
								ProtoReader.NoteObject(obj6, reader);
							}
							// The existing members are captured before the array is replaced, so
							// the items read are added after them.
							global::Dratavo.Friends.NotificationContracts.GroupMemberNotification[] members = obj.Members;
							List<global::Dratavo.Friends.NotificationContracts.GroupMemberNotification> list = new List<global::Dratavo.Friends.NotificationContracts.GroupMemberNotification>();
							fieldNumber = reader.FieldNumber;
							do
							{
								List<global::Dratavo.Friends.NotificationContracts.GroupMemberNotification> obj7 = list;
								token = ProtoReader.StartSubItem(reader);
								global::Dratavo.Friends.NotificationContracts.GroupMemberNotification item2 = Read((global::Dratavo.Friends.NotificationContracts.GroupMemberNotification)null, reader);
								ProtoReader.EndSubItem(token, reader);
								obj7.Add(item2);
							}
							while (reader.TryReadFieldHeader(fieldNumber));
							global::Dratavo.Friends.NotificationContracts.GroupMemberNotification[] array2 = members;
							fieldNumber = ((array2 != null) ? array2.Length : 0);
							array2 = (obj.Members = new global::Dratavo.Friends.NotificationContracts.GroupMemberNotification[fieldNumber + list.Count]);
							if (fieldNumber != 0)
							{
								members.CopyTo(array2, 0);
							}
							list.CopyTo(array2, fieldNumber);
						}
					}
					else
					{
						if (obj == null)
						{
							global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj8 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
							ProtoReader.NoteObject(obj8, reader);
						}
						// The current Group, possibly null, is handed to the nested Read, and only
						// a non-null result replaces it.
						global::Dratavo.Friends.NotificationContracts.GroupNotification group = obj.Group;
						token = ProtoReader.StartSubItem(reader);
						global::Dratavo.Friends.NotificationContracts.GroupNotification group2 = Read(group, reader);
						ProtoReader.EndSubItem(token, reader);
						global::Dratavo.Friends.NotificationContracts.GroupNotification group3 = group2;
						if (group3 != null)
						{
							obj.Group = group3;
						}
					}
				}
				else
				{
					if (obj == null)
					{
						global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj9 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
						ProtoReader.NoteObject(obj9, reader);
					}
					// A missing field 2 leaves SenderID unchanged. The writer omits it when it is
					// zero.
					obj.SenderID = reader.ReadInt32();
				}
				continue;
			}
			if (obj == null)
			{
				global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj10 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
				ProtoReader.NoteObject(obj10, reader);
			}
			// Wire numbers 0 to 13 map to the change types listed below, so 7 becomes UserBanned
			// and 13 becomes GroupClosed. Any other number raises an enum error.
			int num2 = reader.ReadInt32();
			switch (num2)
			{
			case 0:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserRankPromoted;
				break;
			case 1:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserRankDemoted;
				break;
			case 2:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserInvited;
				break;
			case 3:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserRemoved;
				break;
			case 4:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserLeft;
				break;
			case 5:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserRequestedToJoin;
				break;
			case 6:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserJoined;
				break;
			case 7:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserBanned;
				break;
			case 8:
				value = global::Dratavo.Friends.Enums.GroupChangeType.GroupSettingsUpdated;
				break;
			case 9:
				value = global::Dratavo.Friends.Enums.GroupChangeType.InvitationDismissed;
				break;
			case 10:
				value = global::Dratavo.Friends.Enums.GroupChangeType.UserCancelledJoinRequest;
				break;
			case 11:
				value = global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleAdded;
				break;
			case 12:
				value = global::Dratavo.Friends.Enums.GroupChangeType.GroupRuleRemoved;
				break;
			case 13:
				value = global::Dratavo.Friends.Enums.GroupChangeType.GroupClosed;
				break;
			default:
				reader.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupChangeType), num2);
				break;
			}
			obj.ChangeType = value;
		}
		// An empty sub-item still returns an instance rather than null.
		if (obj == null)
		{
			global::Dratavo.Friends.NotificationContracts.GroupChangeNotification obj11 = obj = new global::Dratavo.Friends.NotificationContracts.GroupChangeNotification();
			ProtoReader.NoteObject(obj11, reader);
		}
		return obj;
	}
}
