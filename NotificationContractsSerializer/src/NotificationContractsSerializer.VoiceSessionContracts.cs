/*
 * Converts voice-session contract objects to and from the protobuf wire format by hand, inside a
 * TypeModel subclass. Each Write overload first checks the object's exact runtime type, then emits
 * its fields in ascending field-number order, leaving out zero, null, false and default values.
 * The one exception is the response timestamp, which is always written. Each Read overload loops
 * over field headers until the reader returns 0, creating the target instance on first need and
 * registering it through NoteObject. Nested and repeated messages go through the matching Read or
 * Write overload, bracketed by StartSubItem and EndSubItem. Passing an existing instance to Read
 * merges into it: scalars are overwritten and arrays are appended to.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class NotificationContractsSerializer : global::ProtoBuf.Meta.TypeModel
{
        /// <summary>
        /// Builds a JoinSessionRequest from the current message or sub-message, or merges into obj
        /// when the caller passes one. Eleven field numbers are recognized, and any other number is
        /// skipped, so extra fields from a sender do not stop decoding.
        /// </summary>
        private static global::Dratavo.Voice.Contracts.JoinSessionRequest Read(global::Dratavo.Voice.Contracts.JoinSessionRequest obj, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			// Inside the switch, both continue and break return here for the next header; break
			// leaves only the switch, not the loop. The loop ends when ReadFieldHeader returns 0,
			// at the end of the enclosing sub-item or stream.
			while((fieldNumber = reader.ReadFieldHeader()) > 0)
				switch(fieldNumber)
				{
					case 1:
                        // The instance is created lazily on the first field seen and registered
                        // with the reader at once. Every case repeats this, so the order in which
                        // fields arrive does not matter.
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val0 = reader.ReadString();
						// A null string keeps the SessionID already on obj, which matters when
						// merging into a populated instance; an empty string is not null and does
						// overwrite it.
						if (val0 != null) obj.SessionID = val0;
						continue;
					case 2:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val1 = reader.ReadString();
						if (val1 != null) obj.AvatarUrl = val1;
						continue;
					case 3:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						// An int32 field overwrites UserID directly, including with 0 or a
						// negative number.
						int val2 = reader.ReadInt32();
						obj.UserID = val2;
						continue;
					case 4:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val3 = reader.ReadString();
						if (val3 != null) obj.DisplayName = val3;
						continue;
					case 5:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val4 = reader.ReadString();
						if (val4 != null) obj.SmallAvatarUrl = val4;
						continue;
					case 6:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val5 = reader.ReadString();
						if (val5 != null) obj.InGameName = val5;
						continue;
					case 7:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val6 = reader.ReadString();
						if (val6 != null) obj.InGameRegion = val6;
						continue;
					case 8:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val7 = reader.ReadString();
						if (val7 != null) obj.ClientVersion = val7;
						continue;
					case 9:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						var val8 = reader.ReadString();
						if (val8 != null) obj.AuthToken = val8;
						continue;
					case 10:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						// AccessToken is nullable, but whenever field 10 is present it receives a
						// concrete value; it stays as it was only when the field is absent.
						long? val9 = reader.ReadInt64();
						obj.AccessToken = val9;
						continue;
					case 11:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
						// The current CodecInfo, possibly null, is handed to the nested reader, so
						// an existing codec object is filled in rather than replaced.
						var val10 = obj.CodecInfo;
						var token0 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
						// The overload is chosen by val10's static type. The token from
						// StartSubItem goes to EndSubItem so the reader closes exactly this
						// length-delimited sub-message before reading the next header.
						var newVal10 = global::NotificationContractsSerializer.Read(val10, reader);
						global::ProtoBuf.ProtoReader.EndSubItem(token0, reader);
						// A null result keeps the previous CodecInfo.
						if (newVal10 != null) obj.CodecInfo = newVal10;
						continue;
					// Unknown field numbers still create the instance before SkipField discards
					// their payload. A message made only of unknown fields therefore yields an
					// empty object, not null.
					default:
                        if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
                        reader.SkipField();
						break;
				}
            // For an empty message the loop body never runs, so this ensures a fresh, registered
            // instance is returned instead of null.
            if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionRequest(), reader); }
            return obj;
		}

            /// <summary>
            /// Serializes a JoinSessionResponse as fields 1 to 7. Zero ints, null arrays, null
            /// array elements and default enum values are left out. obj must not be null, because
            /// GetType is called on it first.
            /// </summary>
            private static void Write(global::Dratavo.Voice.Contracts.JoinSessionResponse obj, global::ProtoBuf.ProtoWriter writer)
            {
                // Only the exact type is accepted. A derived instance makes ThrowUnexpectedSubtype
                // throw instead of being written as the base type.
                if (obj.GetType() != typeof(global::Dratavo.Voice.Contracts.JoinSessionResponse))
                {
                    global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.JoinSessionResponse), obj.GetType());
                }
                // A ClientID of 0 is not written, so a reader leaves ClientID as its new or merged
                // object already holds it.
                int num = obj.ClientID;
                if (num != 0)
                {
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                    global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
                }

            // Users is repeated field 2, and each member gets its own header and length-delimited
            // sub-message. Three members produce three field-2 entries in a row, which Read
            // gathers with TryReadFieldHeader.
            global::Dratavo.Voice.Contracts.VoiceSessionMember[] arr0 = obj.Users;
            if (arr0 != null)
            {
                foreach (global::Dratavo.Voice.Contracts.VoiceSessionMember var0 in arr0)
                {
                    // Null entries are dropped, so an array [a, null, b] comes back from Read as a
                    // two-element array.
                    if (var0 == null) continue;
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
                    var token0 = global::ProtoBuf.ProtoWriter.StartSubItem(var0, writer);
                    global::NotificationContractsSerializer.Write(var0, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token0, writer);
                }
            }
            global::Dratavo.Voice.Contracts.JoinSessionStatus var1 = obj.Status;
            // The enum's default value is not sent. Each case below maps a named member to an
            // explicit wire number from 1 to 9, so the wire values are fixed by this switch and
            // not by the enum's underlying numbers.
            if (var1 != default(global::Dratavo.Voice.Contracts.JoinSessionStatus))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, writer);
                switch (var1)
                {
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.Successful:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.FailedNameAlreadyTaken:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.FailedUnhandledException:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)3, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.InvalidClientVersion:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)4, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.SessionNotFound:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)5, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.FailedSessionFull:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)6, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.Timeout:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)7, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.Throttled:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)8, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.JoinSessionStatus.Forbidden:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)9, writer);
                        break;
                    // A value that matches no listed member, such as an integer cast to the enum,
                    // makes ThrowEnumException fail the write.
                    default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, var1);
                        break;
                }
            }
            int num0 = obj.CurrentUserID;
            if (num0 != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(num0, writer);
            }
            // Type follows the same pattern as Status: the default is omitted, AdHoc through
            // MultiFriend are sent as 1 to 5, and anything else throws.
            global::Dratavo.Voice.Enums.VoiceInstanceType var2 = obj.Type;
            if (var2 != default(global::Dratavo.Voice.Enums.VoiceInstanceType))
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, writer);
                switch (var2)
                {
                    case global::Dratavo.Voice.Enums.VoiceInstanceType.AdHoc:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
                        break;
                    case global::Dratavo.Voice.Enums.VoiceInstanceType.AutoMatch:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
                        break;
                    case global::Dratavo.Voice.Enums.VoiceInstanceType.Friend:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)3, writer);
                        break;
                    case global::Dratavo.Voice.Enums.VoiceInstanceType.Group:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)4, writer);
                        break;
                    case global::Dratavo.Voice.Enums.VoiceInstanceType.MultiFriend:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)5, writer);
                        break;
                    default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, var2);
                        break;
                }
            }
            // PendingUsers is repeated field 6, written the same way as Users, with null entries
            // skipped.
            global::Dratavo.Voice.Contracts.PendingUser[] arr1 = obj.PendingUsers;
            if (arr1 != null)
            {
                foreach (global::Dratavo.Voice.Contracts.PendingUser var3 in arr1)
                {
                    if (var3 == null) continue;
                    global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, writer);
                    var token1 = global::ProtoBuf.ProtoWriter.StartSubItem(var3, writer);
                    global::NotificationContractsSerializer.Write(var3, writer);
                    global::ProtoBuf.ProtoWriter.EndSubItem(token1, writer);
                }
            }
            // Timestamp has no default check, so field 7 is present in every serialized response.
            // The header uses WireType.String because BclHelpers writes the DateTime as a
            // length-delimited item.
            global::System.DateTime val0 = obj.Timestamp;
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, writer);
            global::ProtoBuf.BclHelpers.WriteDateTime(val0, writer);
        }

        /// <summary>
        /// Decodes fields 1 to 7 into a new or passed-in JoinSessionResponse. Scalars and enums
        /// overwrite existing values, repeated fields append to existing arrays, and unknown fields
        /// are skipped.
        /// </summary>
        private static global::Dratavo.Voice.Contracts.JoinSessionResponse Read(global::Dratavo.Voice.Contracts.JoinSessionResponse obj, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while((fieldNumber = reader.ReadFieldHeader()) > 0)
				switch(fieldNumber)
				{
					case 1:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						int val0 = reader.ReadInt32();
						obj.ClientID = val0;
						continue;
					case 2:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						// The array held before this field is kept, so the new members are
						// appended to it instead of replacing it.
						var oldVal1 = obj.Users;
						var list0 = new global::System.Collections.Generic.List<global::Dratavo.Voice.Contracts.VoiceSessionMember>();
						// The field number is saved so the do-while keeps consuming entries only
						// while the next header is also field 2. The outer loop has already read
						// the first entry's header, which is why this is a do-while and not a
						// while.
						int num0 = reader.FieldNumber;
						do
						{
							var token0 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
							// Each element starts from null, so every member is a fresh
							// VoiceSessionMember built from its own sub-message.
							var newVal0 = global::NotificationContractsSerializer.Read((global::Dratavo.Voice.Contracts.VoiceSessionMember)null, reader);
							global::ProtoBuf.ProtoReader.EndSubItem(token0, reader);
							list0.Add(newVal0);
						} while(reader.TryReadFieldHeader(num0));
						var arr0 = oldVal1;
						int len0 = arr0 == null ? 0 : arr0.Length;
						num0 = len0;
						// The result is sized as old length plus new count. Example: obj holds 2
						// members and 3 arrive, so arr1 has 5 slots; Array.Copy fills 0 to 1 and
						// CopyTo fills 2 to 4. If field 2 appears again later, after other fields,
						// this case runs again and appends again.
						var arr1 = new global::Dratavo.Voice.Contracts.VoiceSessionMember[(len0) + list0.Count];
						// Copying is skipped when len0 is 0, which covers both a null and an empty
						// old array.
						if (num0 != 0) {global::System.Array.Copy(oldVal1, 0, arr1, 0, num0);}
						list0.CopyTo(arr1, num0);
						var val1 = arr1;
						// arr1 is never null here, so Users is always replaced by the combined
						// array.
						if (val1 != null) obj.Users = val1;
						continue;
					case 3:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						int val5 = reader.ReadInt32();
						// Wire numbers 1 to 9 map back to the Status members that Write emits. A
						// value of 0, or any unlisted number, reaches the default and throws, so a
						// message that explicitly carries 0 in field 3 fails to decode.
						switch(val5)
						{
							case 1:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.Successful;
								break;
							case 2:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.FailedNameAlreadyTaken;
								break;
							case 3:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.FailedUnhandledException;
								break;
							case 4:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.InvalidClientVersion;
								break;
							case 5:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.SessionNotFound;
								break;
							case 6:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.FailedSessionFull;
								break;
							case 7:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.Timeout;
								break;
							case 8:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.Throttled;
								break;
							case 9:
								obj.Status = global::Dratavo.Voice.Contracts.JoinSessionStatus.Forbidden;
								break;
							default:
								reader.ThrowEnumException(typeof(global::Dratavo.Voice.Contracts.JoinSessionStatus), val5);
								break;
						}
						continue;
					case 4:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						int val2 = reader.ReadInt32();
						obj.CurrentUserID = val2;
						continue;
					case 5:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						int val6 = reader.ReadInt32();
						// Field 5 decodes Type the same way, accepting only 1 to 5 and throwing on
						// anything else.
						switch(val6)
						{
							case 1:
								obj.Type = global::Dratavo.Voice.Enums.VoiceInstanceType.AdHoc;
								break;
							case 2:
								obj.Type = global::Dratavo.Voice.Enums.VoiceInstanceType.AutoMatch;
								break;
							case 3:
								obj.Type = global::Dratavo.Voice.Enums.VoiceInstanceType.Friend;
								break;
							case 4:
								obj.Type = global::Dratavo.Voice.Enums.VoiceInstanceType.Group;
								break;
							case 5:
								obj.Type = global::Dratavo.Voice.Enums.VoiceInstanceType.MultiFriend;
								break;
							default:
								reader.ThrowEnumException(typeof(global::Dratavo.Voice.Enums.VoiceInstanceType), val6);
								break;
						}
						continue;
					case 6:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						// PendingUsers is gathered exactly like Users: consecutive field-6 entries
						// go into list1, which is then appended after any existing array.
						var oldVal6 = obj.PendingUsers;
						var list1 = new global::System.Collections.Generic.List<global::Dratavo.Voice.Contracts.PendingUser>();
						int num1 = reader.FieldNumber;
						do
						{
							var token1 = global::ProtoBuf.ProtoReader.StartSubItem(reader);
							var newVal1 = global::NotificationContractsSerializer.Read((global::Dratavo.Voice.Contracts.PendingUser)null, reader);
							global::ProtoBuf.ProtoReader.EndSubItem(token1, reader);
							list1.Add(newVal1);
						} while(reader.TryReadFieldHeader(num1));
						var arr3 = oldVal6;
						int len1 = arr3 == null ? 0 : arr3.Length;
						num1 = len1;
						var arr2 = new global::Dratavo.Voice.Contracts.PendingUser[(len1) + list1.Count];
						if (num1 != 0) {global::System.Array.Copy(oldVal6, 0, arr2, 0, num1);}
						list1.CopyTo(arr2, num1);
						var val3 = arr2;
						if (val3 != null) obj.PendingUsers = val3;
						continue;
					case 7:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
						// ReadDateTime consumes the nested date encoding that WriteDateTime
						// produces on the Write side.
						global::System.DateTime val4 = global::ProtoBuf.BclHelpers.ReadDateTime(reader);
						obj.Timestamp = val4;
						continue;
					default:
                        if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
                        reader.SkipField();
						break;
				}
            if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.JoinSessionResponse(), reader); }
            return obj;
		}

        /// <summary>
        /// LeaveSessionRequest carries a single boolean. Only true is written, so a false Signal
        /// produces an empty message body.
        /// </summary>
        private static void Write(global::Dratavo.Voice.Contracts.LeaveSessionRequest obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Dratavo.Voice.Contracts.LeaveSessionRequest))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.LeaveSessionRequest), obj.GetType());
            }
            bool val0 = obj.Signal;
            if (val0 == true)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteBoolean(val0, writer);
            }
        }

		/// <summary>
		/// Reads field 1 into Signal. A missing field, which is what Write produces for false,
		/// leaves Signal as the instance already holds it.
		/// </summary>
		private static global::Dratavo.Voice.Contracts.LeaveSessionRequest Read(global::Dratavo.Voice.Contracts.LeaveSessionRequest obj, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while((fieldNumber = reader.ReadFieldHeader()) > 0)
				switch(fieldNumber)
				{
					case 1:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.LeaveSessionRequest(), reader); }
						bool val0 = reader.ReadBoolean();
						obj.Signal = val0;
						continue;
					default:
                        if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.LeaveSessionRequest(), reader); }
                        reader.SkipField();
						break;
				}
            if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.LeaveSessionRequest(), reader); }
            return obj;
		}

		/// <summary>
		/// Writes PendingUser's UserID, DisplayName and AvatarUrl as fields 1 to 3. A UserID of 0
		/// and null strings are omitted, but an empty string is still written.
		/// </summary>
		private static void Write(global::Dratavo.Voice.Contracts.PendingUser obj, global::ProtoBuf.ProtoWriter writer)
		{
			if(obj.GetType() != typeof(global::Dratavo.Voice.Contracts.PendingUser))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.PendingUser), obj.GetType());
			}
			int num = obj.UserID;
			if(num != 0)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
			}
			string val0 = obj.DisplayName;
			if (val0 != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(val0, writer);
			}
			string val1 = obj.AvatarUrl;
			if (val1 != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, writer);
				global::ProtoBuf.ProtoWriter.WriteString(val1, writer);
			}
		}

		/// <summary>
		/// Mirrors the Write above: a null string from the reader keeps the existing value, and
		/// unknown fields are skipped.
		/// </summary>
		private static global::Dratavo.Voice.Contracts.PendingUser Read(global::Dratavo.Voice.Contracts.PendingUser obj, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while((fieldNumber = reader.ReadFieldHeader()) > 0)
				switch(fieldNumber)
				{
					case 1:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.PendingUser(), reader); }
						int val0 = reader.ReadInt32();
						obj.UserID = val0;
						continue;
					case 2:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.PendingUser(), reader); }
						var val1 = reader.ReadString();
						if (val1 != null) obj.DisplayName = val1;
						continue;
					case 3:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.PendingUser(), reader); }
						var val2 = reader.ReadString();
						if (val2 != null) obj.AvatarUrl = val2;
						continue;
					default:
                        if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.PendingUser(), reader); }
                        reader.SkipField();
						break;
				}
            if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.PendingUser(), reader); }
            return obj;
		}

        /// <summary>
        /// Writes UserID and Reason for a RemovePendingUserNotification.
        /// </summary>
        private static void Write(global::Dratavo.Voice.Contracts.RemovePendingUserNotification obj, global::ProtoBuf.ProtoWriter writer)
        {
            if (obj.GetType() != typeof(global::Dratavo.Voice.Contracts.RemovePendingUserNotification))
            {
                global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.RemovePendingUserNotification), obj.GetType());
            }
            int num = obj.UserID;
            if (num != 0)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
                global::ProtoBuf.ProtoWriter.WriteInt32(num, writer);
            }
            global::Dratavo.Voice.Contracts.RemovePendingUserReason val0 = obj.Reason;
            // Reason's default check compares against Declined, so Declined is never put on the
            // wire. NoAnswer, Kicked and LeftGroup go out as 1, 2 and 3.
            if (val0 != global::Dratavo.Voice.Contracts.RemovePendingUserReason.Declined)
            {
                global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, writer);
                switch (val0)
                {
                    case global::Dratavo.Voice.Contracts.RemovePendingUserReason.Declined:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)0, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.RemovePendingUserReason.NoAnswer:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)1, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.RemovePendingUserReason.Kicked:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)2, writer);
                        break;
                    case global::Dratavo.Voice.Contracts.RemovePendingUserReason.LeftGroup:
                        global::ProtoBuf.ProtoWriter.WriteInt32((int)3, writer);
                        break;
                    default:
                        global::ProtoBuf.ProtoWriter.ThrowEnumException(writer, val0);
                        break;
                }
            }
        }

		/// <summary>
		/// Decodes UserID and Reason. If field 2 is absent, which is how Write leaves Declined,
		/// Reason stays as the instance holds it.
		/// </summary>
		private static global::Dratavo.Voice.Contracts.RemovePendingUserNotification Read(global::Dratavo.Voice.Contracts.RemovePendingUserNotification obj, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while((fieldNumber = reader.ReadFieldHeader()) > 0)
				switch(fieldNumber)
				{
					case 1:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.RemovePendingUserNotification(), reader); }
						int val0 = reader.ReadInt32();
						obj.UserID = val0;
						continue;
					case 2:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.RemovePendingUserNotification(), reader); }
						int val1 = reader.ReadInt32();
						// Reason accepts wire values 0 to 3, including 0 for Declined.
						switch(val1)
						{
							case 0:
								obj.Reason = global::Dratavo.Voice.Contracts.RemovePendingUserReason.Declined;
								break;
							case 1:
								obj.Reason = global::Dratavo.Voice.Contracts.RemovePendingUserReason.NoAnswer;
								break;
							case 2:
								obj.Reason = global::Dratavo.Voice.Contracts.RemovePendingUserReason.Kicked;
								break;
							case 3:
								obj.Reason = global::Dratavo.Voice.Contracts.RemovePendingUserReason.LeftGroup;
								break;
							// Any other number throws through ThrowEnumException.
							default:
								reader.ThrowEnumException(typeof(global::Dratavo.Voice.Contracts.RemovePendingUserReason), val1);
								break;
						}
						continue;
					default:
                        if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.RemovePendingUserNotification(), reader); }
                        reader.SkipField();
						break;
				}
            if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.RemovePendingUserNotification(), reader); }
            return obj;
		}

		/// <summary>
		/// TransmitEndNotification has only ClientID, which is omitted when 0, so a ClientID of 0
		/// yields an empty body.
		/// </summary>
		private static void Write(global::Dratavo.Voice.Contracts.TransmitEndNotification obj, global::ProtoBuf.ProtoWriter writer)
		{
			if(obj.GetType() != typeof(global::Dratavo.Voice.Contracts.TransmitEndNotification))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.TransmitEndNotification), obj.GetType());
			}
			int val0 = obj.ClientID;
			if (val0 != 0)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteInt32(val0, writer);
			}
		}

		/// <summary>
		/// Reads ClientID from field 1 and skips other fields. An empty body still returns a new,
		/// registered instance.
		/// </summary>
		private static global::Dratavo.Voice.Contracts.TransmitEndNotification Read(global::Dratavo.Voice.Contracts.TransmitEndNotification obj, global::ProtoBuf.ProtoReader reader)
		{
			int fieldNumber;
			while((fieldNumber = reader.ReadFieldHeader()) > 0)
				switch(fieldNumber)
				{
					case 1:
                        if (obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.TransmitEndNotification(), reader); }
						int val0 = reader.ReadInt32();
						obj.ClientID = val0;
						continue;
					default:
                        if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.TransmitEndNotification(), reader); }
                        reader.SkipField();
						break;
				}
            if(obj == null) { global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Dratavo.Voice.Contracts.TransmitEndNotification(), reader); }
            return obj;
		}

		/// <summary>
		/// TransmitEndRequest, like LeaveSessionRequest, is a single boolean that is written only
		/// when Signal is true.
		/// </summary>
		private static void Write(global::Dratavo.Voice.Contracts.TransmitEndRequest obj, global::ProtoBuf.ProtoWriter writer)
		{
			if(obj.GetType() != typeof(global::Dratavo.Voice.Contracts.TransmitEndRequest))
			{
				global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Voice.Contracts.TransmitEndRequest), obj.GetType());
			}
			bool val0 = obj.Signal;
			if(val0 == true)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, writer);
				global::ProtoBuf.ProtoWriter.WriteBoolean(val0, writer);
			}
		}
}
