using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to all users in a group when a group message is recieved.
	/// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class GroupMessageNotification : Contract<GroupMessageNotification>
	{

		/// <summary>
		/// Gets or sets the ID of the sender of the message
		/// </summary>
		[ProtoMember(1)]
		public Int32 SenderID { get; set; }


		/// <summary>
		/// Gets or sets the message delivered. Valid length <c>0-1000</c> characters.
		/// </summary>
		[ProtoMember(2)]
		public String Message { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of the message.
		/// </summary>
		[ProtoMember(3)]
		public DateTime Timestamp { get; set; }


		/// <summary>
		/// Gets or sets the ID of the UserGroup that this message was sent to
		/// </summary>
		[ProtoMember(4)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the client generated message id
		/// </summary>
		[ProtoMember(5)]
		public Guid ClientMessageID { get; set; }

		/// <summary>
		/// Gets or sets the server generated message id
		/// </summary>
		[ProtoMember(6)]
		public Guid ServerMessageID { get; set; }

	}
}
