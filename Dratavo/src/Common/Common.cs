/*
 * Declares shared enums for issue categories, service connection state, contact status indicators,
 * system message kinds and time tense. It also declares a delegate type for service calls that
 * return a result while handing back a second value through their out parameter.
 */
using System.Security.Cryptography;
using System.Net.Http;
using Dratavo.ClientService.Models;
using Dratavo.ServiceClients.Contracts;

namespace Common
{
    public enum IssueType
    {
        Feedback = 0,
        ActivityView = 1,
        AddFriendView = 2,
        ChatView = 3,
        CreateGroupView = 4,
        MessagesView = 5,
        ProfileView = 6,
        Other = 7
    }
    public delegate TResult ServiceInvoke<T1, out TResult>(out T1 arg1);
    public enum ServiceStates { Connected, Disconnected }
    public enum StatusIndicatorType
    {
        CustomCommunity,
        StreamerCommunity,
        GuildCommunity,
        Group,
        Online,
        Offline,
        Away,
        Invisible,
        Idle,
        Busy
    }
    public enum SystemMessageType { VoiceInvitationSent, VoiceInvitationDeclined, UserJoinedCall, UserLeftCall, UsersAdded, UsersRemoved }
    public enum TimeTense { Past, Present, Future }
}
