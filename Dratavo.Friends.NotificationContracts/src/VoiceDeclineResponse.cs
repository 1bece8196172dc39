using System;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent by the Friends Service indicating the result of an attempt to decline a request for a voice session.
	/// </summary>
	[ProtoContract]
	public class VoiceDeclineResponse : Contract<VoiceDeclineResponse>
	{
		/// <summary>
		/// Gets or sets the error code associated with the request.
		/// </summary>
		[ProtoMember(1)]
		public DeliveryStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the ID of the friend this request was made to
		/// </summary>
		[ProtoMember(2)]
		public Int32 FriendID { get; set; }

		/// <summary>
		/// Gets or sets the invite URL this request was for.
		/// </summary>
		[ProtoMember(3)]
		public string InviteUrl { get; set; }

		/// <summary>
		/// Gets or sets the timestamp of the response.
		/// </summary>
		[ProtoMember(4)]
		public DateTime Timestamp { get; set; }
	}
}
