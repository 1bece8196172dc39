/*
 * The notification websocket's contracts (JSON bodies of its envelopes) and the hub's user,
 * friendship and group contracts they carry. Only what the app reads is declared; a contract the
 * app only routes stays empty.
 */
using System;
using System.Collections.Generic;

namespace Dratavo.ServiceClients.Contracts
{
    /// <summary>
    /// Unknown is 0, so an unset platform reads as Unknown.
    /// </summary>
    public enum DevicePlatform { Unknown, Android, IOS }
    /// <summary>
    /// AwaitingMe is 0, which is what an unset Status holds; Confirmed is 2.
    /// </summary>
    public enum FriendshipStatus { AwaitingMe, AwaitingThem, Confirmed, DeclinedByMe, DeclinedByThem }
    /// <summary>
    /// Thirteen members numbered 0 to 12 in declaration order. CreateGroup is 0, so a
    /// GroupChangeNotification whose ChangeType was never set reads as CreateGroup.
    /// </summary>
    public enum GroupChangeType { CreateGroup, RemoveGroup, ChangeInfo, AddUsers, RemoveUsers, UpdateUsers, GroupReorganized, RoleNamesChanged, PermissionsChanged, VoiceSessionStarted, VoiceSessionEnded, VoiceSessionUserJoined, VoiceSessionUserLeft }
    /// <summary>
    /// A bit set with one named bit. A value has Access when (value &amp; GroupPermissions.Access)
    /// != 0, so None, or any value lacking bit 1, does not.
    /// </summary>
    [Flags] public enum GroupPermissions { None = 0, Access = 1 }
    public enum PushNotificationType { InstantMessage, GroupMessage, FriendRequest, FriendConfirmation, IncomingCall }

    /// <summary>
    /// Holds the same profile fields as ChangeProfileRequest, plus UserID, Username and
    /// ConnectionStatus.
    /// </summary>
    public class UserContract
    {
        public int UserID { get; set; }
        public string Username { get; set; }
        public string AvatarUrl { get; set; }
        public UserConnectionStatus ConnectionStatus { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string CountryCode { get; set; }
        public string AboutMe { get; set; }
    }

    /// <summary>
    /// Fields prefixed Other describe the other user, while IsFavorite, the Date fields and
    /// UnreadCount hold this side's view of the friendship. The DateTime fields can't be null, so
    /// an unset one is default(DateTime).
    /// </summary>
    public class FriendshipContract
    {
        public int OtherUserID { get; set; }
        public string OtherUsername { get; set; }
        public string OtherUserNickname { get; set; }
        public string OtherUserAvatarUrl { get; set; }
        public FriendshipStatus Status { get; set; }
        public UserConnectionStatus OtherUserConnectionStatus { get; set; }
        public DateTime OtherUserStatusTimestamp { get; set; }
        public int OtherUserGameID { get; set; }
        public bool IsFavorite { get; set; }
        public DateTime DateConfirmed { get; set; }
        public DateTime DateMessaged { get; set; }
        public DateTime DateRead { get; set; }
        public int UnreadCount { get; set; }
    }

    public class FriendSuggestionContract
    {
        public int FriendID { get; set; }
        public string Username { get; set; }
        public string AvatarUrl { get; set; }
        public int FriendCount { get; set; }
    }

    /// <summary>The signed-in user's membership of a group or channel.</summary>
    public class GroupMembershipContract
    {
        public bool IsFavorite { get; set; }
        public NotificationPreference NotificationPreference { get; set; }
        public DateTime DateMessaged { get; set; }
        public DateTime DateRead { get; set; }
        public int UnreadCount { get; set; }
        public int[] Roles { get; set; }
    }

    /// <summary>
    /// Roles is an array of int ids, the same type as GroupRoleNotification.RoleID and the keys of
    /// GroupNotification.RolePermissions.
    /// </summary>
    public class GroupMemberContract
    {
        public int UserID { get; set; }
        public string Username { get; set; }
        public string Nickname { get; set; }
        public int[] Roles { get; set; }
    }

    public class GroupRoleNotification
    {
        public int RoleID { get; set; }
        public string Name { get; set; }
        public int Rank { get; set; }
    }

    /// <summary>
    /// Channels nests values of this same type, so a group and its channels share one shape. The
    /// Guid ids can't be null: an unset RootGroupID or ParentGroupID is Guid.Empty.
    /// </summary>
    public class GroupNotification
    {
        public Guid GroupID { get; set; }
        public Guid RootGroupID { get; set; }
        public Guid ParentGroupID { get; set; }
        public string GroupTitle { get; set; }
        public string AvatarUrl { get; set; }
        public GroupType GroupType { get; set; }
        public GroupSubType GroupSubType { get; set; }
        public bool IsDefaultChannel { get; set; }
        public int MemberCount { get; set; }
        public string VoiceSessionCode { get; set; }
        public GroupMembershipContract Membership { get; set; }
        public GroupMemberContract[] Members { get; set; }
        public GroupNotification[] Channels { get; set; }
        public GroupRoleNotification[] Roles { get; set; }
        /// <summary>Role id to what the role may do in this group or channel.</summary>
        public Dictionary<int, GroupPermissions> RolePermissions { get; set; }
    }

    /// <summary>
    /// Group, Members and ChildGroups are reference types, so any of them can be null and needs a
    /// check before use.
    /// </summary>
    public class GroupChangeNotification
    {
        public GroupChangeType ChangeType { get; set; }
        public GroupNotification Group { get; set; }
        public GroupMemberContract[] Members { get; set; }
        public GroupNotification[] ChildGroups { get; set; }
    }

    /// <summary>
    /// ConversationMessageResponse carries the same ConversationID and a Guid ClientID, which lets
    /// a response be paired with the request it answers.
    /// </summary>
    public class ConversationMessageRequest
    {
        public string ConversationID { get; set; }
        public Guid ClientID { get; set; }
        public string Message { get; set; }
        public Guid AttachmentID { get; set; }
    }

    public class ConversationMessageResponse
    {
        public string ConversationID { get; set; }
        public Guid ClientID { get; set; }
        /// <summary>
        /// Successful is 4 in DeliveryStatus, so a response whose Status was never set reads as
        /// UnknownUser (0), not as success.
        /// </summary>
        public DeliveryStatus Status { get; set; }
    }

    /// <summary>A conversation's id is "lowID:highID" between two friends, or a group's id.</summary>
    public class ConversationMessageNotification
    {
        /// <summary>
        /// ClientID is a string here but a Guid in ConversationMessageRequest, so matching a
        /// notification to a sent message needs a conversion between the two types.
        /// </summary>
        public string ClientID { get; set; }
        public string ServerID { get; set; }
        public string ConversationID { get; set; }
        public string ContactID { get; set; }
        public ConversationNotificationType NotificationType { get; set; }
        public int SenderID { get; set; }
        public string SenderName { get; set; }
        public int RecipientID { get; set; }
        public string Body { get; set; }
        /// <summary>Milliseconds since the Unix epoch, as is DeletedTimestamp.</summary>
        public long Timestamp { get; set; }
        public bool IsDeleted { get; set; }
        public int DeletedUserID { get; set; }
        public string DeletedUsername { get; set; }
        /// <summary>
        /// DateTimeOffset.FromUnixTimeMilliseconds converts this value; 60000 is one minute after
        /// the epoch.
        /// </summary>
        public long DeletedTimestamp { get; set; }
    }

    /// <summary>
    /// GameID is int?, so a call can report no game as null, unlike the plain int GameID of
    /// AdHocCallRequest. AccessToken is a long, not a string.
    /// </summary>
    public class CallNotification
    {
        public string CallID { get; set; }
        public string InviteUrl { get; set; }
        public string InviteCode { get; set; }
        public string ConversationID { get; set; }
        public string HostName { get; set; }
        public string IpAddress { get; set; }
        public string RegionName { get; set; }
        public int HostID { get; set; }
        public int? GameID { get; set; }
        public long AccessToken { get; set; }
        public int SenderID { get; set; }
    }

    /// <summary>
    /// Each of these four wraps a single field, so a handler reads Friendship, FriendID,
    /// Suggestions or User from the body.
    /// </summary>
    public class FriendshipChangeNotification { public FriendshipContract Friendship { get; set; } }
    public class FriendshipRemovedNotification { public int FriendID { get; set; } }
    public class FriendSuggestionNotification { public FriendSuggestionContract[] Suggestions { get; set; } }
    public class UserChangeNotification { public UserContract User { get; set; } }

    public class FriendHintContract
    {
        public string DisplayName { get; set; }
        public int GameID { get; set; }
        public FriendPlatform Platform { get; set; }
        public string AvatarUrl { get; set; }
    }

    /// <summary>
    /// Adds FriendCount, LastGameID, MutualFriends and Identities to UserContract's profile fields,
    /// but has no ConnectionStatus.
    /// </summary>
    public class UserProfileNotification
    {
        public int UserID { get; set; }
        public string Username { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string CountryCode { get; set; }
        public string AboutMe { get; set; }
        public string AvatarUrl { get; set; }
        public int FriendCount { get; set; }
        public int LastGameID { get; set; }
        public MutualFriendNotification[] MutualFriends { get; set; }
        public FriendHintContract[] Identities { get; set; }
    }

    /// <summary>
    /// HealthCheckRequest, like UserContract, GroupNotification and several other names here, also
    /// names a type in Dratavo.Friends.NotificationContracts that the protobuf serializer handles.
    /// They are separate types, so a file importing both namespaces must qualify the name.
    /// </summary>
    public class HealthCheckRequest { }
    public class AttachmentNotification { }
    public class ChannelContract { }
    public class ExternalAccountContract { }
    public class ExternalCommunityEmoticonContract { }
    public class GroupEmoticonNotification { }
    public class GroupGiveawayChangedNotification { }
    public class GroupGiveawayNotification { }
    public class GroupInvitationNotification { }
    public class GroupMembershipNotification { }
    public class GroupPollChangedNotification { }
    public class GroupPollNotification { }
    public class CallRespondedNotification { }
}
