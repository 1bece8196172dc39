using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to a user by the Friends Service that another user has requested a voice session to a group.
	/// </summary>
	[ProtoContract]
	public class GroupVoiceInvitationNotification : Contract<GroupVoiceInvitationNotification>
	{
		/// <summary>
		/// Gets or sets the GroupID
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the requestor of the voice session.
		/// </summary>
		[ProtoMember(2)]
		public Int32 RequestorID { get; set; }
		
		/// <summary>
		/// Gets or sets the invitation URL for the user to open.
		/// </summary>
		[ProtoMember(3)]
		public String InviteUrl { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the notification.
        /// </summary>
        [ProtoMember(4)]
        public DateTime TimeStamp { get; set; }
	}

}
