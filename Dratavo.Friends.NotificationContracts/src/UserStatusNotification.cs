using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using System;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Notification informing a client of a Friend change
	/// </summary>
	[ProtoContract]
	public class UserStatusNotification : Contract<UserStatusNotification>
	{
		/// <summary>
		/// Gets or sets the unique id of the user who changed status
		/// </summary>
		[ProtoMember(1)]
		public Int32 UserID { get; set; }

		/// <summary>
		/// Gets or sets the new status of the user.
		/// </summary>
		[ProtoMember(2)]
		public UserConnectionStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the custom status message for the user
		/// </summary>
		[ProtoMember(3)]
		public String CustomStatusMessage { get; set; }
	}
}
