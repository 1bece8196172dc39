/*
 * Serializable contract, marked for encryption, that carries one group's notification preference
 * and favorite flag together with a UTC timestamp set at construction.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
    /// <summary>
    /// Used to update group preferences for the client 
    /// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class GroupPreferenceNotification : Contract<GroupPreferenceNotification>
	{
        public GroupPreferenceNotification()
        {
			// Stamps creation time in UTC; a deserialized message that carries field 4 overwrites
			// this value.
			Timestamp = DateTime.UtcNow;
        }

        [ProtoMember(1)]
        public Guid GroupID { get; set; }

        [ProtoMember(2)]
        public NotificationPreference Preference { get; set; }

        [ProtoMember(3)]
        public bool IsFavorite { get; set; }

		[ProtoMember(4)]
		public DateTime Timestamp { get; set; }
    }
}
