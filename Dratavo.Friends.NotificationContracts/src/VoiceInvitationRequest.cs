using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the client to issue a request to send an invitation to another user's
	/// voice session.
	/// </summary>
	[ProtoContract]
	public class VoiceInvitationRequest : Contract<VoiceInvitationRequest>
	{
		/// <summary>
		/// Gets or sets the ID of the user the invitation is sent to.
		/// </summary>
		[ProtoMember(1)]
		public Int32 FriendID { get; set; }

		/// <summary>
		/// Gets or sets the invitation URL provided by the server
		/// </summary>
		[ProtoMember(2)]
		public string InviteUrl { get; set; }
	}
}
