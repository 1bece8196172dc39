using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract to send across the client/server communication link to let ChatManager
	/// know about updates, additions, and removals from the user's Dratavo network.
	/// </summary>
	[ProtoContract]
	public class UserChangeNotification : Contract<UserChangeNotification>
	{
		/// <summary>
		/// Gets or sets the user that has been updated
		/// </summary>
		[ProtoMember(1)]
		public UserContract User { get; set; }
	}
}
