using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the client to the Friends Service to issue a request to send data to the 
	/// server for passing on.
	/// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class GroupMessageRequest : Contract<GroupMessageRequest>
	{
		/// <summary>
		/// Gets or sets the ID of the UserGroup that this message is destined for.
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the name of the UserGroup that this message is destined for.
		/// To be populated with data for message logs. Only populated for outgoing requests.
		/// </summary>
		[ProtoMember(2)]
		public String GroupName { get; set; }

		/// <summary>
		/// Gets or sets the client unique ID so multi-client messages can fan out to all clients, but only one displays it.
		/// </summary>
		[ProtoMember(3)]
		public Guid ClientID { get; set; }

		/// <summary>
		/// Gets or sets the client display value for display in UIs, if blank clients should look up IDs. To be populated
		/// with data for message logs.
		/// </summary>
		[ProtoMember(4)]
		public string ClientName { get; set; }

		/// <summary>
		/// Gets or sets the Message to be sent to the other user. Valid length <c>0-1000</c> characters.
		/// </summary>
		[ProtoMember(5)]
		public String Message { get; set; }
	}
}
