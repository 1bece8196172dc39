/*
 * Request and response bodies of the hub's REST services (BaseServices' clients), as JSON.
 */
using System;

namespace Dratavo.ServiceClients.Contracts
{
    /// <summary>
    /// One response carries both the friend list and the groups. Groups reuses GroupNotification,
    /// the same shape the notification contracts use for a group.
    /// </summary>
    public class ContactsResponse
    {
        public FriendshipContract[] Friends { get; set; }
        public GroupNotification[] Groups { get; set; }
    }

    /// <summary>
    /// Every profile field is a string, and AvatarUrl is sent as a url, not image data.
    /// </summary>
    public class ChangeProfileRequest
    {
        public string Name { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string CountryCode { get; set; }
        public string AboutMe { get; set; }
        public string AvatarUrl { get; set; }
    }

    /// <summary>
    /// MachineKey is a Guid, so an unset one is Guid.Empty rather than null.
    /// </summary>
    public class ChangeStatusRequest
    {
        public UserConnectionStatus Status { get; set; }
        public string CustomStatusMessage { get; set; }
        public Guid MachineKey { get; set; }
    }

    public class PushNotificationPreferencesRequest
    {
        public PushNotificationPreference FriendMessagePushPreference { get; set; }
        public PushNotificationPreference GroupMessagePushPreference { get; set; }
        public bool FriendRequestPushEnabled { get; set; }
        public bool MentionsPushEnabled { get; set; }
    }

    /// <summary>
    /// Adds nothing to the request type, so it has exactly the four preference fields and can be
    /// passed wherever a PushNotificationPreferencesRequest is expected.
    /// </summary>
    public class PushPreferencesResponse : PushNotificationPreferencesRequest { }

    public class FriendshipRequest
    {
        public string KnownIdentity { get; set; }
        public bool IsFromSuggestion { get; set; }
        public string InvitationMessage { get; set; }
    }

    /// <summary>
    /// Matches come back in four arrays, grouped by how they matched. Each element derives from
    /// FriendSearchContract, so UserID, AvatarUrl and Availability are present in all four.
    /// </summary>
    public class FriendSearchResponse
    {
        public EmailSearchContract[] EmailMatches { get; set; }
        public UsernameSearchContract[] UserMatches { get; set; }
        public PlatformSearchContract[] PlatformMatches { get; set; }
        public CharacterSearchContract[] CharacterMatches { get; set; }
    }

    /// <summary>
    /// Abstract, so only its subclasses are instantiated.
    /// </summary>
    public abstract class FriendSearchContract
    {
        public int UserID { get; set; }
        public string AvatarUrl { get; set; }
        public FriendshipRequestAvailability Availability { get; set; }
    }

    public class EmailSearchContract : FriendSearchContract
    {
        public string EmailAddress { get; set; }
        public int FriendCount { get; set; }
    }

    public class UsernameSearchContract : FriendSearchContract
    {
        public string Username { get; set; }
        public int FriendCount { get; set; }
    }

    public class PlatformSearchContract : FriendSearchContract
    {
        public string Identity { get; set; }
        public int FriendCount { get; set; }
    }

    /// <summary>
    /// The only match kind here without a FriendCount.
    /// </summary>
    public class CharacterSearchContract : FriendSearchContract
    {
        public string CharacterName { get; set; }
        public string Description { get; set; }
        public string ServerRegion { get; set; }
    }

    public class CreateGroupRequest
    {
        public string Title { get; set; }
        public string MemberRoleName { get; set; }
        public string OwnerRoleName { get; set; }
        public int[] RecipientsUserIDs { get; set; }
    }

    /// <summary>
    /// ForcePushToTalk is a nullable bool, so null stays distinct from false. Title and
    /// MessageOfTheDay are strings and can be null as well.
    /// </summary>
    public class ModifyGroupSettingsRequest
    {
        public string Title { get; set; }
        public string MessageOfTheDay { get; set; }
        public bool? ForcePushToTalk { get; set; }
    }

    /// <summary>
    /// HasCustomVanityBadge is a plain flag; the request itself carries no badge data.
    /// </summary>
    public class ModifyGroupRoleRequest
    {
        public string Name { get; set; }
        public int VanityColor { get; set; }
        public bool HasCustomVanityBadge { get; set; }
    }

    public class ConversationCallRequest
    {
        public string ClientVersion { get; set; }
        public bool SendInvitation { get; set; }
        public bool Force { get; set; }
    }

    public class AdHocCallRequest
    {
        public string UserDisplayName { get; set; }
        public string ClientVersion { get; set; }
        public int GameID { get; set; }
    }

    /// <summary>
    /// Declared with no members: code can name and pass these types, but an instance holds no
    /// fields.
    /// </summary>
    public class BugReport { }
    public class Feedback { }
    public class SyncResults { }
    public class FriendsRegionStats { }
    public class FriendsHostStats { }
    public class EmailSearchModel { }
    public class UsernameSearchModel { }
    public class PlatformSearchModel { }
    public class CharacterSearchModel { }
    public class ExternalCommunityLinkContract { }
    public class ExternalCommunityMemberContract { }
    public class GroupEventChannelContract { }
    public class GroupEventGiveawayContract { }
    public class GroupEventGroupContract { }
    public class GroupEventLinkedCommunityContract { }
    public class GroupEventPollContract { }
    public class GroupEventRoleContract { }
    /// <summary>
    /// Enums with no members, so every value is an unnamed number and the default is 0.
    /// </summary>
    public enum GroupEventCategory { }
    public enum GroupEventType { }
    /// <summary>
    /// Marked Flags even though it is empty, unlike the GroupEvent change-flag enums in the shared
    /// enum file, which have no Flags attribute.
    /// </summary>
    [Flags] public enum GroupEventRootChangeFlags { }
}
