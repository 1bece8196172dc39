using System;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract to send request to decline group voice invitation.
	/// </summary>
	[ProtoContract]
	public class GroupVoiceDeclineNotification : Contract<GroupVoiceDeclineNotification>
	{
		/// <summary>
		/// Gets or sets the GroupID 
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets who send the notification
		/// </summary>
		[ProtoMember(2)]
		public Int32 SenderID { get; set; }

		/// <summary>
		/// Gets or sets the invite url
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
