using System;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract to send Groups data across the client/server communication link.
	/// </summary>
	[ProtoContract]
	public class GroupMemberNotification : Contract<GroupMemberNotification>
	{
		/// <summary>
		/// Gets or sets the unique id of this user.
		/// </summary>
		[ProtoMember(1)]
		public Int32 UserID { get; set; }

		/// <summary>
		/// Gets or sets the username of this user.
		/// </summary>
		[ProtoMember(2)]
		public String Username { get; set; }

		/// <summary>
		/// Gets or sets the region ID of the user.
		/// </summary>
		[ProtoMember(3)]
		public Int32 RegionID { get; set; }

		/// <summary>
		/// Gets or sets the current online access level of the user.
		/// </summary>
		[ProtoMember(4)]
		public GroupRole Role { get; set; }

		/// <summary>
		/// Gets or sets the current GroupID of the user.
		/// </summary>
		[ProtoMember(5)]
		public Guid CurrentGroupID { get; set; }
	}
}
