/*
 * Enum values for friends and group messages; all but GroupRole number their members from zero in
 * declared order, so inserting or reordering members changes their values.
 */
namespace Dratavo.Friends.Enums
{
	public enum FriendshipStatus { None, FriendRequested, RequestReceived, IgnoreRequested, IgnoreReceived, Friends }

	public enum UserConnectionStatus { Offline, Away, Online, InGame, InLoadout, InVoiceSession }

	public enum FriendSuggestionType { Unknown, Manual, Dratavo }

	public enum FriendPlatform { PS3, PS4, PS5, Xbox360, XboxOne }

	public enum GroupChangeType
	{
		UserRankPromoted, UserRankDemoted, UserInvited, UserRemoved, UserLeft, UserRequestedToJoin, UserJoined,
		UserBanned, GroupSettingsUpdated, InvitationDismissed, UserCancelledJoinRequest, GroupRuleAdded, GroupRuleRemoved, GroupClosed
	}

	/// <summary>
	/// Ranks rise by 100 from None to Leader, and Banned is 1000, so it compares numerically above
	/// Leader.
	/// </summary>
	public enum GroupRole { None = 0, Associate = 100, Member = 200, Mod = 300, Leader = 400, Banned = 1000 }

	public enum GroupType { Public, Private, Secret }

	public enum GroupStatus { Open, Locked }

	public enum NotificationPreference { All, Friends, None }

	public enum GroupPermissions
	{
		UpdateGroup, CreateTextChannels, CreateVoiceChannels, DeleteChannels, UpdateTextChannels, UpdateVoiceChannels, ViewChannels,
		MuteUsers, KickUsers, BanUsers, InviteUsers, ManageRanks, AssignRanks, ApproveUsers
	}
}
