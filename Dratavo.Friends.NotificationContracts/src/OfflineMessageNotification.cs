using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
    /// <summary>
    /// Sent to the user when requesting for the missed messages since their last session.
    /// </summary>
	[ProtoContract]
	[EncryptedContract]
	public class OfflineMessageNotification : Contract<OfflineMessageNotification>
    {
		/// <summary>
		/// Gets and sets the instant messages, grouped by friend.
		/// </summary>
		[ProtoMember(1)]
		public OfflineInstantMessages[] InstantMessages
		{
			get { return _instantMessages; }
			set { _instantMessages = value; }
		}

		/// <summary>
		/// Gets and sets the group messages, grouped by group.
		/// </summary>
		[ProtoMember(2)]
		public OfflineGroupMessages[] GroupMessages
		{
			get { return _groupMessages; }
			set { _groupMessages = value; }
		}

		/// <summary>
		/// Gets or sets the EarliestEntryDate in this notification.
		/// </summary>
		[ProtoMember(3)]
		public DateTime MinDate { get; set; }

		/// <summary>
		/// Gets or sets the LatestEntryDate in this notification
		/// </summary>
		[ProtoMember(4)]
		public DateTime MaxDate { get; set; }

		/// <summary>
		/// Gets or sets the unique ID of the request.
		/// </summary>
		[ProtoMember(5)]
		public Guid RequestID { get; set; }

		/// <summary>
		/// Gets or sets the NotificationNumberInThisRequest of this notification
		/// </summary>
		[ProtoMember(6)]
		public int NotificationNumber { get; set; }
		
		/// <summary>
		/// Gets or sets the IsLastNotification of this notification
		/// </summary>
		[ProtoMember(7)]
		public bool IsLastNotification { get; set; }

		private OfflineInstantMessages[] _instantMessages = new OfflineInstantMessages[0];
		private OfflineGroupMessages[] _groupMessages = new OfflineGroupMessages[0];
    }
}
