/*
 * Builds the REST clients for the hub's services. Each property of BaseServices makes a new client
 * for one service from the matching entry of the static Urls, and each client class maps its
 * methods to a relative path, an HTTP verb and an optional request body through the Get, Post and
 * Delete it inherits. String ids and queries are escaped before they go into a path; ints and
 * Guids are written as they are.
 */
using System;
using Dratavo.ServiceClients.Contracts;

namespace Dratavo.ServiceClients
{
    /// <summary>
    /// The hub's REST clients. Each is made when asked for, at the url <see cref="Urls"/> gives then.
    /// </summary>
    public abstract class BaseServices
    {
        /// <summary>
        /// Static, so one assignment serves every BaseServices instance; as clients are made per
        /// access, a new value applies from the next access on.
        /// </summary>
        public static ServiceUrls Urls;

        /// <summary>
        /// Each read builds a new client; two reads of Account give two separate objects.
        /// </summary>
        public AccountService Account => new AccountService(Urls.Account);
        public CallsService Calls => new CallsService(Urls.Calls);
        public ContactsService Contacts => new ContactsService(Urls.Contacts);
        public ConversationsService Conversations => new ConversationsService(Urls.Conversations);
        public FriendSuggestionsService FriendSuggestions => new FriendSuggestionsService(Urls.FriendSuggestions);
        public FriendshipsService Friendships => new FriendshipsService(Urls.Friendships);
        public GroupsService Groups => new GroupsService(Urls.Groups);
        public ServersService Servers => new ServersService(Urls.Servers);
        public SessionService Session => new SessionService(Urls.Session);
        public UsersService Users => new UsersService(Urls.Users);
    }

    public class AccountService : BaseWebServiceClient
    {
        public AccountService(string url) : base(url) { }

        public ServiceResponse ChangeProfile(ChangeProfileRequest request) => Post("account/profile", request);
        public ServiceResponse ChangeStatus(ChangeStatusRequest request) => Post("account/status", request);
        public ServiceResponse<PushPreferencesResponse> GetPushPreferences() => Get<PushPreferencesResponse>("account/push-preferences");
        public ServiceResponse ChangePushPreferences(PushNotificationPreferencesRequest request) => Post("account/push-preferences", request);
    }

    public class CallsService : BaseWebServiceClient
    {
        public CallsService(string url) : base(url) { }

        /// <summary>
        /// EscapeDataString keeps a conversation id with "/" or "?" in one path segment; it throws
        /// on a null id.
        /// </summary>
        public ServiceResponse<CallNotification> Conversation(string conversationID, ConversationCallRequest request) => Post<CallNotification>($"calls/conversations/{Uri.EscapeDataString(conversationID)}", request);
        /// <summary>
        /// Ad hoc calls post to a fixed path; conversation calls carry the conversation id.
        /// </summary>
        public ServiceResponse<CallNotification> AdHoc(AdHocCallRequest request) => Post<CallNotification>("calls/adhoc", request);
        /// <summary>
        /// The invite code is escaped as a path segment; the friend id goes in as a plain number.
        /// </summary>
        public ServiceResponse AddFriendToCall(string inviteCode, int friendID) => Post($"calls/{Uri.EscapeDataString(inviteCode)}/members/{friendID}");
        public ServiceResponse Accept(string inviteCode) => Post($"calls/{Uri.EscapeDataString(inviteCode)}/accept");
        public ServiceResponse Decline(string inviteCode) => Post($"calls/{Uri.EscapeDataString(inviteCode)}/decline");
        public ServiceResponse Unlock(string inviteCode) => Post($"calls/{Uri.EscapeDataString(inviteCode)}/unlock");
    }

    public class ContactsService : BaseWebServiceClient
    {
        public ContactsService(string url) : base(url) { }

        /// <summary>
        /// Fetches the contacts in one call, with no paging parameters.
        /// </summary>
        public ServiceResponse<ContactsResponse> GetAll() => Get<ContactsResponse>("contacts");
    }

    public class ConversationsService : BaseWebServiceClient
    {
        public ConversationsService(string url) : base(url) { }

        /// <summary>Up to pageSize messages sent before endTimestamp (ms since the epoch; 0 for the latest).</summary>
        public ServiceResponse<ConversationMessageNotification[]> History(string conversationID, long endTimestamp, int pageSize) => Get<ConversationMessageNotification[]>($"conversations/{Uri.EscapeDataString(conversationID)}?endTimestamp={endTimestamp}&pageSize={pageSize}");
    }

    public class FriendSuggestionsService : BaseWebServiceClient
    {
        public FriendSuggestionsService(string url) : base(url) { }

        public ServiceResponse<FriendSuggestionContract[]> GetAll() => Get<FriendSuggestionContract[]>("friend-suggestions");
        public ServiceResponse Decline(int friendID) => Post($"friend-suggestions/{friendID}/decline");
    }

    public class FriendshipsService : BaseWebServiceClient
    {
        public FriendshipsService(string url) : base(url) { }

        public ServiceResponse Create(int friendID, FriendshipRequest request) => Post($"friendships/{friendID}", request);
        public ServiceResponse Confirm(int friendID) => Post($"friendships/{friendID}/confirm");
        public ServiceResponse Decline(int friendID) => Post($"friendships/{friendID}/decline");
        public ServiceResponse Unfriend(int friendID) => Delete($"friendships/{friendID}");
        /// <summary>
        /// The nickname string itself is the request body, not a wrapper object.
        /// </summary>
        public ServiceResponse RenameFriend(int friendID, string nickname) => Post($"friendships/{friendID}/nickname", nickname);
        public ServiceResponse Favorite(int friendID) => Post($"friendships/{friendID}/favorite");
        /// <summary>
        /// Favorite and unfavorite share one path and differ only by verb: POST adds, DELETE
        /// removes.
        /// </summary>
        public ServiceResponse Unfavorite(int friendID) => Delete($"friendships/{friendID}/favorite");
        /// <summary>
        /// The query is escaped, so spaces and "&amp;" stay inside the one query value; a null
        /// query throws.
        /// </summary>
        public ServiceResponse<FriendSearchResponse> Search(string query) => Get<FriendSearchResponse>("friendships/search?query=" + Uri.EscapeDataString(query));
    }

    public class GroupsService : BaseWebServiceClient
    {
        public GroupsService(string url) : base(url) { }

        public ServiceResponse<GroupNotification> Create(CreateGroupRequest request) => Post<GroupNotification>("groups", request);
        /// <summary>
        /// bool.ToString gives "True" or "False", so it is lowercased to "true" or "false" for the
        /// query string.
        /// </summary>
        public ServiceResponse<GroupNotification> Details(Guid groupID, bool showDeletedChannels) => Get<GroupNotification>($"groups/{groupID}?showDeletedChannels={showDeletedChannels.ToString().ToLowerInvariant()}");
        public ServiceResponse Settings(Guid groupID, ModifyGroupSettingsRequest request) => Post($"groups/{groupID}/settings", request);
        public ServiceResponse ChangeNotificationPreferences(Guid groupID, GroupNotificationPreferences preferences) => Post($"groups/{groupID}/notification-preferences", preferences);
        /// <summary>
        /// The array of user ids is the body.
        /// </summary>
        public ServiceResponse AddMembers(Guid groupID, int[] userIDs) => Post($"groups/{groupID}/members", userIDs);
        /// <summary>
        /// Paging comes from the caller's page and pageSize; activeOnly is lowercased like
        /// showDeletedChannels.
        /// </summary>
        public ServiceResponse<GroupMemberContract[]> GetMembers(Guid groupID, bool activeOnly, int page, int pageSize) => Get<GroupMemberContract[]>($"groups/{groupID}/members?activeOnly={activeOnly.ToString().ToLowerInvariant()}&page={page}&pageSize={pageSize}");
        public ServiceResponse Favorite(Guid groupID) => Post($"groups/{groupID}/favorite");
        public ServiceResponse Unfavorite(Guid groupID) => Delete($"groups/{groupID}/favorite");
        /// <summary>
        /// Leaving is a POST on the group, unlike unfriending, which DELETEs the friendship.
        /// </summary>
        public ServiceResponse Leave(Guid groupID) => Post($"groups/{groupID}/leave");
    }

    public class ServersService : BaseWebServiceClient
    {
        public ServersService(string url) : base(url) { }

        /// <summary>
        /// Adding and removing a role use the same path with POST and DELETE.
        /// </summary>
        public ServiceResponse AddMemberRole(Guid serverID, int userID, int roleID) => Post($"servers/{serverID}/members/{userID}/roles/{roleID}");
        public ServiceResponse RemoveMemberRole(Guid serverID, int userID, int roleID) => Delete($"servers/{serverID}/members/{userID}/roles/{roleID}");
        public ServiceResponse ModifyRole(Guid serverID, int roleID, ModifyGroupRoleRequest request) => Post($"servers/{serverID}/roles/{roleID}", request);
    }

    public class SessionService : BaseWebServiceClient
    {
        public SessionService(string url) : base(url) { }

        public ServiceResponse<CreateSessionResponse> Create(CreateSessionRequest request) => Post<CreateSessionResponse>("sessions", request);
        /// <summary>
        /// Sessions are keyed by machine key in the path.
        /// </summary>
        public ServiceResponse Update(Guid machineKey, UpdateDeviceTokensRequest request) => Post($"sessions/{machineKey}", request);
        /// <summary>
        /// A null deviceID becomes an empty query value. The inner call has one argument, so it
        /// resolves to the inherited Delete, not to this two-argument method.
        /// </summary>
        public ServiceResponse Delete(Guid machineKey, string deviceID) => Delete($"sessions/{machineKey}?deviceID={Uri.EscapeDataString(deviceID ?? "")}");
    }

    public class UsersService : BaseWebServiceClient
    {
        public UsersService(string url) : base(url) { }

        /// <summary>
        /// The call with a type argument goes to the inherited generic Get, not back to this
        /// method.
        /// </summary>
        public ServiceResponse<UserProfileNotification> Get(int userID) => Get<UserProfileNotification>($"users/{userID}");
    }
}
