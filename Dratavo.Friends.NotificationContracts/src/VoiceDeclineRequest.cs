using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract used to send a request to decline voice.
	/// </summary>
	[ProtoContract]
	public class VoiceDeclineRequest : Contract<VoiceDeclineRequest>
	{
		/// <summary>
		/// Gets or sets the ID of the user initiating the voice session;
		/// </summary>
		[ProtoMember(1)]
		public Int32 FriendID { get; set; }

		/// <summary>
		/// Gets or sets the invitation URL the user is getting declined.
		/// </summary>
		[ProtoMember(2)]
		public String InviteUrl { get; set; }
	}
}
