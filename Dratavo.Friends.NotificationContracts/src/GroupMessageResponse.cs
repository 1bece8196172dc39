using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the Friends Service to issue a response to a client's request to send group data to the 
	/// server for passing on.
	/// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class GroupMessageResponse : Contract<GroupMessageResponse>
	{
		/// <summary>
		/// Gets or sets the status
		/// </summary>
		[ProtoMember(1)]
		public DeliveryStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the ID of the UserGroup that this message is destined for.
		/// </summary>
		[ProtoMember(2)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the name of the UserGroup that thismessage is destined for.
		/// To be populated with data for message logs.
		/// </summary>
		[ProtoMember(3)]
		public string GroupName { get; set; }

		/// <summary>
		/// Gets or sets the client unique ID so multi-client messages can fan out to all clients, but only one displays it.
		/// </summary>
		[ProtoMember(4)]
		public Guid ClientID { get; set; }

		/// <summary>
		/// Gets or sets the client display value for display in UIs, if blank clients should look up IDs. To be populated
		/// with data for message logs.
		/// </summary>
		[ProtoMember(5)]
		public string ClientName { get; set; }

		/// <summary>
		/// Allows the response to be created from a request, including the routing data
		/// </summary>
		/// <param name="req"></param>
		public GroupMessageResponse(GroupMessageRequest req)
		{
			GroupID = req.GroupID;
			ClientID = req.ClientID;
			ClientName = req.ClientName;
			GroupName = req.GroupName;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public GroupMessageResponse()
		{
		}
	}
}
