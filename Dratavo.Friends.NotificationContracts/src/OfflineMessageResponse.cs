using System;
using ProtoBuf;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Sent in response to a <see cref="OfflineMessageRequest"/> if there is a problem handling the request.
	/// </summary>
	[ProtoContract]
	public class OfflineMessageResponse : Contract<OfflineMessageResponse>
	{
		/// <summary>
		/// Gets or sets the unique ID associated with the request.
		/// </summary>
		[ProtoMember(1)]
		public Guid RequestID { get; set; }

		/// <summary>
		/// Gets or sets whether the enumeration process was successful or not.
		/// </summary>
		[ProtoMember(2)]
		public Boolean Successful { get; set; }

	}
}
