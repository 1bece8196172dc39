using System;
using ProtoBuf;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
    /// <summary>
    /// Sent to the server by the client to recieve the offline messages since the their last session.
    /// </summary>
	[ProtoContract]
	public class OfflineMessageRequest : Contract<OfflineMessageRequest>
	{
		/// <summary>
		/// Gets or sets the unique ID for this request.
		/// </summary>
		[ProtoMember(1)]
		public Guid RequestID { get; set; }

        /// <summary>
        /// Gets or sets the minimum last seen date for fetching offline messages.
        /// </summary>
        [ProtoMember(2)]
		public DateTime MinDate { get; set; }

		/// <summary>
		/// Gets or sets the friendid for fetching offline messages.  
		/// Null means all instant messages should be fetched.
		/// </summary>
		[ProtoMember(3)]
		public int? FriendID { get; set; }

		/// <summary>
		/// Gets or sets the groupid for fetching offline messages.
		/// Null means all group messages should be fetched
		/// </summary>
		[ProtoMember(4)]
		public Guid? GroupID { get; set; }

		/// <summary>
		/// Gets or sets the maximum except from last seen date for fetching offline messages.
		/// Normally left null, this allows fetching messages in 'chunks' from offlinemessages.
		/// </summary>
		[ProtoMember(5)]
		public DateTime? MaxDate { get; set; }
	}
}
