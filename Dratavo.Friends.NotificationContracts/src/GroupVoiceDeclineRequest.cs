using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract used to send a request to decline group voice.
	/// </summary>
	[ProtoContract]
	public class GroupVoiceDeclineRequest : Contract<GroupVoiceDeclineRequest>
	{
		/// <summary>
		/// Gets or sets the GroupID for the voice dialog being declined.
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the invitation URL the user is getting declined.
		/// </summary>
		[ProtoMember(2)]
		public String InviteUrl { get; set; }
	}
}
