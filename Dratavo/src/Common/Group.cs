/*
 * Models a group, a server or a channel from GroupNotification data. Update merges a notification,
 * keeping title, avatar and member count when it leaves them out, and moving Recency and DateRead
 * only forward. A channel reads members and roles from its root group, looked up through the
 * friends service, and falls back to its own data when that root is not found. Mute, Unmute and
 * UpdateTitle change local state only after the service call succeeds, then refresh the contact
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Common
{
	/// <summary>
	/// A group, a server (a large root group) or one of a server's channels, with the signed-in
	/// user's membership, the members and roles the hub sent, and who may read each channel.
	/// </summary>
	public class Group : Contact
	{
		/// <summary>
		/// Guarded by its own lock. The ChannelIDs setter adds to this set rather than replacing
		/// it, so an assigned list merges with IDs already held.
		/// </summary>
		readonly HashSet<Guid> channelIDs = new HashSet<Guid> ();
		/// <summary>
		/// Keyed by user ID and replaced whole when a notification lists members; Json.NET skips it
		/// by default as a private field.
		/// </summary>
		Dictionary<int, GroupMember> members = new Dictionary<int, GroupMember> ();

		public Group ()
		{
		}

		public Group (GroupNotification group)
		{
			Update (group);
		}

		public event EventHandler CurrentUserLostAccess;

		public Guid GroupID { get; set; }
		public Guid RootGroupID { get; set; }
		public string Title { get; set; }
		public GroupType Type { get; set; }
		public GroupSubType SubType { get; set; }
		public int MemberCount { get; set; }
		public NotificationPreference NotificationPreference { get; set; }
		public Guid DefaultChannelID { get; set; }
		public Guid LastActiveChannelID { get; set; }
		public string VoiceSessionCode { get; set; }
		public int[] CurrentUserRoles { get; set; }
		public GroupRoleNotification[] Roles { get; set; }
		public Dictionary<int, GroupPermissions> RolePermissions { get; set; }
		public List<Guid> ChannelIDs { get { lock (channelIDs) return channelIDs.ToList (); } set { lock (channelIDs) channelIDs.UnionWith (value); } }

		public override string ID => GroupID.ToString ();
		public override string DisplayName => Title;
		public override string ConversationId () => GroupID.ToString ();

		/// <summary>
		/// A group whose RootGroupID is empty or equal to its own ID is a root, never a channel.
		/// </summary>
		[JsonIgnore] public bool IsChannel => RootGroupID != Guid.Empty && RootGroupID != GroupID;
		[JsonIgnore] public bool IsServer => Type == GroupType.Large && !IsChannel;
		/// <summary>
		/// Null when the root group is not among the contacts or is not a Group.
		/// </summary>
		[JsonIgnore] public Group RootGroup => IsChannel ? Radium.FriendsService.GetContactByID (RootGroupID.ToString ()) as Group : this;

		public void Update (GroupNotification group)
		{
			GroupID = group.GroupID;
			RootGroupID = group.RootGroupID;
			Title = group.GroupTitle ?? Title;
			AvatarUrl = group.AvatarUrl ?? AvatarUrl;
			Type = group.GroupType;
			SubType = group.GroupSubType;
			VoiceSessionCode = group.VoiceSessionCode;
			if (group.MemberCount > 0)
				MemberCount = group.MemberCount;
			if (group.Membership != null) {
				UpdateIsFavorite (group.Membership.IsFavorite);
				NotificationPreference = group.Membership.NotificationPreference;
				CurrentUserRoles = group.Membership.Roles;
				if (group.Membership.DateMessaged > Recency)
					Recency = group.Membership.DateMessaged;
				if (group.Membership.DateRead > DateRead)
					DateRead = group.Membership.DateRead;
				UnreadCount = group.Membership.UnreadCount;
			}
			if (group.Members != null) {
				members = group.Members.ToDictionary (m => m.UserID, m => new GroupMember (m, GroupID));
				// The count never drops below the members listed: MemberCount 3 with five members
				// sent gives 5.
				MemberCount = Math.Max (MemberCount, members.Count);
			}
			if (group.Roles != null)
				Roles = group.Roles;
			if (group.RolePermissions != null)
				RolePermissions = group.RolePermissions;
			OnPropertyChanged ("");
		}

		public void AddChannelID (Guid channelID) { lock (channelIDs) channelIDs.Add (channelID); }
		public void RemoveChanenlID (Guid channelID) { lock (channelIDs) channelIDs.Remove (channelID); }

		/// <summary>A server's unread count is that of its channels that are not muted.</summary>
		public int CalculateUnreadCount ()
		{
			// Channel IDs without a Group contact count as 0. For example, channels with 2 and 4
			// unread, the second muted, give 2.
			return ChannelIDs.Select (id => Radium.FriendsService.GetContactByID (id.ToString ()) as Group)
				.Where (c => c != null && c.NotificationPreference != NotificationPreference.Disabled).Sum (c => c.UnreadCount);
		}

		public void UpdateNotificationPreference (NotificationPreference preference)
		{
			NotificationPreference = preference;
			OnPropertyChanged ("NotificationPreference");
		}

		/// <summary>Members known by name, those with the best-ranked role first.</summary>
		[JsonIgnore] public IEnumerable<GroupMember> MembersByAccessWithUsername {
			get {
				// Uses the root group's members when the root is found, else this group's own.
				var source = IsChannel && RootGroup != null ? RootGroup.members : members;
				return source.Values.Where (m => !string.IsNullOrEmpty (m.Username))
					.OrderBy (m => BestRank (m.Roles)).ThenBy (m => m.DisplayName, StringComparer.OrdinalIgnoreCase).ToList ();
			}
		}

		int BestRank (int[] roles)
		{
			// Lower rank sorts first. Members with no roles, or none matching a known role, get
			// int.MaxValue and sort last, then by display name ignoring case.
			var ranks = (RootGroup ?? this).Roles?.Where (r => roles != null && roles.Contains (r.RoleID)).Select (r => r.Rank);
			return ranks != null && ranks.Any () ? ranks.Min () : int.MaxValue;
		}

		public GroupMember GetMemberByID (int userID)
		{
			var source = IsChannel && RootGroup != null ? RootGroup.members : members;
			return source.TryGetValue (userID, out var member) ? member : null;
		}

		/// <summary>Where no role permissions are set everyone may read; otherwise one of the user's roles needs Access.</summary>
		public bool GetUserAccessStatus (int userID)
		{
			// With no permissions map, access is open to everyone.
			if (RolePermissions == null || RolePermissions.Count == 0)
				return true;
			// The signed-in user's roles come from the root group's membership, and other users'
			// roles from the member list. An unknown member has null roles and so gets no access.
			var roles = userID == Radium.FriendsService.CurrentUser?.UserID ? (RootGroup ?? this).CurrentUserRoles : GetMemberByID (userID)?.Roles;
			// Access needs at least one role whose permissions include the Access flag; roles
			// missing from the map grant nothing.
			return roles != null && roles.Any (r => RolePermissions.TryGetValue (r, out var p) && p.HasFlag (GroupPermissions.Access));
		}

		public bool CurrentUserHasAccess () => GetUserAccessStatus (Radium.FriendsService.CurrentUser.UserID);

		public void OnCurrentUserLostAccess ()
		{
			CurrentUserLostAccess?.Invoke (this, EventArgs.Empty);
		}

		public void LoadDetails (bool showDeletedChannels)
		{
			// A failed fetch or null details change nothing; fetched details are applied through
			// UpdateGroups rather than straight into Update.
			if (Radium.FriendsService.GetGroupDetails (GroupID, showDeletedChannels, out var details) && details != null)
				Radium.FriendsService.UpdateGroups (new[] { details });
		}

		public void UpdateRoles (GroupRoleNotification[] roles)
		{
			Roles = roles;
			OnPropertyChanged ("Roles");
		}

		public void UpdatePermissions (Dictionary<int, GroupPermissions> permissions)
		{
			RolePermissions = permissions;
			OnPropertyChanged ("RolePermissions");
		}

		public void UpdateVoiceSessionCode (string code)
		{
			VoiceSessionCode = code;
			OnPropertyChanged ("VoiceSessionCode");
		}

		public bool Mute () => ChangePreference (NotificationPreference.Disabled);
		public bool Unmute () => ChangePreference (NotificationPreference.Enabled);
		public bool Leave () => Radium.FriendsService.LeaveGroup (GroupID);

		public bool UpdateTitle (string title)
		{
			if (!Radium.FriendsService.ChangeGroupInfo (GroupID, title: title))
				return false;
			Title = title;
			OnPropertyChanged ("Title");
			Radium.FriendsService.OnContactsUpdated ();
			return true;
		}

		bool ChangePreference (NotificationPreference preference)
		{
			// On failure no local state changes and false is returned.
			if (!Radium.FriendsService.UpdateGroupNotificationSettings (GroupID, new GroupNotificationPreferences { Preference = preference }))
				return false;
			UpdateNotificationPreference (preference);
			Radium.FriendsService.OnContactsUpdated ();
			return true;
		}
	}
}
