/*
 * Converts the join handshake and offline-message contracts to and from the protobuf wire format,
 * as overloads on one TypeModel subclass. Each Write rejects derived instances, then writes the
 * fields in field-number order, mostly skipping default values. Child objects are wrapped in
 * StartSubItem and EndSubItem around the matching Write overload. Each Read loops over field
 * headers, creates its target on the first field and registers it with NoteObject, turns enum
 * numbers back into names through explicit switches, and skips unknown fields.
 * OfflineMessageNotification holds arrays of OfflineInstantMessages and OfflineGroupMessages,
 * which hold lists of per-message notifications, so both directions recurse through those
 * overloads.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Authentication;
using Dratavo.Friends.Enums;
using Dratavo.Friends.NotificationContracts;

public sealed partial class NotificationContractsSerializer : TypeModel
{
    /// <summary>
    /// Rebuilds a JoinRequest from the current message or sub-item. With a null value the instance
    /// is created on the first field seen and registered with NoteObject before any property is
    /// set; with a non-null value the incoming fields overwrite its properties in place.
    /// </summary>
    private static JoinRequest Read(JoinRequest value, ProtoBuf.ProtoReader source)
    {
        // These enum temporaries are declared outside the loop. Each enum case assigns them before
        // copying to the property, and an unknown number throws before any assignment.
        UserConnectionStatus tmpEnum1 = default(UserConnectionStatus);
        CipherAlgorithmType tmpEnum7 = default(CipherAlgorithmType);
        int field;
        // ReadFieldHeader yields the next field number, or zero at the end of the message or
        // sub-item, which ends the loop. Fields may arrive in any order, and for scalar fields the
        // last occurrence wins.
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp1 = source.ReadInt32();
                    value.UserID = tmp1;
                    break;
                case 2:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp2 = source.ReadString();
                    // Only a non-null read replaces MachineKey, so an existing value is never
                    // cleared here.
                    if (tmp2 != null) value.MachineKey = tmp2;
                    break;
                case 3:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp3 = source.ReadString();
                    if (tmp3 != null) value.SessionID = tmp3;
                    break;
                case 4:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp4 = source.ReadInt32();
                    // Wire numbers 0 to 5 map by position onto the six statuses. Any other number,
                    // for example 6, makes ThrowEnumException throw, so the whole read fails
                    // instead of the field being ignored.
                    switch (tmp4)
                    {
                        case 0:
                            tmpEnum1 = UserConnectionStatus.Offline;
                            break;
                        case 1:
                            tmpEnum1 = UserConnectionStatus.Away;
                            break;
                        case 2:
                            tmpEnum1 = UserConnectionStatus.Online;
                            break;
                        case 3:
                            tmpEnum1 = UserConnectionStatus.InGame;
                            break;
                        case 4:
                            tmpEnum1 = UserConnectionStatus.InLoadout;
                            break;
                        case 5:
                            tmpEnum1 = UserConnectionStatus.InVoiceSession;
                            break;
                        default:
                            source.ThrowEnumException(typeof(UserConnectionStatus), tmp4);
                            break;
                    }
                    UserConnectionStatus tmp5 = tmpEnum1;
                    value.Status = tmp5;
                    break;
                case 5:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp6 = source.ReadString();
                    if (tmp6 != null) value.ClientVersion = tmp6;
                    break;
                case 6:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    // The current PublicKey is passed to AppendBytes, so a key split over repeated
                    // field-6 entries is concatenated: 4 existing bytes plus 3 incoming bytes give
                    // a 7-byte array.
                    byte[] tmp7 = ProtoBuf.ProtoReader.AppendBytes(value.PublicKey, source);
                    if (tmp7 != null) value.PublicKey = tmp7;
                    break;
                case 7:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp8 = source.ReadInt32();
                    // The wire carries the enum's declared numeric values, not positions, so the
                    // case labels are sparse. Wire 26129 becomes Aes and 0 becomes None, and any
                    // unlisted number throws.
                    switch (tmp8)
                    {
                        case 0:
                            tmpEnum7 = CipherAlgorithmType.None;
                            break;
                        case 26114:
                            tmpEnum7 = CipherAlgorithmType.Rc2;
                            break;
                        case 26625:
                            tmpEnum7 = CipherAlgorithmType.Rc4;
                            break;
                        case 26113:
                            tmpEnum7 = CipherAlgorithmType.Des;
                            break;
                        case 26115:
                            tmpEnum7 = CipherAlgorithmType.TripleDes;
                            break;
                        case 26129:
                            tmpEnum7 = CipherAlgorithmType.Aes;
                            break;
                        case 26126:
                            tmpEnum7 = CipherAlgorithmType.Aes128;
                            break;
                        case 26127:
                            tmpEnum7 = CipherAlgorithmType.Aes192;
                            break;
                        case 26128:
                            tmpEnum7 = CipherAlgorithmType.Aes256;
                            break;
                        case 24576:
                            tmpEnum7 = CipherAlgorithmType.Null;
                            break;
                        default:
                            source.ThrowEnumException(typeof(CipherAlgorithmType), tmp8);
                            break;
                    }
                    CipherAlgorithmType tmp9 = tmpEnum7;
                    value.CipherAlgorithm = tmp9;
                    break;
                case 8:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    var tmp10 = source.ReadInt32();
                    value.CipherStrength = tmp10;
                    break;
                // Unknown field numbers are skipped, so a message with extra fields still parses
                // and only the listed fields are kept.
                default:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
                    source.SkipField();
                    break;
            }
        // When the payload is empty no case runs, so an empty JoinRequest is created here. This
        // method never returns null.
        if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinRequest(), source);
        return value;
    }
    /// <summary>
    /// Writes a JoinResponse as fields 1 to 3, each only if it has something to carry, except
    /// ServerTime, which is always written.
    /// </summary>
    private static void Write(JoinResponse value, ProtoWriter dest)
    {
        Type type = value.GetType();
        // Only the exact type is accepted. A derived instance throws rather than being written
        // with only the base fields.
        if (type != typeof(JoinResponse)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(JoinResponse), type);
        JoinStatus tmpEnum1 = value.Status;
        // A Status equal to the enum's zero value is omitted. A reader then keeps whatever Status
        // the new instance starts with.
        if (tmpEnum1 != default(JoinStatus))
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            JoinStatus tmp1 = tmpEnum1;
            // Each named status writes its own numeric value, mirroring the reader's case labels.
            // A number cast into JoinStatus with no matching name reaches the default branch and
            // throws.
            switch (tmp1)
            {
                case JoinStatus.Successful:
                    ProtoBuf.ProtoWriter.WriteInt32((int)JoinStatus.Successful, dest);
                    break;
                case JoinStatus.FailedUnhandledException:
                    ProtoBuf.ProtoWriter.WriteInt32((int)JoinStatus.FailedUnhandledException, dest);
                    break;
                case JoinStatus.InvalidClientVersion:
                    ProtoBuf.ProtoWriter.WriteInt32((int)JoinStatus.InvalidClientVersion, dest);
                    break;
                case JoinStatus.InvalidSessionID:
                    ProtoBuf.ProtoWriter.WriteInt32((int)JoinStatus.InvalidSessionID, dest);
                    break;
                case JoinStatus.Timeout:
                    ProtoBuf.ProtoWriter.WriteInt32((int)JoinStatus.Timeout, dest);
                    break;
                case JoinStatus.Throttled:
                    ProtoBuf.ProtoWriter.WriteInt32((int)JoinStatus.Throttled, dest);
                    break;
                default:
                    ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp1);
                    break;
            }
        }
        DateTime tmp2 = value.ServerTime;
        // ServerTime is written unconditionally, even when it is default(DateTime). BclHelpers
        // encodes it as a length-delimited sub-message, which is why the header uses
        // WireType.String.
        ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(tmp2, dest);
        byte[] tmp3 = value.EncryptedSessionKey;
        // A null key is omitted, while an empty array is still written as a zero-length field.
        if (tmp3 != null)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            ProtoBuf.ProtoWriter.WriteBytes(tmp3, dest);
        }
    }
    /// <summary>
    /// Reads a JoinResponse using the same lazy creation, unknown-field skipping and empty-payload
    /// rule as the JoinRequest reader.
    /// </summary>
    private static JoinResponse Read(JoinResponse value, ProtoBuf.ProtoReader source)
    {
        JoinStatus tmpEnum1 = default(JoinStatus);
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinResponse(), source);
                    var tmp1 = source.ReadInt32();
                    // The case labels are the enum's own values, matching Write, so every named
                    // status survives a round trip. Numbers without a name throw.
                    switch (tmp1)
                    {
                        case (int)JoinStatus.Successful:
                            tmpEnum1 = JoinStatus.Successful;
                            break;
                        case (int)JoinStatus.FailedUnhandledException:
                            tmpEnum1 = JoinStatus.FailedUnhandledException;
                            break;
                        case (int)JoinStatus.InvalidClientVersion:
                            tmpEnum1 = JoinStatus.InvalidClientVersion;
                            break;
                        case (int)JoinStatus.InvalidSessionID:
                            tmpEnum1 = JoinStatus.InvalidSessionID;
                            break;
                        case (int)JoinStatus.Timeout:
                            tmpEnum1 = JoinStatus.Timeout;
                            break;
                        case (int)JoinStatus.Throttled:
                            tmpEnum1 = JoinStatus.Throttled;
                            break;
                        default:
                            source.ThrowEnumException(typeof(JoinStatus), tmp1);
                            break;
                    }
                    JoinStatus tmp2 = tmpEnum1;
                    value.Status = tmp2;
                    break;
                case 2:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinResponse(), source);
                    var tmp3 = ProtoBuf.BclHelpers.ReadDateTime(source);
                    value.ServerTime = tmp3;
                    break;
                case 3:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinResponse(), source);
                    // As with PublicKey, bytes from repeated field-3 entries are appended to any
                    // EncryptedSessionKey already present.
                    byte[] tmp4 = ProtoBuf.ProtoReader.AppendBytes(value.EncryptedSessionKey, source);
                    if (tmp4 != null) value.EncryptedSessionKey = tmp4;
                    break;
                default:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinResponse(), source);
                    source.SkipField();
                    break;
            }
        if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new JoinResponse(), source);
        return value;
    }
    /// <summary>
    /// Writes a group's offline messages: the group id, a count, then one nested record per
    /// message.
    /// </summary>
    private static void Write(OfflineGroupMessages value, ProtoWriter dest)
    {
        Type type = value.GetType();
        if (type != typeof(OfflineGroupMessages)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(OfflineGroupMessages), type);
        Guid tmp1 = value.GroupID;
        // Guid.Empty is left out, so a reader keeps the new instance's GroupID for it.
        if (tmp1 != Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            ProtoBuf.BclHelpers.WriteGuid(tmp1, dest);
        }
        // Count comes from the property and is written as is. It is not recomputed from Messages.
        int tmp2 = value.Count;
        if (tmp2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(tmp2, dest);
        }
        List<GroupMessageNotification> tmp3 = value.Messages;
        // A null list writes nothing. Each entry becomes its own field-3 record with its own
        // header, not a packed block. Entries must be non-null, because the nested Write calls
        // GetType on each one.
        if (tmp3 != null) for (int i3 = 0; i3 < tmp3.Count; i3++)
                {
                    GroupMessageNotification tmp4 = tmp3[i3];
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                        // StartSubItem opens a length-prefixed region and returns a token. That
                        // token must go back to EndSubItem after the nested Write, in strict
                        // nesting order, so the length can be completed.
                        SubItemToken tmp5 = ProtoBuf.ProtoWriter.StartSubItem(tmp4, dest);
                        Write(tmp4, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tmp5, dest);
                    }
                }
    }
    private static OfflineGroupMessages Read(OfflineGroupMessages value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineGroupMessages(), source);
                    var tmp1 = ProtoBuf.BclHelpers.ReadGuid(source);
                    value.GroupID = tmp1;
                    break;
                case 2:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineGroupMessages(), source);
                    var tmp2 = source.ReadInt32();
                    value.Count = tmp2;
                    break;
                case 3:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineGroupMessages(), source);
                    // tmp4 remembers the list the object already had, which later shows whether a
                    // new list had to be created.
                    List<GroupMessageNotification> tmp3 = value.Messages, tmp4 = tmp3;
                    if (tmp3 == null) tmp3 = new List<GroupMessageNotification>();
                    // The field number is kept so that TryReadFieldHeader continues only while the
                    // next header is field 3 again. Any other header is left for the outer loop.
                    int num = source.FieldNumber;
                    do
                    {
                        List<GroupMessageNotification> tmp5 = tmp3;
                        SubItemToken tmp6 = ProtoBuf.ProtoReader.StartSubItem(source);
                        // Each message is read into a fresh instance by passing null to its
                        // reader, bounded by the sub-item token.
                        GroupMessageNotification tmp7 = Read((GroupMessageNotification)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(tmp6, source);
                        tmp5.Add(tmp7);
                    }
                    while (source.TryReadFieldHeader(num));
                    // If the existing list was reused, the items were added in place and no
                    // assignment is needed. For example, 2 existing entries plus 3 read entries
                    // leave that same list holding 5. Only a newly created list is stored back.
                    List<GroupMessageNotification> tmp8 = tmp4 == tmp3 ? null : tmp3;
                    if (tmp8 != null) value.Messages = tmp8;
                    break;
                default:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineGroupMessages(), source);
                    source.SkipField();
                    break;
            }
        if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineGroupMessages(), source);
        return value;
    }
    /// <summary>
    /// Writes a friend's offline messages in the same layout as the group form, but keyed by an int
    /// FriendID that is omitted when it is 0.
    /// </summary>
    private static void Write(OfflineInstantMessages value, ProtoWriter dest)
    {
        Type type = value.GetType();
        if (type != typeof(OfflineInstantMessages)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(OfflineInstantMessages), type);
        int tmp1 = value.FriendID;
        if (tmp1 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(tmp1, dest);
        }
        int tmp2 = value.Count;
        if (tmp2 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(tmp2, dest);
        }
        List<InstantMessageNotification> tmp3 = value.Messages;
        // As with group messages, a null list writes nothing, and each entry gets its own field-3
        // header and must be non-null.
        if (tmp3 != null) for (int i3 = 0; i3 < tmp3.Count; i3++)
                {
                    InstantMessageNotification tmp4 = tmp3[i3];
                    {
                        ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
                        SubItemToken tmp5 = ProtoBuf.ProtoWriter.StartSubItem(tmp4, dest);
                        Write(tmp4, dest);
                        ProtoBuf.ProtoWriter.EndSubItem(tmp5, dest);
                    }
                }
    }
    /// <summary>
    /// Mirrors the group reader: a contiguous run of field-3 records is appended to the existing
    /// Messages list, or to a new list that is then assigned.
    /// </summary>
    private static OfflineInstantMessages Read(OfflineInstantMessages value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineInstantMessages(), source);
                    var tmp1 = source.ReadInt32();
                    value.FriendID = tmp1;
                    break;
                case 2:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineInstantMessages(), source);
                    var tmp2 = source.ReadInt32();
                    value.Count = tmp2;
                    break;
                case 3:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineInstantMessages(), source);
                    List<InstantMessageNotification> tmp3 = value.Messages, tmp4 = tmp3;
                    if (tmp3 == null) tmp3 = new List<InstantMessageNotification>();
                    // The field number bounds the do-while: the loop stops at the first header
                    // that is not field 3.
                    int num = source.FieldNumber;
                    do
                    {
                        List<InstantMessageNotification> tmp5 = tmp3;
                        SubItemToken tmp6 = ProtoBuf.ProtoReader.StartSubItem(source);
                        InstantMessageNotification tmp7 = Read((InstantMessageNotification)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(tmp6, source);
                        tmp5.Add(tmp7);
                    }
                    while (source.TryReadFieldHeader(num));
                    // A new list is assigned only when none existed. Otherwise the entries already
                    // went into the object's own list.
                    List<InstantMessageNotification> tmp8 = tmp4 == tmp3 ? null : tmp3;
                    if (tmp8 != null) value.Messages = tmp8;
                    break;
                default:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineInstantMessages(), source);
                    source.SkipField();
                    break;
            }
        if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineInstantMessages(), source);
        return value;
    }
    /// <summary>
    /// Writes one batch of offline messages: instant and group message sets as repeated sub-items,
    /// then the date range, request id, batch number and last-batch flag.
    /// </summary>
    private static void Write(OfflineMessageNotification value, ProtoWriter dest)
    {
        Type type = value.GetType();
        if (type != typeof(OfflineMessageNotification)) ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(OfflineMessageNotification), type);
        OfflineInstantMessages[] tmp1 = value.InstantMessages;
        // Null array entries are skipped, so they do not survive a round trip: an array [a, null,
        // b] reads back as the two-element array [a, b].
        if (tmp1 != null) for (int i1 = 0; i1 < tmp1.Length; i1++)
                {
                    OfflineInstantMessages tmp2 = tmp1[i1];
                    {
                        if (tmp2 != null)
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                            SubItemToken tmp3 = ProtoBuf.ProtoWriter.StartSubItem(tmp2, dest);
                            Write(tmp2, dest);
                            ProtoBuf.ProtoWriter.EndSubItem(tmp3, dest);
                        }
                    }
                }
        OfflineGroupMessages[] tmp4 = value.GroupMessages;
        if (tmp4 != null) for (int i4 = 0; i4 < tmp4.Length; i4++)
                {
                    OfflineGroupMessages tmp5 = tmp4[i4];
                    {
                        if (tmp5 != null)
                        {
                            ProtoBuf.ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
                            SubItemToken tmp6 = ProtoBuf.ProtoWriter.StartSubItem(tmp5, dest);
                            Write(tmp5, dest);
                            ProtoBuf.ProtoWriter.EndSubItem(tmp6, dest);
                        }
                    }
                }
        // MinDate and MaxDate are written unconditionally, so both are always present on the wire.
        DateTime tmp7 = value.MinDate;
        ProtoBuf.ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(tmp7, dest);
        DateTime tmp8 = value.MaxDate;
        ProtoBuf.ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
        ProtoBuf.BclHelpers.WriteDateTime(tmp8, dest);
        // Guid.Empty and a zero NotificationNumber are omitted and read back as the new instance's
        // values.
        Guid tmp9 = value.RequestID;
        if (tmp9 != Guid.Empty)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            ProtoBuf.BclHelpers.WriteGuid(tmp9, dest);
        }
        int tmp10 = value.NotificationNumber;
        if (tmp10 != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(tmp10, dest);
        }
        // Only true is written, so an absent field 7 means the reader keeps the instance's initial
        // IsLastNotification.
        bool tmp11 = value.IsLastNotification;
        if (tmp11)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(7, WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(tmp11, dest);
        }
    }
    /// <summary>
    /// Reads a batch. The two array fields are rebuilt by concatenation, so repeated runs of field
    /// 1 or field 2 grow the arrays instead of replacing them.
    /// </summary>
    private static OfflineMessageNotification Read(OfflineMessageNotification value, ProtoBuf.ProtoReader source)
    {
        int field;
        while ((field = source.ReadFieldHeader()) > 0) switch (field)
            {
                case 1:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    OfflineInstantMessages[] tmp1 = value.InstantMessages, tmp2 = tmp1;
                    // Arrays cannot grow, so the entries read here are first collected in a list,
                    // and a new array is built once the run ends.
                    List<OfflineInstantMessages> tmp3 = new List<OfflineInstantMessages>();
                    // index first holds the field number for the repeat loop. It is then reused
                    // for the length of the array that existed before.
                    int index = source.FieldNumber;
                    do
                    {
                        List<OfflineInstantMessages> tmp4 = tmp3;
                        SubItemToken tmp5 = ProtoBuf.ProtoReader.StartSubItem(source);
                        OfflineInstantMessages tmp6 = Read((OfflineInstantMessages)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(tmp5, source);
                        tmp4.Add(tmp6);
                    }
                    while (source.TryReadFieldHeader(index));
                    OfflineInstantMessages[] tmp7 = tmp2;
                    index = tmp7 == null ? 0 : tmp7.Length;
                    // Example: an existing array of 2 plus 3 read entries gives a 5-slot array,
                    // with the old items at 0–1 and the new items at 2–4. A null existing array
                    // counts as length 0 and nothing is copied from it.
                    OfflineInstantMessages[] tmp8 = new OfflineInstantMessages[index + tmp3.Count];
                    if (index != 0) tmp1.CopyTo(tmp8, 0);
                    tmp3.CopyTo(tmp8, index);
                    OfflineInstantMessages[] tmp9 = tmp8;
                    // tmp9 is a freshly built array and so never null, which means InstantMessages
                    // is always replaced by the combined array.
                    if (tmp9 != null) value.InstantMessages = tmp9;
                    break;
                case 2:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    OfflineGroupMessages[] tmp10 = value.GroupMessages, tmp11 = tmp10;
                    List<OfflineGroupMessages> tmp12 = new List<OfflineGroupMessages>();
                    // This case reuses the index declared in case 1, because all switch sections
                    // share one scope. It is assigned here before any use.
                    index = source.FieldNumber;
                    do
                    {
                        List<OfflineGroupMessages> tmp13 = tmp12;
                        SubItemToken tmp14 = ProtoBuf.ProtoReader.StartSubItem(source);
                        OfflineGroupMessages tmp15 = Read((OfflineGroupMessages)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(tmp14, source);
                        tmp13.Add(tmp15);
                    }
                    while (source.TryReadFieldHeader(index));
                    OfflineGroupMessages[] tmp16 = tmp11;
                    index = tmp16 == null ? 0 : tmp16.Length;
                    OfflineGroupMessages[] tmp17 = new OfflineGroupMessages[index + tmp12.Count];
                    if (index != 0) tmp10.CopyTo(tmp17, 0);
                    // Same concatenation as for instant messages: the old group entries keep their
                    // positions and the new ones follow them.
                    tmp12.CopyTo(tmp17, index);
                    OfflineGroupMessages[] tmp18 = tmp17;
                    if (tmp18 != null) value.GroupMessages = tmp18;
                    break;
                case 3:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    var tmp19 = ProtoBuf.BclHelpers.ReadDateTime(source);
                    value.MinDate = tmp19;
                    break;
                case 4:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    var tmp20 = ProtoBuf.BclHelpers.ReadDateTime(source);
                    value.MaxDate = tmp20;
                    break;
                case 5:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    var tmp21 = ProtoBuf.BclHelpers.ReadGuid(source);
                    value.RequestID = tmp21;
                    break;
                case 6:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    var tmp22 = source.ReadInt32();
                    value.NotificationNumber = tmp22;
                    break;
                case 7:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    var tmp23 = source.ReadBoolean();
                    value.IsLastNotification = tmp23;
                    break;
                default:
                    if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
                    source.SkipField();
                    break;
            }
        // An empty payload still produces an empty notification, so callers never receive null.
        if (value == null) ProtoBuf.ProtoReader.NoteObject(value = new OfflineMessageNotification(), source);
        return value;
    }
}
