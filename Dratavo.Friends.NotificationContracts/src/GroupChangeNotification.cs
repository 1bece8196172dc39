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
	[EncryptedContract]
	public class GroupChangeNotification : Contract<GroupChangeNotification>
	{
		GroupMemberNotification[] _members = new GroupMemberNotification[0];
		GroupNotification[] _childGroups = new GroupNotification[0];

		/// <summary>
		/// Default constructor.
		/// </summary>
		public GroupChangeNotification()
		{
			TimeStamp = DateTime.UtcNow;
		}

		/// <summary>
		/// Gets or sets the type of change
		/// </summary>
		[ProtoMember(1)]
		public GroupChangeType ChangeType { get; set; }

		/// <summary>
		/// Gets or sets the UserID that triggered the change locally, or 0 if remote
		/// </summary>
		[ProtoMember(2)]
		public Int32 SenderID { get; set; }

		/// <summary>
		/// Gets or sets the group info
		/// </summary>
		[ProtoMember(3)]
		public GroupNotification Group { get; set; }

		/// <summary>
		/// Gets or sets a list of users that are members of this group. 
		/// This only contains the users created/modified/deleted by this notification.
		/// </summary>
		[ProtoMember(4)]
		public GroupMemberNotification[] Members
		{
			get { return _members; }
			set { _members = value; }
		}

		/// <summary>
		/// Gets or sets the timestamp this notification was generated at
		/// </summary>
		[ProtoMember(5)]
		public DateTime TimeStamp { get; set; }

		/// <summary>
		/// Gets or sets a list of groups added/removed from the organization
		/// </summary>
		[ProtoMember(6)]
		public GroupNotification[] ChildGroups
		{
			get { return _childGroups; }
			set { _childGroups = value; }
		}
	}
}
