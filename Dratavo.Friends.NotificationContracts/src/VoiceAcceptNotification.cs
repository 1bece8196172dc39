using System;
using Dratavo.Friends.Enums;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to a user by the Friends Service that the other user you requested
	/// a voice session with has accepted your invitation.
	/// </summary>
	[ProtoContract]
	public class VoiceAcceptNotification : Contract<VoiceAcceptNotification>
	{
		/// <summary>
		/// Gets or sets the user ID of the sender
		/// </summary>
		[ProtoMember(1)]
		public Int32 SenderID { get; set; }

		/// <summary>
		/// Gets or sets address to connect to.
		/// </summary>
		[ProtoMember(2)]
		public String InviteUrl { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of the notification.
		/// </summary>
		[ProtoMember(3)]
		public DateTime Timestamp { get; set; }
	}
}
