/*
 * Converts offline-message requests and responses, user profile and status updates, and voice
 * accept or decline notifications to and from protobuf fields. The writers reject derived
 * instances, write fields in number order and mostly omit defaults. The readers create their
 * target on the first field, register it with NoteObject, skip unknown fields and return an empty
 * instance for an empty payload. UserChangeNotification nests a UserContract, and reading it
 * updates an existing User in place. UserConnectionStatus is carried as fixed wire numbers 0 to 5
 * matched by name in both directions, so an undefined value throws on either side.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class NotificationContractsSerializer : TypeModel {
/// <summary>
/// Writes an offline-message request. RequestID and MinDate are plain fields, while FriendID,
/// GroupID and MaxDate are nullable and written only when they have a value.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest), obj.GetType());
System.Guid __loc_RequestID = obj.RequestID;
// Guid.Empty is omitted, so the reader keeps the new instance's RequestID for it.
if (__loc_RequestID != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); BclHelpers.WriteGuid(__loc_RequestID, dest); }
System.DateTime __loc_MinDate = obj.MinDate;
// MinDate is written unconditionally, even at its default value.
ProtoWriter.WriteFieldHeader(2, WireType.String, dest); BclHelpers.WriteDateTime(__loc_MinDate, dest);
System.Nullable<int> tmp3 = obj.FriendID;
// FriendID is written whenever it has a value, including 0. This keeps null and 0 distinct on the
// wire, unlike the non-nullable int fields elsewhere that drop 0.
if (tmp3 != null) { int __loc_FriendID = tmp3.GetValueOrDefault(); ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_FriendID, dest); }
System.Nullable<System.Guid> tmp4 = obj.GroupID;
// GroupID follows the same rule: a non-null Guid.Empty is still written, and only null is left
// out.
if (tmp4 != null) { System.Guid __loc_GroupID = tmp4.GetValueOrDefault(); ProtoWriter.WriteFieldHeader(4, WireType.String, dest); BclHelpers.WriteGuid(__loc_GroupID, dest); }
System.Nullable<System.DateTime> tmp5 = obj.MaxDate;
// A null MaxDate is omitted, and the reader then leaves the new instance's MaxDate as it was
// constructed.
if (tmp5 != null) { System.DateTime __loc_MaxDate = tmp5.GetValueOrDefault(); ProtoWriter.WriteFieldHeader(5, WireType.String, dest); BclHelpers.WriteDateTime(__loc_MaxDate, dest); }
}
/// <summary>
/// Reads an offline-message request. Nullable properties become non-null only when their field
/// appears.
/// </summary>
private static global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest Read(global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest obj, ProtoReader source) {
int num;
while ((num = source.ReadFieldHeader()) > 0) {
switch (num) {
case 1: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source); System.Guid __loc_RequestID = BclHelpers.ReadGuid(source); obj.RequestID = __loc_RequestID; break; }
case 2: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source); System.DateTime __loc_MinDate = BclHelpers.ReadDateTime(source); obj.MinDate = __loc_MinDate; break; }
// The int is lifted into Nullable<int>, so any field-3 entry, even 0, produces a value rather than
// null.
case 3: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source); System.Nullable<int> __loc_FriendID = (int)source.ReadInt32(); obj.FriendID = __loc_FriendID; break; }
case 4: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source); System.Nullable<System.Guid> __loc_GroupID = BclHelpers.ReadGuid(source); obj.GroupID = __loc_GroupID; break; }
case 5: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source); System.Nullable<System.DateTime> __loc_MaxDate = BclHelpers.ReadDateTime(source); obj.MaxDate = __loc_MaxDate; break; }
default: if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source); source.SkipField(); break;
}
}
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageRequest(), source);
return obj;
}
/// <summary>
/// Writes the reply to an offline-message request: the echoed request id and a success flag.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse), obj.GetType());
System.Guid __loc_RequestID = obj.RequestID;
if (__loc_RequestID != System.Guid.Empty) { ProtoWriter.WriteFieldHeader(1, WireType.String, dest); BclHelpers.WriteGuid(__loc_RequestID, dest); }
bool __loc_Successful = obj.Successful;
// Only true is written, so an absent field 2 reads back as the new instance's initial Successful.
if (__loc_Successful != false) { ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest); ProtoWriter.WriteBoolean(__loc_Successful, dest); }
}
/// <summary>
/// Reads the reply. Unknown fields are skipped and an empty payload yields an empty response.
/// </summary>
private static global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse Read(global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse obj, ProtoReader source) {
int num;
while ((num = source.ReadFieldHeader()) > 0) {
switch (num) {
case 1: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse(), source); System.Guid __loc_RequestID = BclHelpers.ReadGuid(source); obj.RequestID = __loc_RequestID; break; }
case 2: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse(), source); bool __loc_Successful = source.ReadBoolean(); obj.Successful = __loc_Successful; break; }
default: if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse(), source); source.SkipField(); break;
}
}
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.OfflineMessageResponse(), source);
return obj;
}
/// <summary>
/// Writes a user-change notification as a single nested UserContract in field 1.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.UserChangeNotification obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.UserChangeNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.UserChangeNotification), obj.GetType());
global::Dratavo.Friends.NotificationContracts.UserContract __loc_User = obj.User;
// A null User writes nothing, which leaves an empty notification on the wire.
if (__loc_User != null) {
ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
// The user is written inside a length-prefixed sub-item whose token must be closed after the
// nested Write returns.
SubItemToken __loc_token = ProtoWriter.StartSubItem(__loc_User, dest);
Write(__loc_User, dest);
ProtoWriter.EndSubItem(__loc_token, dest);
}
}
/// <summary>
/// Reads a user-change notification. The nested user is merged into any User the object already
/// holds.
/// </summary>
private static global::Dratavo.Friends.NotificationContracts.UserChangeNotification Read(global::Dratavo.Friends.NotificationContracts.UserChangeNotification obj, ProtoReader source) {
int num;
while ((num = source.ReadFieldHeader()) > 0) {
switch (num) {
case 1: {
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserChangeNotification(), source);
global::Dratavo.Friends.NotificationContracts.UserContract objValue = obj.User;
// The existing User is passed to the UserContract reader, so incoming fields update that instance
// instead of replacing it. When User is null, that reader creates a new one.
SubItemToken __loc_token = ProtoReader.StartSubItem(source); global::Dratavo.Friends.NotificationContracts.UserContract __loc_result_User = Read(objValue, source); ProtoReader.EndSubItem(__loc_token, source); var tmp0 = __loc_result_User; if (tmp0 != null)
{
obj.User = tmp0;
}

 break;
}

default: if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserChangeNotification(), source); source.SkipField(); break;
}
}
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserChangeNotification(), source);
return obj;
}
/// <summary>
/// Writes a user profile as fields 1 to 11. Strings are omitted when null, ints and the status when
/// zero, and both timestamps are always written.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.UserContract obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.UserContract)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.UserContract), obj.GetType());
int __loc_UserID = obj.UserID;
if (__loc_UserID != 0) { ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_UserID, dest); }
string __loc_Username = obj.Username;
if (__loc_Username != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, dest); ProtoWriter.WriteString(__loc_Username, dest); }
global::Dratavo.Friends.Enums.UserConnectionStatus __loc_ConnectionStatus = obj.ConnectionStatus;
// The field is skipped when the enum's underlying value is zero. Otherwise the switch writes wire
// numbers 0 to 5 by name, so the wire format does not depend on the enum's declared values. A
// value with no name throws.
if (__loc_ConnectionStatus != 0) { ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
switch (__loc_ConnectionStatus)
{
case global::Dratavo.Friends.Enums.UserConnectionStatus.Offline: ProtoWriter.WriteInt32(0, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.Away: ProtoWriter.WriteInt32(1, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.Online: ProtoWriter.WriteInt32(2, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.InGame: ProtoWriter.WriteInt32(3, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout: ProtoWriter.WriteInt32(4, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession: ProtoWriter.WriteInt32(5, dest); break; 
default: ProtoWriter.ThrowEnumException(dest, __loc_ConnectionStatus); break;
}
}
string __loc_CustomStatusMessage = obj.CustomStatusMessage;
if (__loc_CustomStatusMessage != null) { ProtoWriter.WriteFieldHeader(4, WireType.String, dest); ProtoWriter.WriteString(__loc_CustomStatusMessage, dest); }
System.DateTime __loc_CustomStatusTimestamp = obj.CustomStatusTimestamp;
// CustomStatusTimestamp is written unconditionally, even at default(DateTime).
ProtoWriter.WriteFieldHeader(5, WireType.String, dest); BclHelpers.WriteDateTime(__loc_CustomStatusTimestamp, dest);
int __loc_FriendCount = obj.FriendCount;
if (__loc_FriendCount != 0) { ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_FriendCount, dest); }
string __loc_AvatarUrl = obj.AvatarUrl;
if (__loc_AvatarUrl != null) { ProtoWriter.WriteFieldHeader(7, WireType.String, dest); ProtoWriter.WriteString(__loc_AvatarUrl, dest); }
int __loc_CurrentGameID = obj.CurrentGameID;
if (__loc_CurrentGameID != 0) { ProtoWriter.WriteFieldHeader(8, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_CurrentGameID, dest); }
int __loc_CurrentGameState = obj.CurrentGameState;
// CurrentGameState is a plain int and is written as one, with no enum mapping.
if (__loc_CurrentGameState != 0) { ProtoWriter.WriteFieldHeader(9, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_CurrentGameState, dest); }
string __loc_CurrentGameStatusMessage = obj.CurrentGameStatusMessage;
if (__loc_CurrentGameStatusMessage != null) { ProtoWriter.WriteFieldHeader(10, WireType.String, dest); ProtoWriter.WriteString(__loc_CurrentGameStatusMessage, dest); }
System.DateTime __loc_CurrentGameTimestamp = obj.CurrentGameTimestamp;
// CurrentGameTimestamp, like CustomStatusTimestamp, is always present on the wire.
ProtoWriter.WriteFieldHeader(11, WireType.String, dest); BclHelpers.WriteDateTime(__loc_CurrentGameTimestamp, dest);
}
/// <summary>
/// Reads a user profile, either into a passed-in instance, as the user-change reader does, or into
/// a new one created on the first field.
/// </summary>
private static global::Dratavo.Friends.NotificationContracts.UserContract Read(global::Dratavo.Friends.NotificationContracts.UserContract obj, ProtoReader source) {
// Declared outside the loop and assigned in field 3's switch before being copied to
// ConnectionStatus.
global::Dratavo.Friends.Enums.UserConnectionStatus __loc_ConnectionStatus = default(global::Dratavo.Friends.Enums.UserConnectionStatus);
int num;
while ((num = source.ReadFieldHeader()) > 0) {
switch (num) {
case 1: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); int __loc_UserID = (int)source.ReadInt32(); obj.UserID = __loc_UserID; break; }
// A null string read leaves the existing Username unchanged. The other string fields below follow
// the same rule.
case 2: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); string __loc_Username = source.ReadString(); var tmp0 = __loc_Username; if (((object)tmp0) != null)
{
obj.Username = tmp0;
}

 break; }
case 3: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source);
// Wire numbers 0 to 5 map to the six statuses in the same order the writer uses. Any other number
// throws through ThrowEnumException before ConnectionStatus is touched.
int num2 = source.ReadInt32(); switch(num2) { case 0: __loc_ConnectionStatus = global::Dratavo.Friends.Enums.UserConnectionStatus.Offline; break; case 1: __loc_ConnectionStatus = global::Dratavo.Friends.Enums.UserConnectionStatus.Away; break; case 2: __loc_ConnectionStatus = global::Dratavo.Friends.Enums.UserConnectionStatus.Online; break; case 3: __loc_ConnectionStatus = global::Dratavo.Friends.Enums.UserConnectionStatus.InGame; break; case 4: __loc_ConnectionStatus = global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout; break; case 5: __loc_ConnectionStatus = global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession; break; default: source.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.UserConnectionStatus), num2); break; } obj.ConnectionStatus = __loc_ConnectionStatus;
break; 
}
case 4: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); string __loc_CustomStatusMessage = source.ReadString(); var tmp0 = __loc_CustomStatusMessage; if (((object)tmp0) != null)
{
obj.CustomStatusMessage = tmp0;
}

 break; }
case 5: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); System.DateTime __loc_CustomStatusTimestamp = BclHelpers.ReadDateTime(source); obj.CustomStatusTimestamp = __loc_CustomStatusTimestamp; break; }
case 6: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); int __loc_FriendCount = (int)source.ReadInt32(); obj.FriendCount = __loc_FriendCount; break; }
case 7: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); string __loc_AvatarUrl = source.ReadString(); var tmp0 = __loc_AvatarUrl; if (((object)tmp0) != null)
{
obj.AvatarUrl = tmp0;
}

 break; }
case 8: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); int __loc_CurrentGameID = (int)source.ReadInt32(); obj.CurrentGameID = __loc_CurrentGameID; break; }
case 9: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); int __loc_CurrentGameState = (int)source.ReadInt32(); obj.CurrentGameState = __loc_CurrentGameState; break; }
case 10: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); string __loc_CurrentGameStatusMessage = source.ReadString(); var tmp0 = __loc_CurrentGameStatusMessage; if (((object)tmp0) != null)
{
obj.CurrentGameStatusMessage = tmp0;
}

 break; }
case 11: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); System.DateTime __loc_CurrentGameTimestamp = BclHelpers.ReadDateTime(source); obj.CurrentGameTimestamp = __loc_CurrentGameTimestamp; break; }
default: if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source); source.SkipField(); break;
}
}
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserContract(), source);
return obj;
}
/// <summary>
/// Writes a status change as the user id, connection status and optional custom message.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.UserStatusNotification obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.UserStatusNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.UserStatusNotification), obj.GetType());
int __loc_UserID = obj.UserID;
if (__loc_UserID != 0) { ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_UserID, dest); }
global::Dratavo.Friends.Enums.UserConnectionStatus __loc_Status = obj.Status;
// Same rule as for UserContract: the status is skipped at the enum's zero value, otherwise written
// as a fixed number 0 to 5 by name, and undefined values throw.
if (__loc_Status != 0) { ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
switch (__loc_Status)
{
case global::Dratavo.Friends.Enums.UserConnectionStatus.Offline: ProtoWriter.WriteInt32(0, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.Away: ProtoWriter.WriteInt32(1, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.Online: ProtoWriter.WriteInt32(2, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.InGame: ProtoWriter.WriteInt32(3, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout: ProtoWriter.WriteInt32(4, dest); break; 
case global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession: ProtoWriter.WriteInt32(5, dest); break; 
default: ProtoWriter.ThrowEnumException(dest, __loc_Status); break;
}
}
string __loc_CustomStatusMessage = obj.CustomStatusMessage;
if (__loc_CustomStatusMessage != null) { ProtoWriter.WriteFieldHeader(3, WireType.String, dest); ProtoWriter.WriteString(__loc_CustomStatusMessage, dest); }
}
/// <summary>
/// Reads a status change. Fields may arrive in any order, and the last status seen wins.
/// </summary>
private static global::Dratavo.Friends.NotificationContracts.UserStatusNotification Read(global::Dratavo.Friends.NotificationContracts.UserStatusNotification obj, ProtoReader source) {
global::Dratavo.Friends.Enums.UserConnectionStatus __loc_Status = default(global::Dratavo.Friends.Enums.UserConnectionStatus);
int num;
while ((num = source.ReadFieldHeader()) > 0) {
switch (num) {
case 1: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserStatusNotification(), source); int __loc_UserID = (int)source.ReadInt32(); obj.UserID = __loc_UserID; break; }
case 2: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserStatusNotification(), source);
// Wire numbers 0 to 5 map back by name, and any other number throws.
int num2 = source.ReadInt32(); switch(num2) { case 0: __loc_Status = global::Dratavo.Friends.Enums.UserConnectionStatus.Offline; break; case 1: __loc_Status = global::Dratavo.Friends.Enums.UserConnectionStatus.Away; break; case 2: __loc_Status = global::Dratavo.Friends.Enums.UserConnectionStatus.Online; break; case 3: __loc_Status = global::Dratavo.Friends.Enums.UserConnectionStatus.InGame; break; case 4: __loc_Status = global::Dratavo.Friends.Enums.UserConnectionStatus.InLoadout; break; case 5: __loc_Status = global::Dratavo.Friends.Enums.UserConnectionStatus.InVoiceSession; break; default: source.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.UserConnectionStatus), num2); break; } obj.Status = __loc_Status;
break; 
}
case 3: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserStatusNotification(), source); string __loc_CustomStatusMessage = source.ReadString(); var tmp0 = __loc_CustomStatusMessage; if (((object)tmp0) != null)
{
obj.CustomStatusMessage = tmp0;
}

 break; }
default: if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserStatusNotification(), source); source.SkipField(); break;
}
}
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.UserStatusNotification(), source);
return obj;
}
/// <summary>
/// Writes a voice-accept notification: the sender id, an invite string and a timestamp.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification), obj.GetType());
int __loc_SenderID = obj.SenderID;
if (__loc_SenderID != 0) { ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_SenderID, dest); }
string __loc_InviteUrl = obj.InviteUrl;
if (__loc_InviteUrl != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, dest); ProtoWriter.WriteString(__loc_InviteUrl, dest); }
System.DateTime __loc_Timestamp = obj.Timestamp;
// Timestamp is written unconditionally, so it is always present even at its default.
ProtoWriter.WriteFieldHeader(3, WireType.String, dest); BclHelpers.WriteDateTime(__loc_Timestamp, dest);
}
/// <summary>
/// Reads a voice-accept notification. Unknown fields are skipped and an empty payload yields an
/// empty instance.
/// </summary>
private static global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification Read(global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification obj, ProtoReader source) {
int num;
while ((num = source.ReadFieldHeader()) > 0) {
switch (num) {
case 1: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification(), source); int __loc_SenderID = (int)source.ReadInt32(); obj.SenderID = __loc_SenderID; break; }
case 2: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification(), source); string __loc_InviteUrl = source.ReadString(); var tmp0 = __loc_InviteUrl; if (((object)tmp0) != null)
{
obj.InviteUrl = tmp0;
}

 break; }
case 3: { if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification(), source); System.DateTime __loc_Timestamp = BclHelpers.ReadDateTime(source); obj.Timestamp = __loc_Timestamp; break; }
default: if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification(), source); source.SkipField(); break;
}
}
if (obj == null) ProtoReader.NoteObject(obj = new global::Dratavo.Friends.NotificationContracts.VoiceAcceptNotification(), source);
return obj;
}
/// <summary>
/// Writes a voice-decline notification with the same field numbers and omission rules as the accept
/// form: SenderID when non-zero, InviteUrl when non-null, Timestamp always.
/// </summary>
private static void Write(global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification obj, ProtoWriter dest) {
if (obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification)) TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.VoiceDeclineNotification), obj.GetType());
int __loc_SenderID = obj.SenderID;
if (__loc_SenderID != 0) { ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest); ProtoWriter.WriteInt32(__loc_SenderID, dest); }
string __loc_InviteUrl = obj.InviteUrl;
if (__loc_InviteUrl != null) { ProtoWriter.WriteFieldHeader(2, WireType.String, dest); ProtoWriter.WriteString(__loc_InviteUrl, dest); }
System.DateTime __loc_Timestamp = obj.Timestamp;
ProtoWriter.WriteFieldHeader(3, WireType.String, dest); BclHelpers.WriteDateTime(__loc_Timestamp, dest);
}
}
