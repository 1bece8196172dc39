using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to a user to notify them that another user has sent them an instant message.
	/// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class InstantMessageNotification : Contract<InstantMessageNotification>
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
		/// Gets or sets the ID of the recipient of the message.
		/// </summary>
		[ProtoMember(3)]
		public Int32 RecipientID { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of the message.
		/// </summary>
		[ProtoMember(4)]
		public DateTime Timestamp { get; set; }

		/// <summary>
		/// Gets or sets the client generated message id
		/// </summary>
		[ProtoMember(5)]
		public Guid ClientID { get; set; }


		/// <summary>
		/// Gets or sets the server generated message id
		/// </summary>
		[ProtoMember(6)]
		public Guid ServerID { get; set; }


	}
}
