using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to a user by the Friends Service that another user has requested a voice session.
	/// </summary>
	[ProtoContract]
	public class VoiceInvitationNotification : Contract<VoiceInvitationNotification>
	{
		/// <summary>
		/// Gets or sets the user ID of the user requesting the voice session.
		/// </summary>
		[ProtoMember(1)]
		public Int32 SenderID { get; set; }

		/// <summary>
		/// Gets or sets the url to join the voice session
		/// </summary>
		[ProtoMember(2)]
		public String InviteUrl { get; set; }
		
		/// <summary>
		/// Gets or the access token generated for this client with the voice session.
		/// </summary>
		[ProtoMember(3)]
		public long AccessToken { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the notification.
        /// </summary>
        [ProtoMember(4)]
        public DateTime Timestamp { get; set; }
	}

}
