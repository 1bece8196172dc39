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
	public class VoiceInvitationResponse : Contract<VoiceInvitationResponse>
	{
		/// <summary>
		/// Gets or sets the status of the outgoing invitation request.
		/// </summary>
		[ProtoMember(1)]
		public DeliveryStatus Status { get; set; }
	}
}
