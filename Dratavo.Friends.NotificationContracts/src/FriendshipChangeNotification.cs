using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Notifies ChatManager that a friendship has been updated with new information
	/// </summary>
	[ProtoContract]
	public class FriendshipChangeNotification : Contract<FriendshipChangeNotification>
	{
		/// <summary>
		/// Gets or sets the friendship that has been changed
		/// </summary>
		[ProtoMember(1)]
		public FriendshipContract Friendship { get; set; }
	}
}
