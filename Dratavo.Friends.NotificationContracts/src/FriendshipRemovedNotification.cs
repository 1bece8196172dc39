using ProtoBuf;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Notification that indicates when a friendship has been removed
	/// </summary>
	[ProtoContract]
	public class FriendshipRemovedNotification : Contract<FriendshipRemovedNotification>
	{
		/// <summary>
		/// Gets or sets the user ID of the removed friend
		/// </summary>
		[ProtoMember(1)]
		public int FriendID { get; set; }
	}
}
