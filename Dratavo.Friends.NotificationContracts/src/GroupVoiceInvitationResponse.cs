using System;
using Dratavo.SocketMessages;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent to the client by the Friends Service indicating the status of its ability to 
	/// send voice invitation data to the other user.
	/// </summary>
	[ProtoContract]
	public class GroupVoiceInvitationResponse : Contract<GroupVoiceInvitationResponse>
	{
		/// <summary>
		/// Gets or sets the status of the outgoing invitation request.
		/// </summary>
		[ProtoMember(1)]
		public DeliveryStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the ID of the group that the invitation is destined for.
		/// </summary>
		[ProtoMember(2)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the url the client should open to connect to voice.
		/// </summary>
		[ProtoMember(3)]
		public String InviteUrl { get; set; }

		/// <summary>
		/// Allows the creation of a response from a request so that callers can continue processing
		/// </summary>
		/// <param name="request"></param>
		public GroupVoiceInvitationResponse(GroupVoiceInvitationRequest request)
		{
			GroupID = request.GroupID;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public GroupVoiceInvitationResponse()
		{
		}
	}
}
