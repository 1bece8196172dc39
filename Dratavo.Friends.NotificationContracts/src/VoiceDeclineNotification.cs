using System;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract to send request to decline voice invitation.
	/// </summary>
	[ProtoContract]
	public class VoiceDeclineNotification : Contract<VoiceDeclineNotification>
	{
		/// <summary>
		/// Gets or sets the user ID of the sender
		/// </summary>
		[ProtoMember(1)]
		public Int32 SenderID { get; set; }

		/// <summary>
		/// Gets or sets the invite url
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
