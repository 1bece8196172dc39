/*
 * Converts notification, request, response and socket message contracts to and from the protobuf
 * wire format using protobuf-net's ProtoWriter and ProtoReader. Each Write method first rejects
 * any runtime subtype, then emits the type's fields in tag order, mostly leaving out default
 * values. Each Read method loops over field headers until the reader reports the end of the
 * message. It creates the instance on the first field and registers it with NoteObject, skips tags
 * it does not know, and still returns a new empty instance when no field arrives. DeliveryStatus
 * values are mapped through explicit switches in both directions, and nested PendingUser items go
 * through that type's own Write and Read overloads as length-prefixed sub-items.
 */
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class NotificationContractsSerializer : TypeModel {
	/// <summary>
	/// Rebuilds a VoiceDeclineNotification from the reader, filling the passed-in instance when one
	/// is given and creating one otherwise. It reads SenderID from tag 1, InviteUrl from tag 2 and
	/// Timestamp from tag 3.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification Read(global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification instance, global::ProtoBuf.ProtoReader source) {
		int num;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop. Fields can arrive in any order, and a repeated tag simply overwrites the value
		// read before it.
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					// The instance is created only when a field is actually read, and NoteObject
					// registers it with the reader before any property is set. The same guard is
					// repeated in every case, so whichever field comes first creates the object.
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification(), source);
					int val = source.ReadInt32();
					instance.SenderID = val;
					break;
				}
				case 2: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification(), source);
					string val = source.ReadString();
					// InviteUrl is only assigned a non-null string, so a null result leaves
					// whatever value the instance already held.
					if(val != null) instance.InviteUrl = val;
					break;
				}
				case 3: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification(), source);
					// BclHelpers.ReadDateTime decodes the encoding that BclHelpers.WriteDateTime
					// produces in the Write methods, so the two must stay paired for tag 3.
					global::System.DateTime val = global::ProtoBuf.BclHelpers.ReadDateTime((global::ProtoBuf.ProtoReader)source);
					instance.Timestamp = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification(), source);
					// Tags this type does not define are skipped, so a message carrying extra
					// fields still parses, but the data in those fields is dropped and is not kept
					// for re-serialization.
					source.SkipField();
					break;
				}
			}
		}
		// An empty payload never enters the loop, so this step makes sure a noted, non-null
		// default instance is still returned instead of null.
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification(), source);
		return instance;
	}
	/// <summary>
	/// Writes a VoiceDeclineRequest with FriendID as tag 1 and InviteUrl as tag 2. The exact-type
	/// check throws for a subclass instance because only this type's declared fields would be
	/// written. Read for this type uses the same tags, so any change to a number here must be made
	/// in both methods.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest), instance.GetType());
		int val2 = instance.FriendID;
		// A zero FriendID is omitted entirely. For example, FriendID 5 is written as header byte
		// 0x08 (field 1, varint) followed by 0x05, while FriendID 0 writes nothing and the reader
		// leaves the property at its constructed value.
		if(val2 != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteInt32(val2, dest);}
		string val3 = instance.InviteUrl;
		// Only null is skipped, so an empty InviteUrl is still written as a zero-length string
		// under tag 2.
		if(val3 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(val3, dest);}
	}
	/// <summary>
	/// Mirrors the VoiceDeclineRequest Write: tag 1 sets FriendID and tag 2 sets InviteUrl. Any
	/// other tag is skipped, and a missing tag leaves that property at its constructed value.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest Read(global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest(), source);
					int val = source.ReadInt32();
					instance.FriendID = val;
					break;
				}
				case 2: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest(), source);
					string val = source.ReadString();
					if(val != null) instance.InviteUrl = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineRequest(), source);
		return instance;
	}
	/// <summary>
	/// Writes a VoiceDeclineResponse with Status as tag 1, FriendID as tag 2, InviteUrl as tag 3
	/// and Timestamp as tag 4. The Read overload for this type decodes the same four tags.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse), instance.GetType());
		global::Dratavo.Friends.NotificationContracts.DeliveryStatus val = instance.Status;
		// Status is written only when it differs from the enum's default value, so a response with
		// the default status carries no tag 1. The inner switch accepts only the six listed
		// members. An integer cast to DeliveryStatus that matches none of them reaches
		// ThrowEnumException and fails the whole write.
		if(val != default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);switch(val) {
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled, dest); break;
			default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, val); break;
		}
		}
		int val2 = instance.FriendID;
		if(val2 != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteInt32(val2, dest);}
		string val3 = instance.InviteUrl;
		if(val3 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(val3, dest);}
		global::System.DateTime val4 = instance.Timestamp;
		// Timestamp has no default check, so tag 4 is written every time, even for
		// default(DateTime). WireType.String marks it as length-delimited, and
		// BclHelpers.WriteDateTime writes the content that fills it.
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(val4, dest);
	}
	/// <summary>
	/// Decodes a VoiceDeclineResponse, turning the wire integer for tag 1 back into a
	/// DeliveryStatus and reading the remaining three fields directly.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse Read(global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse instance, global::ProtoBuf.ProtoReader source) {
		// Holds the decoded status until it is assigned to the instance. It starts at the enum's
		// default and is overwritten on every tag 1 that is read.
		global::Dratavo.Friends.NotificationContracts.DeliveryStatus val2 = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse(), source);
					// The integer from the wire is matched against the six listed members, and
					// anything else throws instead of being cast into the enum. For example, a
					// value equal to (int)DeliveryStatus.Throttled becomes Throttled, while an
					// integer matching no member raises ThrowEnumException.
					int index=source.ReadInt32(); switch(index) {
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled; break;
						default: source.ThrowEnumException(typeof(global::Dratavo.Friends.NotificationContracts.DeliveryStatus), index); break;
					}
 // Status is assigned only after the switch has succeeded, so a rejected integer never reaches the
 // property.
 instance.Status = val2;
					break;
				}
				case 2: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse(), source);
					int val = source.ReadInt32();
					instance.FriendID = val;
					break;
				}
				case 3: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse(), source);
					string val = source.ReadString();
					if(val != null) instance.InviteUrl = val;
					break;
				}
				case 4: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse(), source);
					// This tag 4 decoding must stay paired with the BclHelpers.WriteDateTime call
					// in the matching Write.
					global::System.DateTime val = global::ProtoBuf.BclHelpers.ReadDateTime((global::ProtoBuf.ProtoReader)source);
					instance.Timestamp = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceDeclineResponse(), source);
		return instance;
	}
	/// <summary>
	/// Writes a VoiceInvitationNotification with SenderID as tag 1, InviteUrl as tag 2, AccessToken
	/// as tag 3 and Timestamp as tag 4. Only Timestamp is written without a default check.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification), instance.GetType());
		int val2 = instance.SenderID;
		if(val2 != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteInt32(val2, dest);}
		string val3 = instance.InviteUrl;
		if(val3 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(val3, dest);}
		// AccessToken is written as an Int64 varint and only when it is non-zero. Under standard
		// protobuf varint encoding a negative value takes ten bytes, and a zero token is absent on
		// the wire.
		long val4 = instance.AccessToken;
		if(val4 != default(long)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteInt64(val4, dest);}
		global::System.DateTime val5 = instance.Timestamp;
		// As in the other Write methods, Timestamp is always written, so every encoded
		// VoiceInvitationNotification contains tag 4.
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(val5, dest);
	}
	/// <summary>
	/// Decodes a VoiceInvitationNotification using tags 1 to 4, in the same layout the matching
	/// Write emits.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification Read(global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification(), source);
					int val = source.ReadInt32();
					instance.SenderID = val;
					break;
				}
				case 2: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification(), source);
					string val = source.ReadString();
					if(val != null) instance.InviteUrl = val;
					break;
				}
				case 3: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification(), source);
					// ReadInt64 pairs with the WriteInt64 in Write. Reading this tag as a 32-bit
					// value would misread a token whose value does not fit in 32 bits.
					long val = source.ReadInt64();
					instance.AccessToken = val;
					break;
				}
				case 4: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification(), source);
					global::System.DateTime val = global::ProtoBuf.BclHelpers.ReadDateTime((global::ProtoBuf.ProtoReader)source);
					instance.Timestamp = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationNotification(), source);
		return instance;
	}
	/// <summary>
	/// Writes a VoiceInvitationRequest with FriendID as tag 1 and InviteUrl as tag 2, skipping a
	/// zero FriendID and a null InviteUrl.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest), instance.GetType());
		int val2 = instance.FriendID;
		if(val2 != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteInt32(val2, dest);}
		string val3 = instance.InviteUrl;
		if(val3 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(val3, dest);}
	}
	/// <summary>
	/// Decodes a VoiceInvitationRequest. Tag 1 sets FriendID, tag 2 sets InviteUrl, and every other
	/// tag is skipped.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest Read(global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest(), source);
					int val = source.ReadInt32();
					instance.FriendID = val;
					break;
				}
				case 2: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest(), source);
					string val = source.ReadString();
					if(val != null) instance.InviteUrl = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationRequest(), source);
		return instance;
	}
	/// <summary>
	/// Writes a VoiceInvitationResponse, which carries only Status as tag 1. When Status is the
	/// enum's default, nothing is written and the message body is empty.
	/// </summary>
	private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse), instance.GetType());
		global::Dratavo.Friends.NotificationContracts.DeliveryStatus val = instance.Status;
		// As in the decline response, only the six listed members are accepted, and any other
		// value throws through ThrowEnumException.
		if(val != default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);switch(val) {
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden, dest); break;
			case global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled:  global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled, dest); break;
			default: global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, val); break;
		}
		}
	}
	/// <summary>
	/// Decodes a VoiceInvitationResponse in which tag 1 is the only known field. If the bytes of a
	/// VoiceDeclineResponse were read with this method, its tags 2 to 4 would be skipped and only
	/// Status would be kept.
	/// </summary>
	private static global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse Read(global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse instance, global::ProtoBuf.ProtoReader source) {
		global::Dratavo.Friends.NotificationContracts.DeliveryStatus val2 = default(global::Dratavo.Friends.NotificationContracts.DeliveryStatus);
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse(), source);
					// The same member-by-member mapping as the decline response: an integer
					// matching none of the six members throws rather than producing an undefined
					// enum value.
					int index=source.ReadInt32(); switch(index) {
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Error; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden; break;
						case (int)global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled: val2 = global::Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled; break;
						default: source.ThrowEnumException(typeof(global::Dratavo.Friends.NotificationContracts.DeliveryStatus), index); break;
					}
 // The assignment happens only after a successful mapping, so a rejected integer leaves Status
 // untouched before the exception propagates.
 instance.Status = val2;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Friends.NotificationContracts.VoiceInvitationResponse(), source);
		return instance;
	}
	/// <summary>
	/// Writes a ConnectContract, whose only field is SessionID as tag 1. A null SessionID produces
	/// an empty message.
	/// </summary>
	private static void Write(global::Dratavo.SocketMessages.ConnectContract instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.SocketMessages.ConnectContract)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.SocketMessages.ConnectContract), instance.GetType());
		string val2 = instance.SessionID;
		if(val2 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(val2, dest);}
	}
	/// <summary>
	/// Decodes a ConnectContract. Tag 1 sets SessionID only when the string read is non-null, and
	/// all other tags are skipped.
	/// </summary>
	private static global::Dratavo.SocketMessages.ConnectContract Read(global::Dratavo.SocketMessages.ConnectContract instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.ConnectContract(), source);
					string val = source.ReadString();
					if(val != null) instance.SessionID = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.ConnectContract(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.ConnectContract(), source);
		return instance;
	}
	/// <summary>
	/// Writes a Handshake, whose only field is Signal as tag 1. Because false is the default,
	/// Signal is written only when it is true, encoded as a one-byte varint.
	/// </summary>
	private static void Write(global::Dratavo.SocketMessages.Handshake instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.SocketMessages.Handshake)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.SocketMessages.Handshake), instance.GetType());
		bool val2 = instance.Signal;
		if(val2 != default(bool)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteBoolean(val2, dest);}
	}
	/// <summary>
	/// Decodes a Handshake. An empty payload yields an instance whose Signal is left at its
	/// constructed value rather than being set explicitly to false.
	/// </summary>
	private static global::Dratavo.SocketMessages.Handshake Read(global::Dratavo.SocketMessages.Handshake instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.Handshake(), source);
					bool val = source.ReadBoolean();
					instance.Signal = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.Handshake(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.Handshake(), source);
		return instance;
	}
	/// <summary>
	/// Writes a TestContract, whose only field is the Message byte array as tag 1 with a length
	/// prefix. A null array is omitted, while an empty array is still written with length zero.
	/// </summary>
	private static void Write(global::Dratavo.SocketMessages.TestContract instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.SocketMessages.TestContract)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.SocketMessages.TestContract), instance.GetType());
		byte[] val2 = instance.Message;
		if(val2 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteBytes(val2, dest);}
	}
	/// <summary>
	/// Decodes a TestContract, where tag 1 carries the raw bytes of Message.
	/// </summary>
	private static global::Dratavo.SocketMessages.TestContract Read(global::Dratavo.SocketMessages.TestContract instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.TestContract(), source);
					// AppendBytes appends the new bytes to the current Message instead of
					// replacing it. If tag 1 appears twice, for example once with [1, 2] and then
					// with [3], Message ends up as [1, 2, 3]. A pre-filled instance passed in also
					// has its bytes extended.
					byte[] val = ProtoReader.AppendBytes(instance.Message, source);
					if(val != null) instance.Message = val;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.TestContract(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.SocketMessages.TestContract(), source);
		return instance;
	}
	/// <summary>
	/// Writes an AddPendingUsersNotification by emitting each PendingUser in Users as its own tag 1
	/// entry, so the array is encoded as a repeated, unpacked field.
	/// </summary>
	private static void Write(global::Dratavo.Voice.Contracts.AddPendingUsersNotification instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Voice.Contracts.AddPendingUsersNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.AddPendingUsersNotification), instance.GetType());
		global::Dratavo.Voice.Contracts.PendingUser[] val2 = instance.Users;
		// Null elements are skipped without any marker. An array such as [a, null, b] therefore
		// reads back as [a, b], and element positions after a null shift down.
		if(val2 != null) { foreach(global::Dratavo.Voice.Contracts.PendingUser val in val2) { if(val != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			// StartSubItem and EndSubItem bracket the nested write so the writer can fill in the
			// item's length prefix. Each token must be passed to its own EndSubItem, in order,
			// before the next item starts.
			global::ProtoBuf.SubItemToken	st = global::ProtoBuf.ProtoWriter.StartSubItem(val, dest);
			// Overload resolution picks the PendingUser Write, so a PendingUser's fields are
			// written inside this sub-item and not at the outer level.
			Write(val, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(st, dest);
		}}}
	}
	/// <summary>
	/// Decodes an AddPendingUsersNotification, gathering every tag 1 sub-item into the Users array.
	/// </summary>
	private static global::Dratavo.Voice.Contracts.AddPendingUsersNotification Read(global::Dratavo.Voice.Contracts.AddPendingUsersNotification instance, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			switch(num) {
				case 1: {
					if (instance == null) global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Voice.Contracts.AddPendingUsersNotification(), source);
					global::Dratavo.Voice.Contracts.PendingUser[] oldVal = instance.Users;
					global::Dratavo.Voice.Contracts.PendingUser[] newVal;
					global::System.Collections.Generic.List<global::Dratavo.Voice.Contracts.PendingUser> list = new global::System.Collections.Generic.List<global::Dratavo.Voice.Contracts.PendingUser>();
					// Remembers the current tag so the do-while can keep reading items only while
					// the following headers carry that same tag.
					int field = source.FieldNumber;
					do {
						// Each PendingUser is length-prefixed. StartSubItem limits the reader to
						// that item, so the nested Read stops at the item's end, and EndSubItem
						// then resumes the outer message.
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						// Passing null makes the nested Read create a fresh PendingUser for each
						// entry instead of reusing an earlier one.
						global::Dratavo.Voice.Contracts.PendingUser item = Read((global::Dratavo.Voice.Contracts.PendingUser)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						list.Add(item);
					} while (source.TryReadFieldHeader(field));
					// New items are appended after any existing Users rather than replacing them.
					// For example, with 2 users already present and 3 read now, a 5-element array
					// is built, the old items go to indexes 0 and 1 and the new ones to 2 through
					// 4. The field variable is reused here to hold the old length.
					int oldLen = oldVal == null ? 0 : oldVal.Length;
					field = oldLen;
					newVal = new global::Dratavo.Voice.Contracts.PendingUser[oldLen + list.Count];
					if (field != 0) oldVal.CopyTo(newVal, 0);
					list.CopyTo(newVal, field);
					if(newVal != null) instance.Users = newVal;
					break;
				}
				default: {
					if (instance == null) 
						global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Voice.Contracts.AddPendingUsersNotification(), source);
					source.SkipField();
					break;
				}
			}
		}
		if(instance == null)
			global::ProtoBuf.ProtoReader.NoteObject(instance = new global::Dratavo.Voice.Contracts.AddPendingUsersNotification(), source);
		return instance;
	}
	/// <summary>
	/// Writes a ChatMessageNotification with SenderID as tag 1 and Body as tag 2, where a zero
	/// SenderID and a null Body are omitted, followed by Timestamp as tag 3.
	/// </summary>
	private static void Write(global::Dratavo.Voice.Contracts.ChatMessageNotification instance, global::ProtoBuf.ProtoWriter dest) {
		if(instance.GetType() != typeof(global::Dratavo.Voice.Contracts.ChatMessageNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.ChatMessageNotification), instance.GetType());
		int val2 = instance.SenderID;
		if(val2 != default(int)) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);global::ProtoBuf.ProtoWriter.WriteInt32(val2, dest);}
		string val3 = instance.Body;
		if(val3 != null) { global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest); global::ProtoBuf.ProtoWriter.WriteString(val3, dest);}
		global::System.DateTime val4 = instance.Timestamp;
		// Timestamp is written without any default check, so tag 3 appears in every encoded
		// ChatMessageNotification, encoded by BclHelpers.WriteDateTime as a length-delimited
		// value.
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
		global::ProtoBuf.BclHelpers.WriteDateTime(val4, dest);
	}
}
