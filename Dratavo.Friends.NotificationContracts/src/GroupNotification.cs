using System;
using System.Collections.Generic;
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
	public class GroupNotification : Contract<GroupNotification>
	{
		/// <summary>
		/// Gets or Sets the Title of this group.
		/// </summary>
		[ProtoMember(1)]
		public String GroupTitle { get; set; }

		/// <summary>
		/// Gets or sets the relative url of the group avatar
		/// </summary>
		[ProtoMember(2)]
		public String GroupAvatar { get; set; }

		/// <summary>
		/// Gets or Sets the Unique Guid ID for this group.
		/// </summary>
		[ProtoMember(3)]
		public Guid GroupID { get; set; }

		///<summary>
		/// Gets or sets the parent groupID of this group. This could be an organization, 
		/// or another group that is configured as a hierarchy.
		///</summary>
		[ProtoMember(4)]
		public Guid ParentGroupID { get; set; }

		/// <summary>
		/// Gets or sets the root group id of this group. This will always 
		/// be an organization, Personal group, or an Unknown Group.
		/// </summary>
		[ProtoMember(5)]
		public Guid RootGroupID { get; set; }

		/// <summary>
		/// Gets or sets the session code for access to the voice session to use in this group.
		/// </summary>
		[ProtoMember(6)]
		public String VoiceSessionCode { get; set; }

		/// <summary>
		/// Gets or sets the Message of the Day if one has been defined for this group.
		/// </summary>
		[ProtoMember(7)]
		public String MessageOfTheDay { get; set; }

		/// <summary>
		/// Gets or sets the access level of the local user.
		/// </summary>
		[ProtoMember(8)]
		public GroupRole GroupAccessLevel { get; set; }

		/// <summary>
		/// Gets or sets the type of group.
		/// </summary>
		[ProtoMember(9)]
		public GroupType GroupType { get; set; }

		/// <summary>
		/// Gets or sets the display order for linear sorting.
		/// </summary>
		[ProtoMember(10)]
		public int DisplayOrder { get; set; }

		/// <summary>
		/// Gets or sets the flag indicating that this group only contains metadata, and should not be 
		/// enumerated and processed for individual communication. The parent group is the top-most 
		/// primary communication group in the structure and serves as a container for the metadata.
		/// </summary>
		[ProtoMember(11)]
		public bool MetaDataOnly { get; set; }

		/// <summary>
		/// Gets or sets the group permissions for this organization.
		/// </summary>
		[ProtoMember(12)]
		public Dictionary<GroupPermissions, Int32> GroupPermissions { get; set; }

		/// <summary>
		/// Gets or sets the alternative human-readable names for given access levels.
		/// If this is null, or a value is found missing, we substitute the default names for access 
		/// levels, as defined by the GroupRole enum.
		/// </summary>
		[ProtoMember(13)]
		public Dictionary<GroupRole, String> GroupRoleNames { get; set; }

		/// <summary>
		/// Gets or sets a flag that determines if users can create private/temporary channels within 
		/// this org+hierarchy.
		/// </summary>
		[ProtoMember(14)]
		public bool AllowTemporaryChildGroups { get; set; }

		/// <summary>
		/// Gets or sets a flag that indicates the client user is forced to use PTT when transmitting.
		/// This only applies to voice channels.
		/// </summary>
		[ProtoMember(15)]
		public bool ForcePushToTalk { get; set; }

		/// <summary>
		/// Gets or sets the online/offline/deleted status of this channel.
		/// </summary>
		[ProtoMember(16)]
		public GroupStatus Status { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this group is the organization's default channel (where users 
		/// should be cast into when logging in and/or switching orgs). Only guaranteed present in list_all_my_groups - otherwise
		/// groups will always be false except the default group itself.
		/// </summary>
		[ProtoMember(17)]
		public bool IsDefaultChannel { get; set; }
	}
}
