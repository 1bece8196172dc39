using ProtoBuf;
using ProtoBuf.Meta;
using System;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the Friends Service to issue a response to a client's request to send data to the 
	/// server for passing on.
	/// </summary>
	[ProtoContract]
	public class InstantMessageResponse : Contract<InstantMessageResponse>
	{
		/// <summary>
		/// Gets or sets the status of the instant message request.
		/// </summary>
		[ProtoMember(1)]
		public DeliveryStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the ID of the user the message is being sent to.
		/// </summary>
		[ProtoMember(2)]
		public Int32 RecipientID { get; set; }

		/// <summary>
		/// Gets or sets the client's unique ID of the message
		/// </summary>
		[ProtoMember(3)]
		public Guid ClientID { get; set; }

	}
}
