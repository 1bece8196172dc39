// Stands in for the services' data stores: users, sessions, friendships, groups, conversations, calls and reports (usage, abuse, issues), kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratavo.StubServer
{
    public class User
    {
        public int ID, Status, GameID, FriendPush, GroupPush; // Status: UserConnectionStatus; *Push: PushNotificationPreference
        public bool RequestPush = true, MentionPush = true;
        public string Username, Password, Email, AvatarUrl, Name, City, State, CountryCode, AboutMe, StatusMessage = "";
        public DateTime StatusTime = DateTime.UtcNow;
        public List<Identity> Identities = new List<Identity>();
        public int Visible => Status == 3 ? 0 : Status; // Invisible shows as Offline to others
    }
    public class Identity { public int Platform, GameID; public string Name, Character, Description, Region; }
    /// <summary>One user's side of a friendship: its status name (FriendshipStatus) as that user sees it.</summary>
    public class Link { public string Status, Nickname, Message; public bool Favorite; public DateTime Confirmed; }
    public class Member { public int UserID, Preference; public bool Favorite, Owner; public DateTime Joined = DateTime.UtcNow; public HashSet<int> Roles = new HashSet<int>(); }
    public class Group
    {
        public Guid ID = Guid.NewGuid();
        public string Title, Motd = "", VoiceCode;
        public bool ForcePushToTalk;
        public Dictionary<int, Member> Members = new Dictionary<int, Member>();
        public Dictionary<int, string> Roles = new Dictionary<int, string> { { 1, "Owner" }, { 2, "Member" } }; // role id -> name; 1 owners, 2 members
    }
    public class Message { public Guid ClientID, ServerID = Guid.NewGuid(), AttachmentID; public int SenderID; public string Body; public long Timestamp; }
    public class Conversation { public string ID; public List<Message> Messages = new List<Message>(); public Dictionary<int, DateTime> Read = new Dictionary<int, DateTime>(); public int HistoryRequests; }
    public class Session { public string ID, MachineKey, DeviceID, PushKitToken; public int UserID, Platform; }
    public class Call { public string ID, Code, ConversationID; public int HostID; public long AccessToken; public HashSet<int> Members = new HashSet<int>(); public Dictionary<int, int> Invited = new Dictionary<int, int>(); public bool Locked; } // Invited: added friend -> who added them

    public class State
    {
        public readonly object Lock = new object();
        public readonly Dictionary<int, User> Users = new Dictionary<int, User>();
        public readonly Dictionary<string, int> Tokens = new Dictionary<string, int>();        // login token -> user
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>(); // hub session id -> session
        public readonly Dictionary<(int, int), Link> Links = new Dictionary<(int, int), Link>();
        public readonly HashSet<(int, int)> DeclinedSuggestions = new HashSet<(int, int)>();
        public readonly Dictionary<Guid, Group> Groups = new Dictionary<Guid, Group>();
        public readonly Dictionary<string, Conversation> Conversations = new Dictionary<string, Conversation>();
        public readonly Dictionary<string, Call> Calls = new Dictionary<string, Call>();
        public readonly List<(int UserID, string Json)> UsageProfiles = new List<(int, string)>(), AbuseReports = new List<(int, string)>(), IssueReports = new List<(int, string)>();
        public readonly Dictionary<string, (string Type, byte[] Data)> Images = new Dictionary<string, (string, byte[])>();
        public readonly Dictionary<int, string> Games = new Dictionary<int, string> { { 1, "Stand-in Quest" }, { 2, "Loopback Legends" } };
        /// <summary>Paths (prefix, case-insensitive) answered with 500, for tests of the callers' error paths.</summary>
        public readonly HashSet<string> Failing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public Notifications Push;
        public VoiceServer Voice;
        int nextUserID = 1000;

        public User AddUser(string username, string password, string email)
        {
            lock (Lock)
            {
                var u = new User { ID = ++nextUserID, Username = username, Password = password, Email = email };
                u.AvatarUrl = "avatar://" + u.ID;
                Users[u.ID] = u;
                return u;
            }
        }
        public User FindUser(string username) { lock (Lock) return Users.Values.FirstOrDefault(u => string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase)); }
        public User UserOf(string token) { lock (Lock) return token != null && Tokens.TryGetValue(token, out var id) ? Users[id] : null; }
        public Link LinkOf(int me, int other) { lock (Lock) return Links.TryGetValue((me, other), out var l) ? l : null; }
        public bool AreFriends(int a, int b) => LinkOf(a, b)?.Status == "Confirmed";
        public IEnumerable<int> FriendsOf(int u) { lock (Lock) return Links.Where(k => k.Key.Item1 == u && k.Value.Status == "Confirmed").Select(k => k.Key.Item2).ToList(); }

        /// <summary>Makes two users confirmed friends at once (for seeding the state).</summary>
        public void MakeFriends(int a, int b)
        {
            lock (Lock) { var now = DateTime.UtcNow; Links[(a, b)] = new Link { Status = "Confirmed", Confirmed = now }; Links[(b, a)] = new Link { Status = "Confirmed", Confirmed = now }; }
        }

        public Group AddGroup(string title, int owner, IEnumerable<int> members)
        {
            lock (Lock)
            {
                var g = new Group { Title = title };
                g.Members[owner] = new Member { UserID = owner, Owner = true };
                foreach (var m in members ?? Enumerable.Empty<int>())
                    if (Users.ContainsKey(m) && !g.Members.ContainsKey(m)) g.Members[m] = new Member { UserID = m };
                Groups[g.ID] = g;
                return g;
            }
        }

        public static string FriendConversationID(int a, int b) => Math.Min(a, b) + ":" + Math.Max(a, b);

        /// <summary>The users who may read and write a conversation ("a:b" between confirmed friends, or a group's id), or null.</summary>
        public List<int> MembersOf(string conversationID)
        {
            lock (Lock)
            {
                var parts = (conversationID ?? "").Split(':');
                if (parts.Length == 2 && int.TryParse(parts[0], out var a) && int.TryParse(parts[1], out var b))
                    return AreFriends(a, b) ? new List<int> { a, b } : null;
                return Guid.TryParse(conversationID, out var g) && Groups.TryGetValue(g, out var group) ? group.Members.Keys.ToList() : null;
            }
        }
        public Conversation ConversationOf(string id) { lock (Lock) { if (!Conversations.TryGetValue(id, out var c)) Conversations[id] = c = new Conversation { ID = id }; return c; } }

        /// <summary>Friends of friends who are not yet related to the user and whose suggestion was not declined.</summary>
        public List<(User User, int Mutual)> SuggestionsFor(int u)
        {
            lock (Lock)
            {
                var mine = FriendsOf(u).ToList();
                return mine.SelectMany(FriendsOf).Where(o => o != u && !Links.ContainsKey((u, o)) && !DeclinedSuggestions.Contains((u, o)))
                    .GroupBy(o => o).Select(x => (Users[x.Key], x.Count())).ToList();
            }
        }

        // ---- the JSON shapes of the contracts, as one viewer sees them ----

        public object UserContract(User u, bool self = true) => new
        {
            UserID = u.ID, u.Username, ConnectionStatus = self ? u.Status : u.Visible, CustomStatusMessage = u.StatusMessage, CustomStatusTimestamp = u.StatusTime,
            FriendCount = FriendsOf(u.ID).Count(), u.AvatarUrl, CurrentGameID = u.GameID, u.Name, u.City, u.State, u.CountryCode, u.AboutMe, u.Email
        };

        /// <summary>When the conversation last had a message, when the viewer read it, and how many of the others' messages are newer.</summary>
        public (DateTime Messaged, DateTime Read, int Unread) ReadState(string conversationID, int viewer, DateTime since)
        {
            lock (Lock)
            {
                if (!Conversations.TryGetValue(conversationID, out var c)) return (since, since, 0);
                var read = c.Read.TryGetValue(viewer, out var r) ? r : since;
                var last = c.Messages.Count > 0 ? Time(c.Messages[^1].Timestamp) : since;
                return (last, read, c.Messages.Count(m => m.SenderID != viewer && Time(m.Timestamp) > read));
            }
        }
        public static DateTime Time(long ms) => DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime;

        public object Friendship(int me, int other)
        {
            var l = LinkOf(me, other); var o = Users[other];
            var rs = ReadState(FriendConversationID(me, other), me, l.Confirmed);
            return new
            {
                Status = l.Status, OtherUserID = o.ID, OtherUsername = o.Username, OtherUserNickname = l.Nickname, OtherUserConnectionStatus = o.Visible,
                InvitationMessage = l.Message, IsFavorite = l.Favorite, OtherUserStatusMessage = o.StatusMessage, OtherUserStatusTimestamp = o.StatusTime,
                OtherUserGameID = o.GameID, OtherUserAvatarUrl = o.AvatarUrl, DateConfirmed = l.Confirmed, DateMessaged = rs.Messaged, DateRead = rs.Read, UnreadCount = rs.Unread
            };
        }

                public static int[] RolesOf(Member m) => m.Roles.Prepend(m.Owner ? 1 : 2).Distinct().ToArray();
        public object MemberContract(Member m) => new { UserID = m.UserID, Users[m.UserID].Username, Nickname = (string)null, Roles = RolesOf(m) };

        public object GroupNotification(Group g, int viewer)
        {
            lock (Lock)
            {
                g.Members.TryGetValue(viewer, out var me);
                var rs = ReadState(g.ID.ToString(), viewer, me?.Joined ?? DateTime.UtcNow);
                return new
                {
                    GroupID = g.ID, RootGroupID = g.ID, ParentGroupID = Guid.Empty, GroupTitle = g.Title, AvatarUrl = (string)null, GroupType = 0, GroupSubType = 0,
                    IsDefaultChannel = false, MemberCount = g.Members.Count, VoiceSessionCode = g.VoiceCode, MessageOfTheDay = g.Motd, g.ForcePushToTalk,
                    Membership = me == null ? null : new { IsFavorite = me.Favorite, NotificationPreference = me.Preference, DateMessaged = rs.Messaged, DateRead = rs.Read, UnreadCount = rs.Unread, Roles = RolesOf(me) },
                    Members = g.Members.Values.Select(MemberContract).ToArray(),
                    Channels = new object[0],
                    Roles = g.Roles.Select(r => new { RoleID = r.Key, Name = r.Value, Rank = r.Key }).ToArray(),
                    RolePermissions = g.Roles.Keys.ToDictionary(r => r, r => 1) // GroupPermissions.Access
                };
            }
        }

        public object MessageNotification(string conversationID, Message m, int viewer)
        {
            var parts = conversationID.Split(':');
            int other = parts.Length == 2 ? parts.Select(int.Parse).First(x => x != m.SenderID || parts[0] == parts[1]) : 0;
            string contact = parts.Length == 2 ? (viewer == m.SenderID ? other : m.SenderID).ToString() : conversationID;
            return new
            {
                ClientID = m.ClientID.ToString(), ServerID = m.ServerID.ToString(), ContactID = contact, ConversationID = conversationID, Body = m.Body,
                SenderName = Users[m.SenderID].Username, SenderID = m.SenderID, RecipientID = other, Timestamp = m.Timestamp,
                AttachmentID = m.AttachmentID, IsDeleted = false, NotificationType = 0, DeletedUserID = 0, DeletedUsername = (string)null, DeletedTimestamp = 0L
            };
        }
    }
}
