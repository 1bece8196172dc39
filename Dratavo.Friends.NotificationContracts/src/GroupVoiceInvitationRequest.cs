using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the client to issue a request to send an invitation to a group's
	/// voice session.
	/// </summary>
	[ProtoContract]
	public class GroupVoiceInvitationRequest : Contract<GroupVoiceInvitationRequest>
	{
		/// <summary>
		/// Gets or sets the target group.
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the invitation URL provided by the server
		/// </summary>
		[ProtoMember(2)]
		public string InviteUrl { get; set; }
	}
}
