using ProtoBuf;
using ProtoBuf.Meta;
using System;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the client to the Friends Service to issue a request to send data to the 
	/// server for passing on.
	/// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class InstantMessageRequest : Contract<InstantMessageRequest>
	{
		/// <summary>
		/// Gets or sets the ID of the user the message is being sent to.
		/// </summary>
		[ProtoMember(1)]
		public Int32 FriendID { get; set; }

		/// <summary>
		/// Gets or sets the Message to be sent to the other user.
		/// </summary>
		[ProtoMember(2)]
		public String Message { get; set; }

		/// <summary>
		/// Gets or sets the client's unique ID of the message
		/// </summary>
		[ProtoMember(3)]
		public Guid ClientID { get; set; }
	}
}
