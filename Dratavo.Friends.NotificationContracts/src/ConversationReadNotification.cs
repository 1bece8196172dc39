using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to the other 1:1 chat participant when the chat focused user has read their messages.
	/// </summary>
	[ProtoContract]
	public class ConversationReadNotification : Contract<ConversationReadNotification>
	{
		/// <summary>
        /// Gets or sets a unique identifier for the conversation.
		/// </summary>
		[ProtoMember(1)]
		public Guid ConversationID { get; set; }

		/// <summary>
		/// Gets or sets the ID of the participant who read the messages.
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
