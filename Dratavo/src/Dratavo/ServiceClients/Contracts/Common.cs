/*
 * Holds the enums that the hub's request, response and notification contracts use for accounts,
 * calls, conversations, friends, groups, hosts and user status. A member with no explicit value is
 * one more than the member before it, and the first member starts at zero. Inserting or reordering
 * a member therefore changes the number of every later member wherever values travel as integers.
 * Some enums start at 1, which leaves default(T), the zero value, outside their named members.
 * Others use spaced numbers or powers of two.
 */
using System.Net.Http;

namespace Dratavo.ServiceClients.Contracts
{
    public enum AccountType
    {
        Dratavo,
        Twitch,
        YouTube
    }

    /// <summary>
    /// Starts at 1, so a zero value such as an unset field matches neither member.
    /// </summary>
    public enum BugReportProcessType
    {
        Executable = 1,
        Library = 2
    }

    public enum CallResponseReason
    {
        Accepted,
        Declined
    }

    /// <summary>
    /// AdHoc is 1 and the rest follow as 2 to 5, so an unset CallType of 0 is none of the named
    /// calls.
    /// </summary>
    public enum CallType
    {
        AdHoc = 1,
        AutoMatch,
        Friend,
        Group,
        MultiFriend
    }

    /// <summary>
    /// Successful is 0, so a status field that was never set reads as Successful.
    /// </summary>
    public enum ChangeEmailStatus
    {
        Successful,
        EmailInUse,
        InvalidEmail,
        Error,
        InvalidPassword
    }

    /// <summary>
    /// Success is 3; a status left at its default reads as InvalidOldPassword, which is 0.
    /// </summary>
    public enum ChangePasswordStatus
    {
        InvalidOldPassword,
        InvalidNewPassword,
        PasswordMismatch,
        Success,
        Error
    }

    public enum ContactUrlType
    {
        Group,
        Server,
        Friend
    }

    /// <summary>
    /// Numbered 1 to 4, so 0 names no tag.
    /// </summary>
    public enum ContentTag
    {
        Image = 1,
        Video,
        Hyperlink,
        File
    }

    public enum ConversationEntryType
    {
        Message,
        Notification
    }

    public enum ConversationNotificationType
    {
        Normal,
        Edited,
        Liked,
        Deleted
    }

    public enum ConversationType
    {
        Friendship,
        Group,
        AdHoc,
        GroupPrivateConversation
    }

    /// <summary>
    /// Successful is 4, not 0; a DeliveryStatus left at its default is UnknownUser.
    /// </summary>
    public enum DeliveryStatus
    {
        UnknownUser,
        Error,
        Forbidden,
        FriendOffline,
        Successful,
        Throttled
    }

    public enum EmoticonSource
    {
        Dratavo,
        Twitch,
    }

    public enum ExternalCommunityLinkChangeType
    {
        Linked,
        Unlinked,
        LiveStatus,
    }

    public enum FeedbackType
    {
        Positive,
        Negative
    }

    public enum FriendHintStatus
    {
        Normal,
        Deleted
    }

    /// <summary>
    /// Values are spaced as 0, 1, 100, 200 and 300, not consecutive. A number maps to a name only
    /// if it is one of these five. Any other int cast to this type is still a valid value, just one
    /// with no name.
    /// </summary>
    public enum FriendHintVerification
    {
        Unknown = 0,
        ManualEntry = 1,
        ClientSubmitted = 100,
        ClientObserved = 200,
        Verified = 300,
    }

    public enum FriendHintVisibility
    {
        VisibleToFriends,
        VisibleToEveryone,
        Hidden
    }

    public enum FriendPlatform
    {
        Unknown,
        BattleNet,
        Steam,
        Facebook,
        Skype
    }

    public enum FriendRequestPrivacy
    {
        Anyone,
        FriendsOfFriends,
        NoOne
    }

    public enum FriendSearchStatus
    {
        Unknown,
        Successful,
        Error,
        Invalid
    }

    public enum FriendSuggestionStatus
    {
        Pending,
        Declined,
        Accepted
    }

    public enum FriendSuggestionType
    {
        MutualFriend,
        GameFriend,
        PlatformFriend
    }

    public enum FriendshipRequestAvailability
    {
        Allowed,
        NotAllowed,
        NoMutualFriends
    }

    /// <summary>
    /// Each value above None is a distinct power of two, so changes combine with bitwise OR: Title
    /// | Permissions is 5 and can be tested with HasFlag or a mask. With no Flags attribute,
    /// ToString prints that combination as "5" rather than as names.
    /// </summary>
    public enum GroupEventChannelChangeFlags
    {
        None = 0,
        Title = 1,
        Motd = 2,
        Permissions = 4,
        Access = 8,
    }

    /// <summary>
    /// Same layout as the channel flags: SyncEmotes | GracePeriod is 3.
    /// </summary>
    public enum GroupEventCommunityChangeFlags
    {
        None = 0,
        SyncEmotes = 1,
        GracePeriod = 2,
    }

    /// <summary>
    /// Bits 1 to 16: Name | Color is 9, and all five together are 31.
    /// </summary>
    public enum GroupEventRoleChangeFlags
    {
        None = 0,
        Name = 1,
        Rank = 2,
        Permissions = 4,
        Color = 8,
        Badge = 16,
    }

    public enum GroupGiveawayRollStatus
    {
        Pending,
        Invalid,
        Claimed,
        ClaimExpired,
    }

    public enum GroupGiveawayStatus
    {
        Active,
        Rolling,
        WaitingForClaim,
        Claimed,
        Ended,
        Inactive
    }

    public enum GroupInvitationStatus
    {
        Active,
        Invalid,
        Defunct
    }

    public enum GroupMemberRemovedReason
    {
        Left,
        Kicked,
        Banned
    }

    public enum GroupMemberSearchSortType
    {
        Default,
        Role,
        Username,
        DateJoined,
        DateLastActive
    }

    public enum GroupMembershipStatus
    {
        Subscribed,
        Unsubscribed,
    }

    public enum GroupMode
    {
        TextAndVoice,
        TextOnly
    }

    public enum GroupPermissionState
    {
        Allowed,
        AllowedInherited,
        NotAllowed,
        NotAllowedInherited,
    }

    public enum GroupPollChangeType
    {
        Started,
        Ended,
        VotesUpdated,
        Deactivated
    }

    public enum GroupPollDisplayType
    {
        BarGraph,
        PieChart
    }

    public enum GroupPollStatus
    {
        Starting,
        Running,
        Ended,
        Inactive
    }

    /// <summary>
    /// Written in hex but counted 0, 1, 2 like an ordinary enum, not as bits.
    /// </summary>
    public enum GroupRoleSource
    {
        Dratavo = 0x00,
        Twitch = 0x01,
        YouTube = 0x02,
    }

    /// <summary>
    /// The synced tags are consecutive numbers, not bits. OR-ing two of them gives another member's
    /// value (SyncedFollower | SyncedSubscriber is 3, SyncedModerator) rather than a set.
    /// </summary>
    public enum GroupRoleTag
    {
        None = 0x00,
        SyncedFollower = 0x01,
        SyncedSubscriber = 0x02,
        SyncedModerator = 0x03,
        SyncedOwner = 0x04,
    }

    public enum GroupSearchSortType
    {
        Default,
        Title,
        MemberCount,
        DateStreaming,
        DateFeatured
    }

    public enum GroupStatus
    {
        Normal,
        Deleted
    }

    public enum GroupSubType
    {
        Custom,
        Guild,
        Stream
    }

    public enum GroupSuggestionStatus
    {
        Pending,
        Declined,
        Accepted,
        Invalid,
    }

    public enum GroupSuggestionType
    {
        ExternalAccountSync,
    }

    public enum GroupType
    {
        Normal,
        Large,
        Temporary
    }

    public enum HostEnvironment
    {
        Unknown,
        Debug,
        Staging,
        Beta,
        Release
    }

    /// <summary>
    /// Numbered 1 to 4; a zero value is none of the states.
    /// </summary>
    public enum HostStatus
    {
        Offline = 1,
        Starting,
        Started,
        ShuttingDown
    }

    /// <summary>
    /// Successful is 1, so a default JoinStatus of 0 is neither success nor any named failure.
    /// </summary>
    public enum JoinStatus
    {
        Successful = 1,
        FailedUnhandledException,
        InvalidClientVersion,
        InvalidSessionID,
        Timeout,
        Throttled,
    }

    public enum KickReason
    {
        UserRemoved,
        UserLeft
    }

    public enum NotificationPreference
    {
        Enabled,
        Disabled,
        Filtered
    }

    public enum PrivateMessagePrivacy
    {
        Anyone,
        FriendsOnly,
        OnlyContactedUsers
    }

    public enum PushNotificationPreference
    {
        All,
        Favorites,
        None
    }

    public enum SyncedMemberGracePeriodAction
    {
        None,
        RemoveRoles,
        RemoveMember
    }

    /// <summary>
    /// Offline is 0, so a status that was never set reads as Offline.
    /// </summary>
    public enum UserConnectionStatus
    {
        Offline,
        Online,
        Away,
        Invisible,
        Idle,
        DoNotDisturb
    }

    public enum ValidateUrlStatus
    {
        Invalid,
        Taken,
        Available
    }

    public enum VoiceHostCallbackType
    {
        CallStarted,
        CallEnded,
        UsersJoined,
        UsersLeft
    }

}
