using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the client to update the sender's unreadcount data to match the 1:1 chat conversation they have focused.
	/// </summary>
	[ProtoContract]
	public class ConversationReadRequest : Contract<ConversationReadRequest>
	{
		/// <summary>
		/// Gets or sets a unique identifier for the conversation.
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the ID of the other participant that will be marking their messages as read.
		/// </summary>
		[ProtoMember(2)]
		public Int32 FriendID { get; set; }

		/// <summary>
		/// Gets or sets a timestamp that indicates the time that the message was read by the user.
		/// </summary>
		[ProtoMember(3)]
		public DateTime Timestamp { get; set; }
	}
}
