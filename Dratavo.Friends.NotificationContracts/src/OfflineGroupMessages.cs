using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Object that encapsulates multiple <see cref="GroupMessageNotification"/> instances corresponding to the same group.
	/// </summary>
	[ProtoContract]
	public class OfflineGroupMessages
	{
		/// <summary>
		/// Instantiates a new instance
		/// </summary>
		public OfflineGroupMessages()
		{
			Messages = new List<GroupMessageNotification>();
		}

		/// <summary>
		/// Gets or sets the GroupID of the group corresponding to the messages.
		/// </summary>
		[ProtoMember(1)]
		public Guid GroupID { get; set; }

		/// <summary>
		/// Gets or sets the number of messages for the associated group.
		/// </summary>
		[ProtoMember(2)]
		public Int32 Count { get; set; }

		/// <summary>
		/// Gets or sets the messages associated with the group specified.
		/// </summary>
		[ProtoMember(3)]
		public List<GroupMessageNotification> Messages { get; set; }
	}
}
