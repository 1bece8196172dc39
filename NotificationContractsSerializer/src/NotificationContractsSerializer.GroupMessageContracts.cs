#pragma warning disable 1591
#pragma warning disable 0169
#pragma warning disable 219
#pragma warning disable 8981

    using System;
    using System.Collections.Generic;
    using Dratavo.Friends.NotificationContracts;
    using Dratavo.Friends.Enums;
    
    
    public sealed partial class NotificationContractsSerializer : ProtoBuf.Meta.TypeModel {
        
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMemberNotification a, ProtoBuf.ProtoWriter b) {
            if ((object)a.GetType() != (object)typeof(Dratavo.Friends.NotificationContracts.GroupMemberNotification)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMemberNotification), a.GetType());
            }
            int num = a.UserID;
            if ((num != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteInt32(num, b);
            }
            string str = a.Username;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(str, b);
            }
            int regionID = a.RegionID;
            if ((regionID != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteInt32(regionID, b);
            }
            Dratavo.Friends.Enums.GroupRole role = a.Role;
            if ((role != Dratavo.Friends.Enums.GroupRole.None)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, b);
                Dratavo.Friends.Enums.GroupRole local = role;
                if ((local == Dratavo.Friends.Enums.GroupRole.None)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Associate)) {
                    ProtoBuf.ProtoWriter.WriteInt32(100, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Member)) {
                    ProtoBuf.ProtoWriter.WriteInt32(200, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Mod)) {
                    ProtoBuf.ProtoWriter.WriteInt32(300, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Leader)) {
                    ProtoBuf.ProtoWriter.WriteInt32(400, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Banned)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1000, b);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(b, local);
                }
            }
            System.Guid currentGroupID = a.CurrentGroupID;
            if ((currentGroupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(currentGroupID, b);
            }
        }
        
        private static Dratavo.Friends.NotificationContracts.GroupMemberNotification Read(Dratavo.Friends.NotificationContracts.GroupMemberNotification a, ProtoBuf.ProtoReader b) {
            int num;
            while (((num = b.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    int userID = b.ReadInt32();
                    a.UserID = userID;
                    continue;
                }
                if ((num == 2)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string str = b.ReadString();
                    if ((str != null)) {
                        a.Username = str;
                    }
                    continue;
                }
                if ((num == 3)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    int regionID = b.ReadInt32();
                    a.RegionID = regionID;
                    continue;
                }
                if ((num == 4)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    int roleValue = b.ReadInt32();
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
                        b.ThrowEnumException(typeof(Dratavo.Friends.Enums.GroupRole), roleValue);
                    }
                    a.Role = role;
                    continue;
                }
                if ((num == 5)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid currentGroupID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.CurrentGroupID = currentGroupID;
                    continue;
                }
                if ((a == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                    ProtoBuf.ProtoReader.NoteObject(val, b);
                    a = val;
                }
                b.SkipField();
            }
            if ((a == null)) {
                Dratavo.Friends.NotificationContracts.GroupMemberNotification val = new Dratavo.Friends.NotificationContracts.GroupMemberNotification();
                ProtoBuf.ProtoReader.NoteObject(val, b);
                a = val;
            }
            return a;
        }
        
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMessageNotification a, ProtoBuf.ProtoWriter b) {
            if ((object)a.GetType() != (object)typeof(Dratavo.Friends.NotificationContracts.GroupMessageNotification)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMessageNotification), a.GetType());
            }
            int num = a.SenderID;
            if ((num != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteInt32(num, b);
            }
            string str = a.Message;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(str, b);
            }
            System.DateTime timestamp = a.Timestamp;
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
            ProtoBuf.BclHelpers.WriteDateTime(timestamp, b);
            System.Guid groupID = a.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(groupID, b);
            }
            System.Guid clientMessageID = a.ClientMessageID;
            if ((clientMessageID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(clientMessageID, b);
            }
            System.Guid serverMessageID = a.ServerMessageID;
            if ((serverMessageID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(serverMessageID, b);
            }
        }
        
        private static Dratavo.Friends.NotificationContracts.GroupMessageNotification Read(Dratavo.Friends.NotificationContracts.GroupMessageNotification a, ProtoBuf.ProtoReader b) {
            int num;
            while (((num = b.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    int senderID = b.ReadInt32();
                    a.SenderID = senderID;
                    continue;
                }
                if ((num == 2)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string str = b.ReadString();
                    if ((str != null)) {
                        a.Message = str;
                    }
                    continue;
                }
                if ((num == 3)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.DateTime timestamp = ProtoBuf.BclHelpers.ReadDateTime(b);
                    a.Timestamp = timestamp;
                    continue;
                }
                if ((num == 4)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid groupID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.GroupID = groupID;
                    continue;
                }
                if ((num == 5)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid clientMessageID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.ClientMessageID = clientMessageID;
                    continue;
                }
                if ((num == 6)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid serverMessageID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.ServerMessageID = serverMessageID;
                    continue;
                }
                if ((a == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                    ProtoBuf.ProtoReader.NoteObject(val, b);
                    a = val;
                }
                b.SkipField();
            }
            if ((a == null)) {
                Dratavo.Friends.NotificationContracts.GroupMessageNotification val = new Dratavo.Friends.NotificationContracts.GroupMessageNotification();
                ProtoBuf.ProtoReader.NoteObject(val, b);
                a = val;
            }
            return a;
        }
        
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMessageRequest a, ProtoBuf.ProtoWriter b) {
            if ((object)a.GetType() != (object)typeof(Dratavo.Friends.NotificationContracts.GroupMessageRequest)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMessageRequest), a.GetType());
            }
            System.Guid groupID = a.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(groupID, b);
            }
            string str = a.GroupName;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(str, b);
            }
            System.Guid clientID = a.ClientID;
            if ((clientID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(clientID, b);
            }
            string clientName = a.ClientName;
            if ((clientName != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(clientName, b);
            }
            string message = a.Message;
            if ((message != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(message, b);
            }
        }
        
        private static Dratavo.Friends.NotificationContracts.GroupMessageRequest Read(Dratavo.Friends.NotificationContracts.GroupMessageRequest a, ProtoBuf.ProtoReader b) {
            int num;
            while (((num = b.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid groupID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.GroupID = groupID;
                    continue;
                }
                if ((num == 2)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string str = b.ReadString();
                    if ((str != null)) {
                        a.GroupName = str;
                    }
                    continue;
                }
                if ((num == 3)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid clientID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.ClientID = clientID;
                    continue;
                }
                if ((num == 4)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string clientName = b.ReadString();
                    if ((clientName != null)) {
                        a.ClientName = clientName;
                    }
                    continue;
                }
                if ((num == 5)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string message = b.ReadString();
                    if ((message != null)) {
                        a.Message = message;
                    }
                    continue;
                }
                if ((a == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                    ProtoBuf.ProtoReader.NoteObject(val, b);
                    a = val;
                }
                b.SkipField();
            }
            if ((a == null)) {
                Dratavo.Friends.NotificationContracts.GroupMessageRequest val = new Dratavo.Friends.NotificationContracts.GroupMessageRequest();
                ProtoBuf.ProtoReader.NoteObject(val, b);
                a = val;
            }
            return a;
        }
        
        private static void Write(Dratavo.Friends.NotificationContracts.GroupMessageResponse a, ProtoBuf.ProtoWriter b) {
            if ((object)a.GetType() != (object)typeof(Dratavo.Friends.NotificationContracts.GroupMessageResponse)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupMessageResponse), a.GetType());
            }
            Dratavo.Friends.NotificationContracts.DeliveryStatus status = a.Status;
            if ((status != Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, b);
                Dratavo.Friends.NotificationContracts.DeliveryStatus local = status;
                if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.UnknownUser)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, b);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Error)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1, b);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Forbidden)) {
                    ProtoBuf.ProtoWriter.WriteInt32(2, b);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.FriendOffline)) {
                    ProtoBuf.ProtoWriter.WriteInt32(3, b);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Successful)) {
                    ProtoBuf.ProtoWriter.WriteInt32(4, b);
                }
                else if ((local == Dratavo.Friends.NotificationContracts.DeliveryStatus.Throttled)) {
                    ProtoBuf.ProtoWriter.WriteInt32(5, b);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(b, local);
                }
            }
            System.Guid groupID = a.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(groupID, b);
            }
            string str = a.GroupName;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(str, b);
            }
            System.Guid clientID = a.ClientID;
            if ((clientID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(clientID, b);
            }
            string clientName = a.ClientName;
            if ((clientName != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(clientName, b);
            }
        }
        
        private static Dratavo.Friends.NotificationContracts.GroupMessageResponse Read(Dratavo.Friends.NotificationContracts.GroupMessageResponse a, ProtoBuf.ProtoReader b) {
            int num;
            while (((num = b.ReadFieldHeader()) > 0)) {
                if ((num == 1)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    int statusValue = b.ReadInt32();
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
                        b.ThrowEnumException(typeof(Dratavo.Friends.NotificationContracts.DeliveryStatus), statusValue);
                    }
                    a.Status = status;
                    continue;
                }
                if ((num == 2)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid groupID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.GroupID = groupID;
                    continue;
                }
                if ((num == 3)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string str = b.ReadString();
                    if ((str != null)) {
                        a.GroupName = str;
                    }
                    continue;
                }
                if ((num == 4)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    System.Guid clientID = ProtoBuf.BclHelpers.ReadGuid(b);
                    a.ClientID = clientID;
                    continue;
                }
                if ((num == 5)) {
                    if ((a == null)) {
                        Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                        ProtoBuf.ProtoReader.NoteObject(val, b);
                        a = val;
                    }
                    string clientName = b.ReadString();
                    if ((clientName != null)) {
                        a.ClientName = clientName;
                    }
                    continue;
                }
                if ((a == null)) {
                    Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                    ProtoBuf.ProtoReader.NoteObject(val, b);
                    a = val;
                }
                b.SkipField();
            }
            if ((a == null)) {
                Dratavo.Friends.NotificationContracts.GroupMessageResponse val = new Dratavo.Friends.NotificationContracts.GroupMessageResponse();
                ProtoBuf.ProtoReader.NoteObject(val, b);
                a = val;
            }
            return a;
        }
        
        private static void Write(Dratavo.Friends.NotificationContracts.GroupNotification a, ProtoBuf.ProtoWriter b) {
            if ((object)a.GetType() != (object)typeof(Dratavo.Friends.NotificationContracts.GroupNotification)) {
                ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Dratavo.Friends.NotificationContracts.GroupNotification), a.GetType());
            }
            string str = a.GroupTitle;
            if ((str != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(str, b);
            }
            string groupAvatar = a.GroupAvatar;
            if ((groupAvatar != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(groupAvatar, b);
            }
            System.Guid groupID = a.GroupID;
            if ((groupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(groupID, b);
            }
            System.Guid parentGroupID = a.ParentGroupID;
            if ((parentGroupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(parentGroupID, b);
            }
            System.Guid rootGroupID = a.RootGroupID;
            if ((rootGroupID != System.Guid.Empty)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.String, b);
                ProtoBuf.BclHelpers.WriteGuid(rootGroupID, b);
            }
            string voiceSessionCode = a.VoiceSessionCode;
            if ((voiceSessionCode != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(voiceSessionCode, b);
            }
            string messageOfTheDay = a.MessageOfTheDay;
            if ((messageOfTheDay != null)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(7, ProtoBuf.WireType.String, b);
                ProtoBuf.ProtoWriter.WriteString(messageOfTheDay, b);
            }
            Dratavo.Friends.Enums.GroupRole groupAccessLevel = a.GroupAccessLevel;
            if ((groupAccessLevel != Dratavo.Friends.Enums.GroupRole.None)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(8, ProtoBuf.WireType.Variant, b);
                Dratavo.Friends.Enums.GroupRole local = groupAccessLevel;
                if ((local == Dratavo.Friends.Enums.GroupRole.None)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Associate)) {
                    ProtoBuf.ProtoWriter.WriteInt32(100, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Member)) {
                    ProtoBuf.ProtoWriter.WriteInt32(200, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Mod)) {
                    ProtoBuf.ProtoWriter.WriteInt32(300, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Leader)) {
                    ProtoBuf.ProtoWriter.WriteInt32(400, b);
                }
                else if ((local == Dratavo.Friends.Enums.GroupRole.Banned)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1000, b);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(b, local);
                }
            }
            Dratavo.Friends.Enums.GroupType groupType = a.GroupType;
            if ((groupType != Dratavo.Friends.Enums.GroupType.Public)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(9, ProtoBuf.WireType.Variant, b);
                Dratavo.Friends.Enums.GroupType localType = groupType;
                if ((localType == Dratavo.Friends.Enums.GroupType.Public)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, b);
                }
                else if ((localType == Dratavo.Friends.Enums.GroupType.Private)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1, b);
                }
                else if ((localType == Dratavo.Friends.Enums.GroupType.Secret)) {
                    ProtoBuf.ProtoWriter.WriteInt32(2, b);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(b, localType);
                }
            }
            int displayOrder = a.DisplayOrder;
            if ((displayOrder != 0)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(10, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteInt32(displayOrder, b);
            }
            bool metaDataOnly = a.MetaDataOnly;
            if ((metaDataOnly == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(11, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteBoolean(metaDataOnly, b);
            }
            System.Collections.Generic.Dictionary<Dratavo.Friends.Enums.GroupPermissions, int> groupPermissions = a.GroupPermissions;
            ProtoBuf.SubItemToken subItemToken;
            if ((groupPermissions != null)) {
                foreach (System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupPermissions, int> permission in groupPermissions) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(12, ProtoBuf.WireType.String, b);
                    subItemToken = ProtoBuf.ProtoWriter.StartSubItem(null, b);
                    Write(permission, b);
                    ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
                }
            }
            System.Collections.Generic.Dictionary<Dratavo.Friends.Enums.GroupRole, string> groupRoleNames = a.GroupRoleNames;
            if ((groupRoleNames != null)) {
                foreach (System.Collections.Generic.KeyValuePair<Dratavo.Friends.Enums.GroupRole, string> roleName in groupRoleNames) {
                    ProtoBuf.ProtoWriter.WriteFieldHeader(13, ProtoBuf.WireType.String, b);
                    subItemToken = ProtoBuf.ProtoWriter.StartSubItem(null, b);
                    Write(roleName, b);
                    ProtoBuf.ProtoWriter.EndSubItem(subItemToken, b);
                }
            }
            bool allowTemporaryChildGroups = a.AllowTemporaryChildGroups;
            if ((allowTemporaryChildGroups == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(14, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteBoolean(allowTemporaryChildGroups, b);
            }
            bool forcePushToTalk = a.ForcePushToTalk;
            if ((forcePushToTalk == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(15, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteBoolean(forcePushToTalk, b);
            }
            Dratavo.Friends.Enums.GroupStatus status = a.Status;
            if ((status != Dratavo.Friends.Enums.GroupStatus.Open)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(16, ProtoBuf.WireType.Variant, b);
                Dratavo.Friends.Enums.GroupStatus localStatus = status;
                if ((localStatus == Dratavo.Friends.Enums.GroupStatus.Open)) {
                    ProtoBuf.ProtoWriter.WriteInt32(0, b);
                }
                else if ((localStatus == Dratavo.Friends.Enums.GroupStatus.Locked)) {
                    ProtoBuf.ProtoWriter.WriteInt32(1, b);
                }
                else {
                    ProtoBuf.ProtoWriter.ThrowEnumException(b, localStatus);
                }
            }
            bool isDefaultChannel = a.IsDefaultChannel;
            if ((isDefaultChannel == true)) {
                ProtoBuf.ProtoWriter.WriteFieldHeader(17, ProtoBuf.WireType.Variant, b);
                ProtoBuf.ProtoWriter.WriteBoolean(isDefaultChannel, b);
            }
        }
    }
