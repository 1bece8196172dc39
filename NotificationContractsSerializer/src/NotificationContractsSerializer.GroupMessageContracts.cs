/*
 * Converts four group message contracts to protobuf wire format and back, and writes a fifth, the
 * group notification, using protobuf-net's ProtoWriter and ProtoReader. Each Write first rejects
 * any runtime type other than the exact contract type. It then emits fields in ascending number
 * order and leaves out any field that holds its default: zero, null, Guid.Empty, false or the enum
 * member mapped to the lowest number. Each Read loops over field headers until the message ends,
 * creates and registers the object when the first field arrives, skips unknown fields, and returns
 * an empty object rather than null when nothing arrives. Enum fields use the same wire numbers as
 * the GroupRole and GroupStatus overloads of this class, written out inline as if/else chains.
 */
#pragma warning disable 1591
#pragma warning disable 0169
#pragma warning disable 219
#pragma warning disable 8981

    using System;
    using System.Collections.Generic;
    using Dratavo.Friends.NotificationContracts;
    using Dratavo.Friends.Enums;
    
    
    public sealed partial class NotificationContractsSerializer : ProtoBuf.Meta.TypeModel {
        
        /// <summary>
        /// Writes UserID, Username, RegionID, Role and CurrentGroupID as fields 1 to 5, the layout
        /// the matching Read parses. A member whose values are all defaults, for example UserID 0,
        /// a null Username, RegionID 0, role None and an empty group ID, produces an empty message.
        /// </summary>
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMemberNotification obj, ProtoBuf.ProtoWriter writer) {
            // The runtime type is compared exactly, so an instance of any derived class throws
            // through ThrowUnexpectedSubtype before a single field is written. obj must not be
            // null, because GetType is called on it first.
            if (obj.GetType() != typeof(Dratavo.Friends.NotificationContracts.GroupMemberNotification)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMemberNotification), obj.GetType());
            }
            int num = obj.UserID;
            // Zero is left out. When reading, the missing field leaves UserID at whatever the
            // target object already holds. Negative IDs are still written, because only zero is
            // skipped.
            if ((num != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(num, writer);
            }
            string str = obj.Username;
            // A null Username is not sent. An empty string is not null, so it is still written as
            // field 2 with no characters.
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(str, writer);
            }
            int regionID = obj.RegionID;
            if ((regionID != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(regionID, writer);
            }
            Dratavo.Friends.Enums.GroupRole role = obj.Role;
            // Role None is left out entirely, unlike the standalone GroupRole pair writer, which
            // always emits its role. Mod, for example, goes out as field 4 with the value 300.
            if ((role != Dratavo.Friends.Enums.GroupRole.None)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, writer);
                Dratavo.Friends.Enums.GroupRole local = role;
                if ((local == Dratavo.Friends.Enums.GroupRole.None)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Associate)) {
                    ProtoBuf.ProtoWriter.WriteInt32(100, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Member)) {
                    ProtoBuf.ProtoWriter.WriteInt32(200, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Mod)) {
                    ProtoBuf.ProtoWriter.WriteInt32(300, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Leader)) {
                    ProtoBuf.ProtoWriter.WriteInt32(400, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Banned)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1000, writer);
                }
                else {
                    // An unmapped role throws after the field 4 header is already in the writer,
                    // so the field is left incomplete.
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, local);
                }
            }
            System.Guid currentGroupID = obj.CurrentGroupID;
            // An empty group ID is not written. Any other Guid goes through BclHelpers as a
            // length-delimited value, which is why the header uses WireType.String rather than
            // Variant.
            if ((currentGroupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(currentGroupID, writer);
            }
        }
        
        /// <summary>
        /// Fills obj in place when the caller passes one, or builds a new one when needed. Fields
        /// are applied in stream order, so a field number that appears twice keeps its last value.
        /// A field missing from the stream leaves that property as the object already had it.
        /// </summary>
        private static Dratavo.Friends.NotificationContracts.GroupMemberNotification Read(Dratavo.Friends.NotificationContracts.GroupMemberNotification obj, ProtoBuf.ProtoReader reader) {
            int num;
            // ReadFieldHeader returns 0 at the end of the current message, which ends the loop.
            // Every handled branch ends in continue, so control reaches the skip step at the
            // bottom only for unknown field numbers.
            while (((num = reader.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    // The object is created only when a field arrives, and it is registered with
                    // the reader through NoteObject before any property is set. Each branch
                    // repeats this block, so whichever field comes first creates the object.
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    int userID = reader.ReadInt32();
                    obj.UserID = userID;
                    continue;
                }
                if ((num == 2)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    string str = reader.ReadString();
                    // A null result does not clear a Username that is already set, so a passed-in
                    // object keeps its name in that case.
                    if ((str != null)) {
                        obj.Username = str;
                    }
                    continue;
                }
                if ((num == 3)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    int regionID = reader.ReadInt32();
                    obj.RegionID = regionID;
                    continue;
                }
                if ((num == 4)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    int roleValue = reader.ReadInt32();
                    // None here only satisfies definite assignment. Every unlisted number throws
                    // before Role is assigned, so a value such as 250 never changes the object.
                    Dratavo.Friends.Enums.GroupRole role = Dratavo.Friends.Enums.GroupRole.None;
                    if ((roleValue == 0)) {
                        role = Dratavo.Friends.Enums.GroupRole.None;
                    }
                    else if ((roleValue == 100)) {
                        role = Dratavo.Friends.Enums.GroupRole.Associate;
                    }
                    else if ((roleValue == 200)) {
                        role = Dratavo.Friends.Enums.GroupRole.Member;
                    }
                    else if ((roleValue == 300)) {
                        role = Dratavo.Friends.Enums.GroupRole.Mod;
                    }
                    else if ((roleValue == 400)) {
                        role = Dratavo.Friends.Enums.GroupRole.Leader;
                    }
                    else if ((roleValue == 1000)) {
                        role = Dratavo.Friends.Enums.GroupRole.Banned;
                    }
                    else {
                        // An out-of-range role throws instead of being stored. A stream written by
                        // a sender with more GroupRole members than this mapping cannot be read.
                        reader.ThrowEnumException(typeof(Dratavo.Friends.Enums.GroupRole), roleValue);
                    }
                    obj.Role = role;
                    continue;
                }
                if ((num == 5)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    // ReadGuid consumes the length-delimited value that WriteGuid produces on the
                    // writing side.
                    System.Guid currentGroupID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.CurrentGroupID = currentGroupID;
                    continue;
                }
                // An unknown field still forces the object to be created before SkipField runs, so
                // a message made up only of unknown fields returns a new empty object rather than
                // null.
                if ((obj == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                    ProtoBuf.ProtoReader.NoteObject(val, reader);
                    obj = val;
                }
                reader.SkipField();
            }
            // Reached when the message had no fields at all and no object was passed in. Creating
            // one here means Read never returns null, and the caller gets an object holding only
            // its constructor's defaults.
            if ((obj == null)) {
                Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                ProtoBuf.ProtoReader.NoteObject(val, reader);
                obj = val;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes SenderID, Message, Timestamp, GroupID, ClientMessageID and ServerMessageID as
        /// fields 1 to 6, matching the Read that follows.
        /// </summary>
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMessageNotification obj, ProtoBuf.ProtoWriter writer) {
            if (obj.GetType() != typeof(Dratavo.Friends.NotificationContracts.GroupMessageNotification)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMessageNotification), obj.GetType());
            }
            int num = obj.SenderID;
            // A zero SenderID is omitted, so a reader cannot tell a sender ID of 0 from a field
            // that was never sent.
            if ((num != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(num, writer);
            }
            string str = obj.Message;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(str, writer);
            }
            // Timestamp is written even when it holds DateTime's default value, so field 3 is
            // present in every message this method produces. It is the only unconditional field
            // among the contracts written here.
            System.DateTime timestamp = obj.Timestamp;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
            // WriteDateTime encodes the value as a nested message through BclHelpers, hence the
            // String wire type on the header. ReadDateTime on the reading side must match this
            // encoding.
            ProtoBuf.BclHelpers.WriteDateTime(timestamp, writer);
            System.Guid groupID = obj.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(groupID, writer);
            }
            System.Guid clientMessageID = obj.ClientMessageID;
            // The client and server message IDs are checked independently, so a message can carry
            // one, both or neither. An empty Guid is left out for each.
            if ((clientMessageID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(clientMessageID, writer);
            }
            System.Guid serverMessageID = obj.ServerMessageID;
            if ((serverMessageID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(serverMessageID, writer);
            }
        }
        
        /// <summary>
        /// Parses the six fields written above. Because Timestamp is always sent by the Write
        /// method, an object read from that output always gets its Timestamp assigned, even when
        /// the value is DateTime's default.
        /// </summary>
        private static Dratavo.Friends.NotificationContracts.GroupMessageNotification Read(Dratavo.Friends.NotificationContracts.GroupMessageNotification obj, ProtoBuf.ProtoReader reader) {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    int senderID = reader.ReadInt32();
                    obj.SenderID = senderID;
                    continue;
                }
                if ((num == 2)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    string str = reader.ReadString();
                    if ((str != null)) {
                        // A null result from ReadString leaves any Message already on a passed-in
                        // object in place.
                        obj.Message = str;
                    }
                    continue;
                }
                if ((num == 3)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    // The decoded DateTime replaces the property outright. A second field 3 in the
                    // same message would overwrite the first.
                    System.DateTime timestamp = ProtoBuf.BclHelpers.ReadDateTime(reader);
                    obj.Timestamp = timestamp;
                    continue;
                }
                if ((num == 4)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    System.Guid groupID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.GroupID = groupID;
                    continue;
                }
                if ((num == 5)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    System.Guid clientMessageID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.ClientMessageID = clientMessageID;
                    continue;
                }
                if ((num == 6)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    System.Guid serverMessageID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.ServerMessageID = serverMessageID;
                    continue;
                }
                if ((obj == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                    ProtoBuf.ProtoReader.NoteObject(val, reader);
                    obj = val;
                }
                reader.SkipField();
            }
            if ((obj == null)) {
                Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                ProtoBuf.ProtoReader.NoteObject(val, reader);
                obj = val;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes GroupID, GroupName, ClientID, ClientName and Message as fields 1 to 5. These
        /// numbers belong to this type alone: GroupID is field 1 here but field 2 in
        /// GroupMessageResponse.
        /// </summary>
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMessageRequest obj, ProtoBuf.ProtoWriter writer) {
            if (obj.GetType() != typeof(Dratavo.Friends.NotificationContracts.GroupMessageRequest)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMessageRequest), obj.GetType());
            }
            System.Guid groupID = obj.GroupID;
            // Each Guid field is omitted when empty, each string when null. A request with only
            // Message set therefore produces a single field 5.
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(groupID, writer);
            }
            string str = obj.GroupName;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(str, writer);
            }
            System.Guid clientID = obj.ClientID;
            if ((clientID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(clientID, writer);
            }
            string clientName = obj.ClientName;
            if ((clientName != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(clientName, writer);
            }
            string message = obj.Message;
            if ((message != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(message, writer);
            }
        }
        
        /// <summary>
        /// Mirrors the request writer field by field. Strings are assigned only when the reader
        /// returns a non-null value, so a passed-in object keeps its current GroupName, ClientName
        /// and Message in that case.
        /// </summary>
        private static Dratavo.Friends.NotificationContracts.GroupMessageRequest Read(Dratavo.Friends.NotificationContracts.GroupMessageRequest obj, ProtoBuf.ProtoReader reader) {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    System.Guid groupID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.GroupID = groupID;
                    continue;
                }
                if ((num == 2)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    string str = reader.ReadString();
                    if ((str != null)) {
                        obj.GroupName = str;
                    }
                    continue;
                }
                if ((num == 3)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    // ClientID is replaced with whatever Guid is decoded, including Guid.Empty if
                    // a sender wrote one explicitly.
                    System.Guid clientID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.ClientID = clientID;
                    continue;
                }
                if ((num == 4)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    string clientName = reader.ReadString();
                    if ((clientName != null)) {
                        obj.ClientName = clientName;
                    }
                    continue;
                }
                if ((num == 5)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    string message = reader.ReadString();
                    if ((message != null)) {
                        obj.Message = message;
                    }
                    continue;
                }
                if ((obj == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                    ProtoBuf.ProtoReader.NoteObject(val, reader);
                    obj = val;
                }
                reader.SkipField();
            }
            if ((obj == null)) {
                Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                ProtoBuf.ProtoReader.NoteObject(val, reader);
                obj = val;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes Status, GroupID, GroupName, ClientID and ClientName as fields 1 to 5. Status
        /// comes first and is the only enum field of this type.
        /// </summary>
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMessageResponse obj, ProtoBuf.ProtoWriter writer) {
            if (obj.GetType() != typeof(Dratavo.Friends.NotificationContracts.GroupMessageResponse)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMessageResponse), obj.GetType());
            }
            Dratavo.Friends.NotificationContracts.DeliveryStatus status = obj.Status;
            // UnknownUser maps to 0 and is left out, so a reader that finds no field 1 keeps the
            // object's existing status. Successful, for example, goes out as field 1 with the
            // value 4.
            if ((status != Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, writer);
                Dratavo.Friends.NotificationContracts.DeliveryStatus local = status;
                if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Error)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden)) {
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline)) {
                    ProtoBuf.ProtoWriter.WriteInt32(3, writer);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful)) {
                    ProtoBuf.ProtoWriter.WriteInt32(4, writer);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled)) {
                    ProtoBuf.ProtoWriter.WriteInt32(5, writer);
                }
                else {
                    // A status outside the six listed members throws after the header has been
                    // written, as the GroupRole writers above do.
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, local);
                }
            }
            System.Guid groupID = obj.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(groupID, writer);
            }
            string str = obj.GroupName;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(str, writer);
            }
            System.Guid clientID = obj.ClientID;
            if ((clientID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(clientID, writer);
            }
            string clientName = obj.ClientName;
            if ((clientName != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(clientName, writer);
            }
        }
        
        private static Dratavo.Friends.NotificationContracts.GroupMessageResponse Read(Dratavo.Friends.NotificationContracts.GroupMessageResponse obj, ProtoBuf.ProtoReader reader) {
            int num;
            while (((num = reader.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    int statusValue = reader.ReadInt32();
                    // UnknownUser here only satisfies definite assignment. Wire 3 returns
                    // FriendOffline, and an unlisted value such as 6 throws before Status is
                    // assigned.
                    Dratavo.Friends.NotificationContracts.DeliveryStatus status = Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser;
                    if ((statusValue == 0)) {
                        status = Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser;
                    }
                    else if ((statusValue == 1)) {
                        status = Dratavo.Friends.NotificationContracts.DeliveryStatus.Error;
                    }
                    else if ((statusValue == 2)) {
                        status = Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden;
                    }
                    else if ((statusValue == 3)) {
                        status = Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline;
                    }
                    else if ((statusValue == 4)) {
                        status = Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful;
                    }
                    else if ((statusValue == 5)) {
                        status = Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled;
                    }
                    else {
                        reader.ThrowEnumException(typeof(Dratavo.Friends.NotificationContracts.DeliveryStatus), statusValue);
                    }
                    obj.Status = status;
                    continue;
                }
                if ((num == 2)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    System.Guid groupID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.GroupID = groupID;
                    continue;
                }
                if ((num == 3)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    // Group and client names follow the same rule as the other strings in this
                    // file: a null read never clears an existing value.
                    string str = reader.ReadString();
                    if ((str != null)) {
                        obj.GroupName = str;
                    }
                    continue;
                }
                if ((num == 4)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    System.Guid clientID = ProtoBuf.BclHelpers.ReadGuid(reader);
                    obj.ClientID = clientID;
                    continue;
                }
                if ((num == 5)) {
                    if ((obj == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, reader);
                        obj = val;
                    }
                    string clientName = reader.ReadString();
                    if ((clientName != null)) {
                        obj.ClientName = clientName;
                    }
                    continue;
                }
                if ((obj == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                    ProtoBuf.ProtoReader.NoteObject(val, reader);
                    obj = val;
                }
                reader.SkipField();
            }
            if ((obj == null)) {
                Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                ProtoBuf.ProtoReader.NoteObject(val, reader);
                obj = val;
            }
            return obj;
        }
        
        /// <summary>
        /// Writes the seventeen group fields in order, with the two dictionaries sent as repeated
        /// nested entries under fields 12 and 13. No matching Read for this type appears in this
        /// class.
        /// </summary>
        private static void Write(Dratavo.Friends.NotificationContracts.GroupNotification obj, ProtoBuf.ProtoWriter writer) {
            if (obj.GetType() != typeof(Dratavo.Friends.NotificationContracts.GroupNotification)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupNotification), obj.GetType());
            }
            string str = obj.GroupTitle;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(str, writer);
            }
            string groupAvatar = obj.GroupAvatar;
            if ((groupAvatar != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(groupAvatar, writer);
            }
            System.Guid groupID = obj.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(groupID, writer);
            }
            System.Guid parentGroupID = obj.ParentGroupID;
            if ((parentGroupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(parentGroupID, writer);
            }
            System.Guid rootGroupID = obj.RootGroupID;
            if ((rootGroupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, writer);
                ProtoBuf.BclHelpers.WriteGuid(rootGroupID, writer);
            }
            string voiceSessionCode = obj.VoiceSessionCode;
            if ((voiceSessionCode != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(voiceSessionCode, writer);
            }
            string messageOfTheDay = obj.MessageOfTheDay;
            if ((messageOfTheDay != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, writer);
                ProtoBuf.ProtoWriter.WriteString(messageOfTheDay, writer);
            }
            Dratavo.Friends.Enums.GroupRole groupAccessLevel = obj.GroupAccessLevel;
            // GroupAccessLevel uses the same GroupRole numbers as a member's role. None is left
            // out, and Leader, for example, goes out as field 8 with the value 400.
            if ((groupAccessLevel != Dratavo.Friends.Enums.GroupRole.None)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, writer);
                Dratavo.Friends.Enums.GroupRole local = groupAccessLevel;
                if ((local == Dratavo.Friends.Enums.GroupRole.None)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Associate)) {
                    ProtoBuf.ProtoWriter.WriteInt32(100, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Member)) {
                    ProtoBuf.ProtoWriter.WriteInt32(200, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Mod)) {
                    ProtoBuf.ProtoWriter.WriteInt32(300, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Leader)) {
                    ProtoBuf.ProtoWriter.WriteInt32(400, writer);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Banned)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1000, writer);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, local);
                }
            }
            Dratavo.Friends.Enums.GroupType groupType = obj.GroupType;
            // Public maps to 0 and is left out. Private goes out as field 9 with the value 1, and
            // Secret with 2. Any other GroupType value throws after the header is written.
            if ((groupType != Dratavo.Friends.Enums.GroupType.Public)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, writer);
                Dratavo.Friends.Enums.GroupType localType = groupType;
                if ((localType == Dratavo.Friends.Enums.GroupType.Public)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                }
                else if ((localType == Dratavo.Friends.Enums.GroupType.Private)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                }
                else if ((localType == Dratavo.Friends.Enums.GroupType.Secret)) {
                    ProtoBuf.ProtoWriter.WriteInt32(2, writer);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, localType);
                }
            }
            int displayOrder = obj.DisplayOrder;
            // Only zero is skipped, so a negative DisplayOrder is still written. A reader that
            // finds no field 10 keeps the object's existing value.
            if ((displayOrder != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteInt32(displayOrder, writer);
            }
            bool metaDataOnly = obj.MetaDataOnly;
            // Boolean fields are written only when true. A false flag produces no bytes, and a
            // reader that finds no field 11 keeps the object's existing value.
            if ((metaDataOnly == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(metaDataOnly, writer);
            }
            System.Collections.Generic.Dictionary<Dratavo.Friends.Enums.GroupPermissions, int> groupPermissions = obj.GroupPermissions;
            ProtoBuf.SubItemToken subItemToken;
            // A null dictionary and an empty one both produce no field 12 entries, so a reader
            // cannot tell the two apart.
            if ((groupPermissions != null)) {
                // Each entry becomes its own field 12. The entries go out in the order the
                // Dictionary enumerates them, and no sorting is applied.
                foreach (System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupPermissions, int> permission in groupPermissions) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, writer);
                    // StartSubItem and EndSubItem must stay paired around each entry, because they
                    // bracket the entry's bytes as one length-delimited value. The single token
                    // variable is reused by both loops, which works only because each token is
                    // ended before the next entry starts.
                    subItemToken = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    // Delegates the entry's layout to the KeyValuePair<GroupPermissions, int>
                    // overload of Write.
                    Write(permission, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(subItemToken, writer);
                }
            }
            System.Collections.Generic.Dictionary<Dratavo.Friends.Enums.GroupRole, string> groupRoleNames = obj.GroupRoleNames;
            if ((groupRoleNames != null)) {
                // Each role name entry becomes one field 13 written through the GroupRole and
                // string pair writer of this class. For example, an entry for Mod named Helper is
                // sent as field 13 wrapping field 1 = 300 and field 2 = "Helper".
                foreach (System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupRole, string> roleName in groupRoleNames) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, writer);
                    subItemToken = ProtoBuf.ProtoWriter.StartSubItem(null, writer);
                    // The pair writer always emits the role, so a None key still travels as an
                    // explicit 0 inside the entry, even though a None GroupAccessLevel is left
                    // out. An entry whose name is null carries only its role.
                    Write(roleName, writer);
                    ProtoBuf.ProtoWriter.EndSubItem(subItemToken, writer);
                }
            }
            bool allowTemporaryChildGroups = obj.AllowTemporaryChildGroups;
            if ((allowTemporaryChildGroups == true)) {
                // AllowTemporaryChildGroups and ForcePushToTalk below follow the true-only rule,
                // each under its own field number, 14 and 15.
                ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(allowTemporaryChildGroups, writer);
            }
            bool forcePushToTalk = obj.ForcePushToTalk;
            if ((forcePushToTalk == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(forcePushToTalk, writer);
            }
            Dratavo.Friends.Enums.GroupStatus status = obj.Status;
            // Open maps to 0 and is skipped. Locked goes out as field 16 with the value 1, the
            // same numbers the standalone GroupStatus writer uses.
            if ((status != Dratavo.Friends.Enums.GroupStatus.Open)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, writer);
                Dratavo.Friends.Enums.GroupStatus localStatus = status;
                if ((localStatus == Dratavo.Friends.Enums.GroupStatus.Open)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, writer);
                }
                else if ((localStatus == Dratavo.Friends.Enums.GroupStatus.Locked)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1, writer);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(writer, localStatus);
                }
            }
            // IsDefaultChannel is the last field, number 17, and it is written only when true.
            bool isDefaultChannel = obj.IsDefaultChannel;
            if ((isDefaultChannel == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, writer);
                ProtoBuf.ProtoWriter.WriteBoolean(isDefaultChannel, writer);
            }
        }
    }
