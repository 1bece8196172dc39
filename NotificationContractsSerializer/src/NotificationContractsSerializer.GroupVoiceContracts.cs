/*
 * Converts a set of group and group-voice notification contracts to and from the protocol buffers
 * wire format, using protobuf-net's ProtoReader and ProtoWriter through static Read and Write
 * overloads that are chosen by contract type. Each Read loops over field headers and dispatches on
 * the field number. If the caller passed no object, it creates and registers one on the first
 * field, and it skips fields it does not know, so it never returns null. Each Write first rejects
 * any runtime subtype, then emits fields in ascending number order and leaves out fields that hold
 * their default value; the DateTime timestamp fields are the exception and are written
 * unconditionally. The field numbers and enum wire values in each Write must stay identical to
 * those in the matching Read, or a round-tripped message loses or misassigns data.
 * GroupNotification's two dictionary properties are read as repeated key/value sub-messages
 * through the KeyValuePair Read overloads it calls.
 */
using System;
using ProtoBuf.Meta;

public sealed partial class NotificationContractsSerializer : TypeModel
{
    /// <summary>
    /// Merges a GroupNotification message from source into obj, or into a new instance when obj is
    /// null, and returns that instance. Fields present in the data overwrite the matching
    /// properties and absent fields leave them untouched, so passing an existing object performs a
    /// merge, not a reset. A scalar field that appears twice simply overwrites, so the last
    /// occurrence wins.
    /// </summary>
    private static global::Dratavo.Friends.NotificationContracts.GroupNotification Read(global::Dratavo.Friends.NotificationContracts.GroupNotification obj, global::ProtoBuf.ProtoReader source)
    {
        // The three enum results live outside the loop and start at their defaults; each is set
        // only when its field is decoded and is then copied onto the object.
        global::Dratavo.Friends.Enums.GroupRole tmp7 =default(global::Dratavo.Friends.Enums.GroupRole);
        global::Dratavo.Friends.Enums.GroupType tmp9 =default(global::Dratavo.Friends.Enums.GroupType);
        global::Dratavo.Friends.Enums.GroupStatus tmp16 =default(global::Dratavo.Friends.Enums.GroupStatus);
        int num;
        // ReadFieldHeader yields the next field number, and zero or less once the message or the
        // current sub-item is exhausted, which ends the loop.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            // Shared holder for every string field; each string case assigns it from ReadString
            // before testing it, so no value leaks between cases.
            string tmp4;
            switch(num)
            {
                case 1:
                    
                    // The instance is created lazily, on whichever field arrives first, so that a
                    // caller-supplied obj is reused instead of replaced. NoteObject registers the
                    // new instance with the reader before any of its properties are assigned.
                    // Every case repeats this guard because any field, including an unknown one,
                    // may be the first in the stream.
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp2 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                        obj = tmp2;
                    }
                    tmp4 = source.ReadString();
                    // Only a non-null result replaces GroupTitle, so a null from the reader keeps
                    // whatever value obj already held.
                    if(tmp4 != null)
                    {
                        obj.GroupTitle = tmp4;
                    }
                    break;
                case 2:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp5 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp5, source);
                        obj = tmp5;
                    }
                    tmp4 = source.ReadString();
                    if(tmp4 != null)
                    {
                        // GroupAvatar follows the same keep-on-null rule as GroupTitle.
                        obj.GroupAvatar = tmp4;
                    }
                    break;
                case 3:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp6 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp6, source);
                        obj = tmp6;
                    }
                    // Reads the GUID in protobuf-net's BCL Guid sub-message layout, which must
                    // match the BclHelpers.WriteGuid format used when the message was written.
                    obj.GroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 4:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp8 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp8, source);
                        obj = tmp8;
                    }
                    // ParentGroupID and RootGroupID in the next case use the same GUID encoding as
                    // GroupID; only field numbers 4 and 5 tell them apart, so swapping those
                    // numbers silently swaps the two IDs.
                    obj.ParentGroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 5:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp10 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp10, source);
                        obj = tmp10;
                    }
                    obj.RootGroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 6:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp11 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp11, source);
                        obj = tmp11;
                    }
                    tmp4 = source.ReadString();
                    if(tmp4 != null)
                    {
                        // VoiceSessionCode and MessageOfTheDay in the next case keep their
                        // previous value when the reader returns null.
                        obj.VoiceSessionCode = tmp4;
                    }
                    break;
                case 7:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp12 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp12, source);
                        obj = tmp12;
                    }
                    tmp4 = source.ReadString();
                    if(tmp4 != null)
                    {
                        obj.MessageOfTheDay = tmp4;
                    }
                    break;
                case 8:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp13 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp13, source);
                        obj = tmp13;
                    }
                    // Role values on the wire are not consecutive: 0, 100, 200, 300, 400 and 1000
                    // map to None, Associate, Member, Mod, Leader and Banned. For example, a wire
                    // value of 300 sets GroupAccessLevel to Mod, while 250 or 500 matches no case
                    // and goes to ThrowEnumException. Adding a role requires a new case here with
                    // its exact wire value.
                    int tmp14 = source.ReadInt32();
                    switch (tmp14)
                    {
                        case 0: tmp7 = global::Dratavo.Friends.Enums.GroupRole.None; break;
                        case 100: tmp7 = global::Dratavo.Friends.Enums.GroupRole.Associate; break;
                        case 200: tmp7 = global::Dratavo.Friends.Enums.GroupRole.Member; break;
                        case 300: tmp7 = global::Dratavo.Friends.Enums.GroupRole.Mod; break;
                        case 400: tmp7 = global::Dratavo.Friends.Enums.GroupRole.Leader; break;
                        case 1000: tmp7 = global::Dratavo.Friends.Enums.GroupRole.Banned; break;
                        default: source.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupRole), tmp14); break;
                    }
                    obj.GroupAccessLevel = tmp7;
                    break;
                case 9:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp15 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp15, source);
                        obj = tmp15;
                    }
                    // GroupType uses consecutive wire values: 0 is Public, 1 is Private and 2 is
                    // Secret. Any other value, such as 3, goes to ThrowEnumException.
                    int tmp17 = source.ReadInt32();
                    switch (tmp17)
                    {
                        case 0: tmp9 = global::Dratavo.Friends.Enums.GroupType.Public; break;
                        case 1: tmp9 = global::Dratavo.Friends.Enums.GroupType.Private; break;
                        case 2: tmp9 = global::Dratavo.Friends.Enums.GroupType.Secret; break;
                        default: source.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupType), tmp17); break;
                    }
                    obj.GroupType = tmp9;
                    break;
                case 10:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp18 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp18, source);
                        obj = tmp18;
                    }
                    // DisplayOrder is a plain varint int32 with no range check, so negative and
                    // very large orders are stored exactly as received.
                    obj.DisplayOrder = source.ReadInt32();
                    break;
                case 11:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp19 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp19, source);
                        obj = tmp19;
                    }
                    // MetaDataOnly is a varint flag decoded by ReadBoolean; like the other scalars
                    // it overwrites any earlier value on obj.
                    obj.MetaDataOnly = source.ReadBoolean();
                    break;
                case 12:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp20 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp20, source);
                        obj = tmp20;
                    }
                    // tmp21 is the dictionary that entries are added to, and tmp22 remembers the
                    // reference that was on obj before reading. When the property is null, a fresh
                    // dictionary is created here and is only attached to obj after the loop.
                    global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupPermissions, int> tmp21 = obj.GroupPermissions;
                    global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupPermissions, int> tmp22 = tmp21;
                    if(tmp21 == null)
                    {
                        tmp21 = new global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupPermissions, int>();
                    }
                    // Captures this field's number, 12, so the do/while keeps consuming entries as
                    // long as the very next header is again field 12. Each such header is one map
                    // entry. The first header was already consumed by the outer loop, which is why
                    // the body runs once before TryReadFieldHeader is tested.
                    int num23 = source.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupPermissions, int> tmp24 = tmp21;
                        // Each entry starts as a pair of default permission key and zero count,
                        // which is handed to the matching Read overload as its starting value.
                        global::Dratavo.Friends.Enums.GroupPermissions tmp25 = default(global::Dratavo.Friends.Enums.GroupPermissions);
                        int tmp26 = default(int);
                        global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int> tmp27 = new global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int>(tmp25, tmp26);
                        global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int> tmp28 = tmp27;
                        // StartSubItem enters the length-delimited entry and returns a token,
                        // which EndSubItem uses to check that the reader stopped exactly at the
                        // entry's boundary. The two calls must stay paired around the inner Read,
                        // or the outer stream position is lost.
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int> tmp29 = Read(tmp28, source);
                        // After the entry closes, the pair is added through
                        // ICollection<KeyValuePair>.Add, which on Dictionary throws
                        // ArgumentException if the key is already present. A permission repeated
                        // in the data, or one already in an existing dictionary on obj, therefore
                        // fails the whole read.
                        global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                        ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupPermissions, int>>)tmp24).Add(tmp29);
                    } while (source.TryReadFieldHeader(num23));
                    // Writes the dictionary back only when a new one was created. Example: with
                    // obj.GroupPermissions null, tmp22 is null and tmp21 is the new dictionary,
                    // ReferenceEquals is false, and the new dictionary is assigned. With an
                    // existing dictionary D, both references are D, tmp22 becomes null and the
                    // setter is skipped, because D already holds the added entries.
                    tmp22 = object.ReferenceEquals(tmp22, tmp21) ? null : tmp21;
                    if(tmp22 != null)
                    {
                        obj.GroupPermissions = tmp22;
                    }
                    break;
                case 13:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp30 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp30, source);
                        obj = tmp30;
                    }
                    // GroupRoleNames follows the field-12 pattern: it merges into the existing
                    // dictionary or builds a new one, reads consecutive field-13 entries as
                    // sub-messages, and assigns the property only if it created the dictionary.
                    global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupRole, string> tmp31 = obj.GroupRoleNames;
                    global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupRole, string> tmp32 = tmp31;
                    if(tmp31 == null)
                    {
                        tmp31 = new global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupRole, string>();
                    }
                    int num33 = source.FieldNumber;
                    do
                    {
                        global::System.Collections.Generic.Dictionary<global::Dratavo.Friends.Enums.GroupRole, string> tmp34 = tmp31;
                        // The starting pair is default(KeyValuePair), that is the default role
                        // with a null name, and it is passed to the role-name Read overload.
                        global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupRole, string> tmp35 = default(global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupRole, string>);
                        global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupRole, string> tmp36 = tmp35;
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupRole, string> tmp37 = Read(tmp36, source);
                        // Role keys that repeat raise ArgumentException from the dictionary's
                        // ICollection Add, exactly as permission keys do in field 12.
                        global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                        ((global::System.Collections.Generic.ICollection<global::System.Collections.Generic.KeyValuePair<global::Dratavo.Friends.Enums.GroupRole, string>>)tmp34).Add(tmp37);
                    } while (source.TryReadFieldHeader(num33));
                    tmp32 = object.ReferenceEquals(tmp32, tmp31) ? null : tmp31;
                    if(tmp32 != null)
                    {
                        obj.GroupRoleNames = tmp32;
                    }
                    break;
                case 14:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp38 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp38, source);
                        obj = tmp38;
                    }
                    // Fields 14, 15 and 17 are plain varint flags that overwrite their properties
                    // whenever present.
                    obj.AllowTemporaryChildGroups = source.ReadBoolean();
                    break;
                case 15:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp39 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp39, source);
                        obj = tmp39;
                    }
                    obj.ForcePushToTalk = source.ReadBoolean();
                    break;
                case 16:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp40 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp40, source);
                        obj = tmp40;
                    }
                    // GroupStatus accepts only wire values 0 (Open) and 1 (Locked); a value such
                    // as 2 goes to ThrowEnumException.
                    int tmp41 = source.ReadInt32();
                    switch (tmp41)
                    {
                        case 0: tmp16 = global::Dratavo.Friends.Enums.GroupStatus.Open; break;
                        case 1: tmp16 = global::Dratavo.Friends.Enums.GroupStatus.Locked; break;
                        default: source.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.GroupStatus), tmp41); break;
                    }
                    obj.Status = tmp16;
                    break;
                case 17:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp42 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp42, source);
                        obj = tmp42;
                    }
                    obj.IsDefaultChannel = source.ReadBoolean();
                    break;
                // Unknown field numbers still create the instance, and SkipField then discards the
                // value according to its wire type, so messages that carry extra fields stay
                // readable.
                default:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupNotification tmp43 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp43, source);
                        obj = tmp43;
                    }
                    source.SkipField();
                    break;
            }
        }

        // Reached when no field was read and no obj was passed, for example for a zero-length
        // message. A default instance is created and registered so that the return value is never
        // null.
        if (obj == null)
        {
            global::Dratavo.Friends.NotificationContracts.GroupNotification tmp44 = new global::Dratavo.Friends.NotificationContracts.GroupNotification();
            global::ProtoBuf.ProtoReader.NoteObject(tmp44, source);
            obj = tmp44;
        }
        return obj;
    }
    /// <summary>
    /// Writes a GroupPreferenceNotification as fields 1 to 4, in the same numbering that its Read
    /// overload expects.
    /// </summary>
    private static void Write(global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification obj, global::ProtoBuf.ProtoWriter dest)
    {
        // Rejects an instance whose runtime type is a subclass, because this method writes only
        // the exact type's four fields and a subclass's extra state would not survive.
        if(obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification), obj.GetType());

        global::System.Guid tmp2 = obj.GroupID;
        // Guid.Empty is not written at all, and the reader then leaves GroupID untouched on its
        // target object.
        if(tmp2 != (global::System.Guid.Empty))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp2, dest);
        }
        else
        {
        }
        global::Dratavo.Friends.Enums.NotificationPreference tmp3 = obj.Preference;
        // All is the omitted default value. Other values reach the switch, which writes the
        // member's numeric value. The reader maps wire 1 and 2 back to Friends and None, so those
        // members must keep the numeric values 1 and 2. An undefined value, for example one cast
        // from an unchecked int, is passed to ThrowEnumException.
        if(tmp3 != global::Dratavo.Friends.Enums.NotificationPreference.All)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            switch (tmp3)
            {
                case global::Dratavo.Friends.Enums.NotificationPreference.All:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.Enums.NotificationPreference.All, dest);
                    break;
                case global::Dratavo.Friends.Enums.NotificationPreference.Friends:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.Enums.NotificationPreference.Friends, dest);
                    break;
                case global::Dratavo.Friends.Enums.NotificationPreference.None:
                    global::ProtoBuf.ProtoWriter.WriteInt32((int)global::Dratavo.Friends.Enums.NotificationPreference.None, dest);
                    break;
                default:
                    global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, tmp3);
                    break;
            }
        }
        else
        {
        }
        // IsFavorite is written only when true; a false value is represented by the field's
        // absence.
        bool tmp4 = obj.IsFavorite;
        if(tmp4)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteBoolean(tmp4, dest);
        }
        else
        {
        }
        // Timestamp has no default check, so field 4 appears in every written message, even for
        // default(DateTime). BclHelpers encodes it in the BCL DateTime layout that ReadDateTime
        // expects.
        global::System.DateTime tmp5 = obj.Timestamp;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
        global::ProtoBuf.BclHelpers.WriteDateTime(tmp5, dest);
    }
    /// <summary>
    /// Uses the same merge-or-create reading as GroupNotification. Fields that are missing from the
    /// data leave the corresponding properties as they were on obj.
    /// </summary>
    private static global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification Read(global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification obj, global::ProtoBuf.ProtoReader source)
    {
        global::Dratavo.Friends.Enums.NotificationPreference tmp5 =default(global::Dratavo.Friends.Enums.NotificationPreference);
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification tmp2 = new global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                        obj = tmp2;
                    }
                    // Decodes the GUID that Write emits only when it is not Guid.Empty.
                    obj.GroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 2:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification tmp3 = new global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp3, source);
                        obj = tmp3;
                    }
                    // Example: wire value 1 sets Preference to Friends, and wire 0 sets it back to
                    // All when a sender wrote it explicitly. A value of 3 matches no case and goes
                    // to ThrowEnumException.
                    int tmp6 = source.ReadInt32();
                    switch (tmp6)
                    {
                        case 0: tmp5 = global::Dratavo.Friends.Enums.NotificationPreference.All; break;
                        case 1: tmp5 = global::Dratavo.Friends.Enums.NotificationPreference.Friends; break;
                        case 2: tmp5 = global::Dratavo.Friends.Enums.NotificationPreference.None; break;
                        default: source.ThrowEnumException(typeof(global::Dratavo.Friends.Enums.NotificationPreference), tmp6); break;
                    }
                    obj.Preference = tmp5;
                    break;
                case 3:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification tmp7 = new global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp7, source);
                        obj = tmp7;
                    }
                    // Field 3 arrives only when the writer's IsFavorite was true, so an absent
                    // field leaves the property as it already was.
                    obj.IsFavorite = source.ReadBoolean();
                    break;
                case 4:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification tmp8 = new global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp8, source);
                        obj = tmp8;
                    }
                    // The Timestamp decode mirrors the BclHelpers.WriteDateTime call in the
                    // matching Write.
                    obj.Timestamp = global::ProtoBuf.BclHelpers.ReadDateTime(source);
                    break;
                default:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification tmp9 = new global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp9, source);
                        obj = tmp9;
                    }
                    // Field numbers other than 1 to 4 are skipped, after the instance has been
                    // created.
                    source.SkipField();
                    break;
            }
        }

        // An empty message with no obj yields a freshly registered default instance.
        if (obj == null)
        {
            global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification tmp10 = new global::Dratavo.Friends.NotificationContracts.GroupPreferenceNotification();
            global::ProtoBuf.ProtoReader.NoteObject(tmp10, source);
            obj = tmp10;
        }
        return obj;
    }
    /// <summary>
    /// Writes a GroupVoiceDeclineNotification with GroupID, SenderID, InviteUrl and TimeStamp as
    /// fields 1 to 4.
    /// </summary>
    private static void Write(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification obj, global::ProtoBuf.ProtoWriter dest)
    {
        // The exact-type check keeps subclasses from being written with only this type's four
        // fields.
        if(obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification), obj.GetType());

        global::System.Guid tmp2 = obj.GroupID;
        if(tmp2 != (global::System.Guid.Empty))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp2, dest);
        }
        else
        {
        }
        int tmp3 = obj.SenderID;
        // A SenderID of zero is omitted. A negative ID is written as a plain varint int32, which
        // occupies ten bytes on the wire because the sign is extended to 64 bits.
        if(tmp3 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(tmp3, dest);
        }
        else
        {
        }
        string tmp4 = obj.InviteUrl;
        // Only null is omitted. An empty InviteUrl is still written as a zero-length field, so the
        // reader sets an empty string and does not leave the old value.
        if(tmp4 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(tmp4, dest);
        }
        else
        {
        }
        // TimeStamp is written unconditionally, like Timestamp in GroupPreferenceNotification.
        global::System.DateTime tmp5 = obj.TimeStamp;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
        global::ProtoBuf.BclHelpers.WriteDateTime(tmp5, dest);
    }
    /// <summary>
    /// Reads fields 1 to 4 into a GroupVoiceDeclineNotification, creating and registering the
    /// object on the first field if obj is null. The numbers here must match the Write above.
    /// </summary>
    private static global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification Read(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification obj, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification tmp2 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                        obj = tmp2;
                    }
                    obj.GroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 2:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification tmp3 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp3, source);
                        obj = tmp3;
                    }
                    // SenderID is decoded as a varint int32, so the ten-byte form of a negative ID
                    // comes back as the same negative value.
                    obj.SenderID = source.ReadInt32();
                    break;
                case 3:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification tmp4 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp4, source);
                        obj = tmp4;
                    }
                    // A non-null result replaces InviteUrl; a null keeps the current value.
                    string tmp5 = source.ReadString();
                    if(tmp5 != null)
                    {
                        obj.InviteUrl = tmp5;
                    }
                    break;
                case 4:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification tmp6 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp6, source);
                        obj = tmp6;
                    }
                    // Decodes the TimeStamp that Write emits in every message.
                    obj.TimeStamp = global::ProtoBuf.BclHelpers.ReadDateTime(source);
                    break;
                default:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification tmp7 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp7, source);
                        obj = tmp7;
                    }
                    // Unrecognised fields are discarded so that extra sender data does not break
                    // the read.
                    source.SkipField();
                    break;
            }
        }

        // Covers an input with no fields at all, so the caller always receives an instance.
        if (obj == null)
        {
            global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification tmp8 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineNotification();
            global::ProtoBuf.ProtoReader.NoteObject(tmp8, source);
            obj = tmp8;
        }
        return obj;
    }
    /// <summary>
    /// The decline request carries only GroupID and InviteUrl, as fields 1 and 2, and has no
    /// timestamp. Both fields are omitted when they hold their defaults, so an all-default request
    /// writes zero bytes.
    /// </summary>
    private static void Write(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest obj, global::ProtoBuf.ProtoWriter dest)
    {
        // Subclasses are rejected for the same reason as in the notification writers.
        if(obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest), obj.GetType());

        global::System.Guid tmp2 = obj.GroupID;
        if(tmp2 != (global::System.Guid.Empty))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp2, dest);
        }
        else
        {
        }
        string tmp3 = obj.InviteUrl;
        if(tmp3 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(tmp3, dest);
        }
        else
        {
        }
    }
    /// <summary>
    /// In this contract field 2 is InviteUrl, whereas in the decline notification field 2 is
    /// SenderID, so the two contracts cannot share a reader. An all-default request that was
    /// written as zero bytes reads back through the final null check as a new instance.
    /// </summary>
    private static global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest Read(global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest obj, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest tmp2 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                        obj = tmp2;
                    }
                    obj.GroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 2:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest tmp3 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp3, source);
                        obj = tmp3;
                    }
                    // A non-null string replaces InviteUrl.
                    string tmp4 = source.ReadString();
                    if(tmp4 != null)
                    {
                        obj.InviteUrl = tmp4;
                    }
                    break;
                default:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest tmp5 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp5, source);
                        obj = tmp5;
                    }
                    // Unknown fields are skipped after the object has been ensured.
                    source.SkipField();
                    break;
            }
        }

        // With no fields and no obj, a registered default instance is returned.
        if (obj == null)
        {
            global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest tmp6 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceDeclineRequest();
            global::ProtoBuf.ProtoReader.NoteObject(tmp6, source);
            obj = tmp6;
        }
        return obj;
    }
    /// <summary>
    /// The invitation notification uses the decline notification's layout, except that field 2
    /// holds RequestorID: GroupID, RequestorID, InviteUrl and TimeStamp as fields 1 to 4.
    /// </summary>
    private static void Write(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification obj, global::ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification), obj.GetType());

        global::System.Guid tmp2 = obj.GroupID;
        // An empty GroupID is left out, and the reader then keeps whatever GroupID its target
        // already has.
        if(tmp2 != (global::System.Guid.Empty))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp2, dest);
        }
        else
        {
        }
        int tmp3 = obj.RequestorID;
        // A RequestorID of zero is omitted; negative values take the ten-byte varint form.
        if(tmp3 != default(int))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
            global::ProtoBuf.ProtoWriter.WriteInt32(tmp3, dest);
        }
        else
        {
        }
        string tmp4 = obj.InviteUrl;
        // A null InviteUrl is omitted, and an empty one is written as a zero-length string.
        if(tmp4 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(tmp4, dest);
        }
        else
        {
        }
        // TimeStamp is always present as field 4.
        global::System.DateTime tmp5 = obj.TimeStamp;
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
        global::ProtoBuf.BclHelpers.WriteDateTime(tmp5, dest);
    }
    /// <summary>
    /// Reads the invitation notification field by field, with the same lazy creation and skip
    /// handling as the other readers. Field 2 here fills RequestorID.
    /// </summary>
    private static global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification Read(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification obj, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification tmp2 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                        obj = tmp2;
                    }
                    obj.GroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 2:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification tmp3 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp3, source);
                        obj = tmp3;
                    }
                    // RequestorID is decoded as a varint int32, matching WriteInt32 on the writer
                    // side.
                    obj.RequestorID = source.ReadInt32();
                    break;
                case 3:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification tmp4 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp4, source);
                        obj = tmp4;
                    }
                    // The keep-on-null rule applies to InviteUrl here as well.
                    string tmp5 = source.ReadString();
                    if(tmp5 != null)
                    {
                        obj.InviteUrl = tmp5;
                    }
                    break;
                case 4:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification tmp6 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp6, source);
                        obj = tmp6;
                    }
                    // TimeStamp uses the BCL DateTime layout, matching the writer.
                    obj.TimeStamp = global::ProtoBuf.BclHelpers.ReadDateTime(source);
                    break;
                default:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification tmp7 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp7, source);
                        obj = tmp7;
                    }
                    // Skips field numbers this contract does not define.
                    source.SkipField();
                    break;
            }
        }

        // Guarantees a non-null result for empty input.
        if (obj == null)
        {
            global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification tmp8 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationNotification();
            global::ProtoBuf.ProtoReader.NoteObject(tmp8, source);
            obj = tmp8;
        }
        return obj;
    }
    /// <summary>
    /// The invitation request has the same two-field layout as the decline request: GroupID as
    /// field 1 and InviteUrl as field 2, with no timestamp.
    /// </summary>
    private static void Write(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest obj, global::ProtoBuf.ProtoWriter dest)
    {
        if(obj.GetType() != typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest), obj.GetType());

        global::System.Guid tmp2 = obj.GroupID;
        // Guid.Empty is not written.
        if(tmp2 != (global::System.Guid.Empty))
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.BclHelpers.WriteGuid(tmp2, dest);
        }
        else
        {
        }
        string tmp3 = obj.InviteUrl;
        // A null InviteUrl is not written, so a request with an empty GroupID and a null URL
        // produces no bytes.
        if(tmp3 != null)
        {
            global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
            global::ProtoBuf.ProtoWriter.WriteString(tmp3, dest);
        }
        else
        {
        }
    }
    /// <summary>
    /// Reads the two request fields back. An empty input, such as a request written with only
    /// default values, returns a new registered instance.
    /// </summary>
    private static global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest Read(global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest obj, global::ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch(num)
            {
                case 1:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest tmp2 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp2, source);
                        obj = tmp2;
                    }
                    obj.GroupID = global::ProtoBuf.BclHelpers.ReadGuid(source);
                    break;
                case 2:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest tmp3 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp3, source);
                        obj = tmp3;
                    }
                    // InviteUrl is replaced only by a non-null string.
                    string tmp4 = source.ReadString();
                    if(tmp4 != null)
                    {
                        obj.InviteUrl = tmp4;
                    }
                    break;
                default:
                    
                    if (obj == null)
                    {
                        global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest tmp5 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest();
                        global::ProtoBuf.ProtoReader.NoteObject(tmp5, source);
                        obj = tmp5;
                    }
                    // Any field other than 1 or 2 is skipped according to its wire type.
                    source.SkipField();
                    break;
            }
        }

        // Creates and registers the instance when the message held no fields and no obj was
        // passed.
        if (obj == null)
        {
            global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest tmp6 = new global::Dratavo.Friends.NotificationContracts.GroupVoiceInvitationRequest();
            global::ProtoBuf.ProtoReader.NoteObject(tmp6, source);
            obj = tmp6;
        }
        return obj;
    }
}
