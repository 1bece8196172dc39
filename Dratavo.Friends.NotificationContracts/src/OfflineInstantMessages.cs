using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Object that encapsulates multiple <see cref="InstantMessageNotification"/> instances corresponding to the same instant user.
	/// </summary>
	[ProtoContract]
	public class OfflineInstantMessages
	{
		/// <summary>
		/// Instantiates a new instance
		/// </summary>
		public OfflineInstantMessages()
		{
			Messages = new List<InstantMessageNotification>();
		}

		/// <summary>
		/// Gets or sets the ID of the friend corresponding to the messages.
		/// </summary>
		[ProtoMember(1)]
		public Int32 FriendID { get; set; }

		/// <summary>
		/// Gets or sets the number of instant messages from the associated instant user.
		/// </summary>
		[ProtoMember(2)]
		public Int32 Count { get; set; }

		/// <summary>
		/// Gets or sets the messages associated with the instant user specified.
		/// </summary>
		[ProtoMember(3)]
		public List<InstantMessageNotification> Messages { get; set; }
	}
}
