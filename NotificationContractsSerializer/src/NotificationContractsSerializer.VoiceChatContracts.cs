/*
 * Converts a set of voice chat contract types to and from the protobuf wire format, with one Write
 * method and one Read method per type, all built on the protobuf-net ProtoWriter and ProtoReader.
 * Each Write method rejects subclasses. It then writes each set field after a numbered header and
 * leaves out null, zero and false values. Nested objects and array elements are wrapped in
 * StartSubItem/EndSubItem and written by the matching Write overload. Each Read method loops over
 * field headers and creates its instance only when the first field arrives, registering it with
 * NoteObject. It picks a property by field number, skips unknown fields and never returns null.
 * Enum fields go through explicit member-to-number tables that throw on anything outside them.
 */
using Dratavo.Friends.Enums;
using Dratavo.Friends.NotificationContracts;
using Dratavo.SocketMessages;
using Dratavo.Voice.Contracts;
using Dratavo.Voice.Enums;
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;

#pragma warning disable 618, 612, 414
public sealed partial class NotificationContractsSerializer : TypeModel {
	/// <summary>
	/// Rebuilds a ChatMessageNotification from SenderID (field 1), Body (field 2) and Timestamp
	/// (field 3). A passed-in instance is updated in place. Any field missing from the stream
	/// leaves that property with whatever value the instance already had.
	/// </summary>
	private static Dratavo.Voice.Contracts.ChatMessageNotification Read(Dratavo.Voice.Contracts.ChatMessageNotification instance, global::ProtoBuf.ProtoReader source)
	{
		int num;
		// ReadFieldHeader yields 0 at the end of the current message or sub-item, which ends the
		// loop; any positive value is the number of the next field.
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
				// The instance is created and registered through NoteObject before any property is
				// set. The same guard is repeated in every case because any field, known or
				// unknown, may be the first one on the wire.
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageNotification(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageNotification)obj;
				}
				int num2 = source.ReadInt32();
				instance.SenderID = num2;
				break;
			case 2:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageNotification(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageNotification)obj;
				}
				string text = source.ReadString();
				// A null string leaves Body as it was instead of overwriting it.
				if (text != null)
				{
					instance.Body = text;
				}
				break;
			case 3:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageNotification(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageNotification)obj;
				}
				// The DateTime arrives as a nested message decoded by BclHelpers, matching
				// BclHelpers.WriteDateTime on the writing side.
				global::System.DateTime dateTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				instance.Timestamp = dateTime;
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageNotification(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageNotification)obj;
				}
				// Unknown field numbers are skipped whole, so a message carrying extra fields
				// still decodes; the skipped data is not kept.
				source.SkipField();
				break;
			}
			}
		}
		// An empty message, or an empty sub-item, still yields a fresh object, so callers never
		// receive null from this method.
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageNotification(), source);
			instance = (Dratavo.Voice.Contracts.ChatMessageNotification)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes ChatMessageRequest's only field, Body, as field 1. A null Body produces an empty
	/// message, which Read turns back into an instance whose Body was never assigned.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.ChatMessageRequest instance, global::ProtoBuf.ProtoWriter dest)
	{
		// Only the exact type is accepted; an instance of a subclass makes ThrowUnexpectedSubtype
		// throw rather than being written with only the base fields.
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.ChatMessageRequest))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.ChatMessageRequest), instance.GetType());
		}
		string body = instance.Body;
		if (body != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(body, dest);
		}
	}
	/// <summary>
	/// Decodes a ChatMessageRequest written by the Write method above. Only field 1 is recognised;
	/// anything else is skipped, and a message with no fields still produces an instance.
	/// </summary>
	private static Dratavo.Voice.Contracts.ChatMessageRequest Read(Dratavo.Voice.Contracts.ChatMessageRequest instance, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageRequest(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageRequest)obj;
				}
				string text = source.ReadString();
				if (text != null)
				{
					instance.Body = text;
				}
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageRequest(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageRequest)obj;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageRequest(), source);
			instance = (Dratavo.Voice.Contracts.ChatMessageRequest)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes Status as field 1, a varint taken from an explicit table, and Timestamp as field 2.
	/// The Read method that follows restores both.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.ChatMessageResponse instance, global::ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.ChatMessageResponse))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.ChatMessageResponse), instance.GetType());
		}
		Dratavo.Voice.Contracts.ChatMessageStatus status = instance.Status;
		// A Status whose underlying value is zero is not written at all, so a reader leaves the
		// property as it was. Any other value must be one of the four listed members.
		if (status != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			Dratavo.Voice.Contracts.ChatMessageStatus chatMessageStatus = status;
			// The wire numbers are fixed per member: Successful is 1, FloodControl 2,
			// MessageTooLarge 3 and Error 4. Because members are compared by name, changing the
			// enum's own numeric values does not change the wire form. A new member needs a branch
			// here and a case in Read.
			if (chatMessageStatus != Dratavo.Voice.Contracts.ChatMessageStatus.Successful)
			{
				if (chatMessageStatus != Dratavo.Voice.Contracts.ChatMessageStatus.FloodControl)
				{
					if (chatMessageStatus != Dratavo.Voice.Contracts.ChatMessageStatus.MessageTooLarge)
					{
						if (chatMessageStatus != Dratavo.Voice.Contracts.ChatMessageStatus.Error)
						{
							// Any other value, such as an integer cast to the enum that matches
							// none of the four members, throws here after the field header has
							// already been written to dest.
							global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, chatMessageStatus);
						}
						else
						{
							global::ProtoBuf.ProtoWriter.WriteInt32(4, dest);
						}
					}
					else
					{
						global::ProtoBuf.ProtoWriter.WriteInt32(3, dest);
					}
				}
				else
				{
					global::ProtoBuf.ProtoWriter.WriteInt32(2, dest);
				}
			}
			else
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(1, dest);
			}
		}
		// Timestamp has no default check, so it is written on every call, even when it is
		// DateTime.MinValue.
		global::System.DateTime timestamp = instance.Timestamp;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(timestamp, dest);
	}
	/// <summary>
	/// Decodes a ChatMessageResponse. Status is mapped back from its wire number, and Timestamp is
	/// read as a nested DateTime.
	/// </summary>
	private static Dratavo.Voice.Contracts.ChatMessageResponse Read(Dratavo.Voice.Contracts.ChatMessageResponse instance, global::ProtoBuf.ProtoReader source)
	{
		// status is a local that is only copied to the instance inside case 1. When field 1 never
		// appears, the instance's Status is not touched.
		Dratavo.Voice.Contracts.ChatMessageStatus status = default(Dratavo.Voice.Contracts.ChatMessageStatus);
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageResponse(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageResponse)obj;
				}
				int num2 = source.ReadInt32();
				// This is the reverse of the table in Write. For example, wire value 3 becomes
				// MessageTooLarge, while 0 or 5 matches no case and ThrowEnumException throws.
				switch (num2)
				{
				case 1:
					status = Dratavo.Voice.Contracts.ChatMessageStatus.Successful;
					break;
				case 2:
					status = Dratavo.Voice.Contracts.ChatMessageStatus.FloodControl;
					break;
				case 3:
					status = Dratavo.Voice.Contracts.ChatMessageStatus.MessageTooLarge;
					break;
				case 4:
					status = Dratavo.Voice.Contracts.ChatMessageStatus.Error;
					break;
				default:
					source.ThrowEnumException(typeof(Dratavo.Voice.Contracts.ChatMessageStatus), num2);
					break;
				}
				instance.Status = status;
				break;
			case 2:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageResponse(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageResponse)obj;
				}
				global::System.DateTime dateTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				instance.Timestamp = dateTime;
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageResponse(), source);
					instance = (Dratavo.Voice.Contracts.ChatMessageResponse)obj;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.ChatMessageResponse(), source);
			instance = (Dratavo.Voice.Contracts.ChatMessageResponse)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes CodecInfo's Name as field 1 and PacketMilliseconds as field 2, an unsigned varint.
	/// For example, a null Name with PacketMilliseconds 20 produces only field 2.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.CodecInfo instance, global::ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.CodecInfo))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.CodecInfo), instance.GetType());
		}
		string name = instance.Name;
		if (name != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(name, dest);
		}
		uint packetMilliseconds = instance.PacketMilliseconds;
		// A PacketMilliseconds of 0 is treated as absent and leaves no bytes on the wire.
		if (packetMilliseconds != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteUInt32(packetMilliseconds, dest);
		}
	}
	/// <summary>
	/// Decodes a CodecInfo, either on its own or as the nested field 11 of a JoinSessionRequest. In
	/// the nested case the reader stops at the sub-item boundary.
	/// </summary>
	private static Dratavo.Voice.Contracts.CodecInfo Read(Dratavo.Voice.Contracts.CodecInfo instance, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.CodecInfo(), source);
					instance = (Dratavo.Voice.Contracts.CodecInfo)obj;
				}
				string text = source.ReadString();
				if (text != null)
				{
					instance.Name = text;
				}
				break;
			case 2:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.CodecInfo(), source);
					instance = (Dratavo.Voice.Contracts.CodecInfo)obj;
				}
				uint num2 = source.ReadUInt32();
				instance.PacketMilliseconds = num2;
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.CodecInfo(), source);
					instance = (Dratavo.Voice.Contracts.CodecInfo)obj;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.CodecInfo(), source);
			instance = (Dratavo.Voice.Contracts.CodecInfo)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes FailoverNotification's HostName (1), IPAddress (2), Port (3) and AccessToken (4).
	/// Each one is left out when it is null or zero.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.FailoverNotification instance, global::ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.FailoverNotification))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.FailoverNotification), instance.GetType());
		}
		string hostName = instance.HostName;
		if (hostName != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(hostName, dest);
		}
		string iPAddress = instance.IPAddress;
		if (iPAddress != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(iPAddress, dest);
		}
		int port = instance.Port;
		// A Port of 0 is not written, so it cannot be told apart from a Port that was never set.
		if (port != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(port, dest);
		}
		long? accessToken = instance.AccessToken;
		// Because AccessToken is nullable, presence is carried by the field itself: a value of 0
		// is still written, and only null is left out.
		if (accessToken.HasValue)
		{
			long value = accessToken.GetValueOrDefault();
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt64(value, dest);
		}
	}
	/// <summary>
	/// Decodes a FailoverNotification. The two string fields share the local text, and each is
	/// assigned only when the read string is not null.
	/// </summary>
	private static Dratavo.Voice.Contracts.FailoverNotification Read(Dratavo.Voice.Contracts.FailoverNotification instance, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.FailoverNotification(), source);
					instance = (Dratavo.Voice.Contracts.FailoverNotification)obj;
				}
				string text = source.ReadString();
				if (text != null)
				{
					instance.HostName = text;
				}
				break;
			case 2:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.FailoverNotification(), source);
					instance = (Dratavo.Voice.Contracts.FailoverNotification)obj;
				}
				text = source.ReadString();
				if (text != null)
				{
					instance.IPAddress = text;
				}
				break;
			case 3:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.FailoverNotification(), source);
					instance = (Dratavo.Voice.Contracts.FailoverNotification)obj;
				}
				int port = source.ReadInt32();
				instance.Port = port;
				break;
			case 4:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.FailoverNotification(), source);
					instance = (Dratavo.Voice.Contracts.FailoverNotification)obj;
				}
				// Any occurrence of field 4 gives AccessToken a value, including 0. Without the
				// field, the property keeps its prior value.
				long? accessToken = new long?(source.ReadInt64());
				instance.AccessToken = accessToken;
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.FailoverNotification(), source);
					instance = (Dratavo.Voice.Contracts.FailoverNotification)obj;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.FailoverNotification(), source);
			instance = (Dratavo.Voice.Contracts.FailoverNotification)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes GetUsersRequest's Signal flag as field 1, and only when it is true. A false flag
	/// produces an empty message.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.GetUsersRequest instance, global::ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.GetUsersRequest))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.GetUsersRequest), instance.GetType());
		}
		bool signal = instance.Signal;
		if (signal)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(signal, dest);
		}
	}
	/// <summary>
	/// Decodes a GetUsersRequest. A message without field 1 yields an instance whose Signal was
	/// never assigned.
	/// </summary>
	private static Dratavo.Voice.Contracts.GetUsersRequest Read(Dratavo.Voice.Contracts.GetUsersRequest instance, global::ProtoBuf.ProtoReader source)
	{
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersRequest(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersRequest)obj;
				}
				bool signal = source.ReadBoolean();
				instance.Signal = signal;
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersRequest(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersRequest)obj;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersRequest(), source);
			instance = (Dratavo.Voice.Contracts.GetUsersRequest)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes Users as repeated field 1, SessionType as field 2, PendingUsers as repeated field 3
	/// and Timestamp as field 4.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.GetUsersResponse instance, global::ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.GetUsersResponse))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.GetUsersResponse), instance.GetType());
		}
		Dratavo.Voice.Contracts.VoiceSessionMember[] users = instance.Users;
		// One token local serves every nested element. Each StartSubItem/EndSubItem pair must wrap
		// exactly one nested Write so that the length prefix covers that element alone.
		SubItemToken token;
		if (users != null)
		{
			Dratavo.Voice.Contracts.VoiceSessionMember[] array = users;
			foreach (Dratavo.Voice.Contracts.VoiceSessionMember voiceSessionMember in array)
			{
				// Null elements are dropped. An array [a, null, b] is written as two entries and
				// reads back with length 2, so indices after the null shift down by one.
				if (voiceSessionMember == null)
				{
					continue;
				}
				// Each element repeats its own field-1 header rather than being packed into one
				// block. Read collects runs of these headers.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
				token = ProtoWriter.StartSubItem(voiceSessionMember, dest);
				Write(voiceSessionMember, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		Dratavo.Voice.Enums.VoiceInstanceType sessionType = instance.SessionType;
		// A SessionType with underlying value zero is not written. Read then leaves the property
		// as it was.
		if (sessionType != 0)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			Dratavo.Voice.Enums.VoiceInstanceType voiceInstanceType = sessionType;
			// The wire numbers are fixed per member: AdHoc is 1, AutoMatch 2, Friend 3, Group 4
			// and MultiFriend 5. Any other value throws after the field header has been written.
			if (voiceInstanceType != Dratavo.Voice.Enums.VoiceInstanceType.AdHoc)
			{
				if (voiceInstanceType != Dratavo.Voice.Enums.VoiceInstanceType.AutoMatch)
				{
					if (voiceInstanceType != Dratavo.Voice.Enums.VoiceInstanceType.Friend)
					{
						if (voiceInstanceType != Dratavo.Voice.Enums.VoiceInstanceType.Group)
						{
							if (voiceInstanceType != Dratavo.Voice.Enums.VoiceInstanceType.MultiFriend)
							{
								global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, voiceInstanceType);
							}
							else
							{
								global::ProtoBuf.ProtoWriter.WriteInt32(5, dest);
							}
						}
						else
						{
							global::ProtoBuf.ProtoWriter.WriteInt32(4, dest);
						}
					}
					else
					{
						global::ProtoBuf.ProtoWriter.WriteInt32(3, dest);
					}
				}
				else
				{
					global::ProtoBuf.ProtoWriter.WriteInt32(2, dest);
				}
			}
			else
			{
				global::ProtoBuf.ProtoWriter.WriteInt32(1, dest);
			}
		}
		Dratavo.Voice.Contracts.PendingUser[] pendingUsers = instance.PendingUsers;
		if (pendingUsers != null)
		{
			Dratavo.Voice.Contracts.PendingUser[] array2 = pendingUsers;
			foreach (Dratavo.Voice.Contracts.PendingUser pendingUser in array2)
			{
				if (pendingUser == null)
				{
					continue;
				}
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
				token = ProtoWriter.StartSubItem(pendingUser, dest);
				Write(pendingUser, dest);
				ProtoWriter.EndSubItem(token, dest);
			}
		}
		// Timestamp is written on every call, with no check for a default value.
		global::System.DateTime timestamp = instance.Timestamp;
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(timestamp, dest);
	}
	/// <summary>
	/// Decodes a GetUsersResponse. Repeated entries are gathered into lists, which are then
	/// appended to whatever arrays the instance already holds.
	/// </summary>
	private static Dratavo.Voice.Contracts.GetUsersResponse Read(Dratavo.Voice.Contracts.GetUsersResponse instance, global::ProtoBuf.ProtoReader source)
	{
		Dratavo.Voice.Enums.VoiceInstanceType sessionType = default(Dratavo.Voice.Enums.VoiceInstanceType);
		int num;
		while ((num = source.ReadFieldHeader()) > 0)
		{
			switch(num)
			{
			case 1:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersResponse(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersResponse)obj;
				}
				// The current Users array is captured so that the new entries are appended to it
				// rather than replacing it.
				Dratavo.Voice.Contracts.VoiceSessionMember[] users = instance.Users;
				// The field number is remembered so that TryReadFieldHeader only continues while
				// the next header repeats that same field. A different field ends the run and goes
				// back to the outer loop.
				int num3 = source.FieldNumber;
				List<Dratavo.Voice.Contracts.VoiceSessionMember> list = new List<Dratavo.Voice.Contracts.VoiceSessionMember>();
				do
				{
					List<Dratavo.Voice.Contracts.VoiceSessionMember> obj2 = list;
					SubItemToken token = ProtoReader.StartSubItem(source);
					// Each element is read into a new object by the matching Read overload and
					// bounded by its own sub-item token.
					Dratavo.Voice.Contracts.VoiceSessionMember item = Read((Dratavo.Voice.Contracts.VoiceSessionMember)null, source);
					ProtoReader.EndSubItem(token, source);
					obj2.Add(item);
				}
				while (source.TryReadFieldHeader(num3));
				Dratavo.Voice.Contracts.VoiceSessionMember[] sourceArray = users;
				int num4;
				if (users == null)
				{
					num4 = 0;
				}
				else
				{
					Dratavo.Voice.Contracts.VoiceSessionMember[] array = sourceArray;
					num4 = array.Length;
				}
				num3 = num4;
				// For example, if the instance already has 2 users and 3 consecutive field-1
				// entries arrive, the new array has length 5: the old users sit at 0–1 and the new
				// ones at 2–4. A later run of field 1 is appended the same way, so wire order is
				// kept.
				Dratavo.Voice.Contracts.VoiceSessionMember[] array2 = new Dratavo.Voice.Contracts.VoiceSessionMember[num3 + list.Count];
				if (num3 != 0)
				{
					users.CopyTo(array2, 0);
				}
				// The list is copied in after the old elements, starting at the offset num3, which
				// now holds the old array's length.
				list.CopyTo(array2, num3);
				Dratavo.Voice.Contracts.VoiceSessionMember[] array3 = array2;
				if (array3 != null)
				{
					instance.Users = array3;
				}
				break;
			}
			case 2:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersResponse(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersResponse)obj;
				}
				// The same number-to-member table as in Write is applied in reverse. A value
				// outside 1 to 5 throws, and sessionType is only stored on the instance once a
				// known value is read.
				int num2 = source.ReadInt32();
				switch (num2)
				{
				case 1:
					sessionType = Dratavo.Voice.Enums.VoiceInstanceType.AdHoc;
					break;
				case 2:
					sessionType = Dratavo.Voice.Enums.VoiceInstanceType.AutoMatch;
					break;
				case 3:
					sessionType = Dratavo.Voice.Enums.VoiceInstanceType.Friend;
					break;
				case 4:
					sessionType = Dratavo.Voice.Enums.VoiceInstanceType.Group;
					break;
				case 5:
					sessionType = Dratavo.Voice.Enums.VoiceInstanceType.MultiFriend;
					break;
				default:
					source.ThrowEnumException(typeof(Dratavo.Voice.Enums.VoiceInstanceType), num2);
					break;
				}
				instance.SessionType = sessionType;
				break;
			}
			case 3:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersResponse(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersResponse)obj;
				}
				// PendingUsers follows the same append scheme as Users. Each run of field-3
				// entries grows the array by the run's length, after the elements already present.
				Dratavo.Voice.Contracts.PendingUser[] pendingUsers = instance.PendingUsers;
				int num5 = source.FieldNumber;
				List<Dratavo.Voice.Contracts.PendingUser> list2 = new List<Dratavo.Voice.Contracts.PendingUser>();
				do
				{
					List<Dratavo.Voice.Contracts.PendingUser> obj3 = list2;
					SubItemToken token = ProtoReader.StartSubItem(source);
					Dratavo.Voice.Contracts.PendingUser item2 = Read((Dratavo.Voice.Contracts.PendingUser)null, source);
					ProtoReader.EndSubItem(token, source);
					obj3.Add(item2);
				}
				while (source.TryReadFieldHeader(num5));
				Dratavo.Voice.Contracts.PendingUser[] sourceArray2 = pendingUsers;
				int num6;
				if (pendingUsers == null)
				{
					num6 = 0;
				}
				else
				{
					Dratavo.Voice.Contracts.PendingUser[] array4 = sourceArray2;
					num6 = array4.Length;
				}
				num5 = num6;
				Dratavo.Voice.Contracts.PendingUser[] array5 = new Dratavo.Voice.Contracts.PendingUser[num5 + list2.Count];
				if (num5 != 0)
				{
					pendingUsers.CopyTo(array5, 0);
				}
				list2.CopyTo(array5, num5);
				Dratavo.Voice.Contracts.PendingUser[] array6 = array5;
				if (array6 != null)
				{
					instance.PendingUsers = array6;
				}
				break;
			}
			case 4:
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersResponse(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersResponse)obj;
				}
				// Timestamp is field 4 here, decoded as a nested DateTime, unlike field 3 in
				// ChatMessageNotification.
				global::System.DateTime dateTime = global::ProtoBuf.BclHelpers.ReadDateTime(source);
				instance.Timestamp = dateTime;
				break;
			default:
			{
				if (instance == null)
				{
					object obj;
					ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersResponse(), source);
					instance = (Dratavo.Voice.Contracts.GetUsersResponse)obj;
				}
				source.SkipField();
				break;
			}
			}
		}
		if (instance == null)
		{
			object obj;
			ProtoReader.NoteObject(obj = new Dratavo.Voice.Contracts.GetUsersResponse(), source);
			instance = (Dratavo.Voice.Contracts.GetUsersResponse)obj;
		}
		return instance;
	}
	/// <summary>
	/// Writes JoinSessionRequest's eleven fields in number order. Each string is skipped when null,
	/// and each nullable is skipped when it has no value.
	/// </summary>
	private static void Write(Dratavo.Voice.Contracts.JoinSessionRequest instance, global::ProtoBuf.ProtoWriter dest)
	{
		if (instance.GetType() != typeof(Dratavo.Voice.Contracts.JoinSessionRequest))
		{
			global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Voice.Contracts.JoinSessionRequest), instance.GetType());
		}
		string sessionID = instance.SessionID;
		if (sessionID != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(sessionID, dest);
		}
		string avatarUrl = instance.AvatarUrl;
		if (avatarUrl != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(avatarUrl, dest);
		}
		// UserID is nullable, so a value of 0 is still written; only a missing value is left out.
		int? userID = instance.UserID;
		if (userID.HasValue)
		{
			int value = userID.GetValueOrDefault();
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(value, dest);
		}
		string displayName = instance.DisplayName;
		if (displayName != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(displayName, dest);
		}
		string smallAvatarUrl = instance.SmallAvatarUrl;
		if (smallAvatarUrl != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(smallAvatarUrl, dest);
		}
		string inGameName = instance.InGameName;
		if (inGameName != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(inGameName, dest);
		}
		string inGameRegion = instance.InGameRegion;
		if (inGameRegion != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(inGameRegion, dest);
		}
		string clientVersion = instance.ClientVersion;
		if (clientVersion != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(clientVersion, dest);
		}
		string authToken = instance.AuthToken;
		if (authToken != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(authToken, dest);
		}
		// AccessToken is field 10 here and field 4 in FailoverNotification. It follows the same
		// rule: written whenever it has a value, including 0.
		long? accessToken = instance.AccessToken;
		if (accessToken.HasValue)
		{
			long value2 = accessToken.GetValueOrDefault();
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt64(value2, dest);
		}
		// CodecInfo is written as a length-prefixed nested message, and its content comes from the
		// CodecInfo Write overload. A null CodecInfo leaves field 11 out entirely.
		Dratavo.Voice.Contracts.CodecInfo codecInfo = instance.CodecInfo;
		if (codecInfo != null)
		{
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(codecInfo, dest);
			Write(codecInfo, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
	}
}
#pragma warning restore 618, 612, 414
