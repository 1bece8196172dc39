using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to indicate that a friendship request has been created, accepted, or rejected.
	/// </summary>
	[ProtoContract]
	public class FriendshipStatusNotification : Contract<FriendshipStatusNotification>
	{
		/// <summary>
		/// Gets or sets the new status of the friendship.
		/// </summary>
		[ProtoMember(1)]
		public FriendshipStatus Status { get; set; }
		
		/// <summary>
		/// Gets or sets the user ID of the friend.
		/// </summary>
		[ProtoMember(2)]
		public int FriendID { get; set; }

		/// <summary>
		/// Gets or sets the name of the sender
		/// </summary>
		[ProtoMember(3)]
		public String FriendName { get; set; }
	}
}
