// Stands in for the hub REST services (session, account, users, contacts, friendships, suggestions, conversations, groups, servers, calls), answering from the in-memory state and pushing changes on the websocket.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using N = Dratavo.StubServer.Notifications;

namespace Dratavo.StubServer
{
    public class HttpError : Exception { public int Status; public HttpError(int status) { Status = status; } }

    /// <summary>One call: the signed-in user, the route values, the query and the JSON body.</summary>
    public class Req
    {
        public State S; public User Me; public HttpContext Ctx; public JToken Body;
        public string Arg(string name) => Ctx.Request.RouteValues.TryGetValue(name, out var v) ? v?.ToString() : Ctx.Request.Query[name].ToString();
        public int Int(string name) => int.TryParse(Arg(name), out var i) ? i : throw new HttpError(400);
        public Guid Guid(string name) => System.Guid.TryParse(Arg(name), out var g) ? g : throw new HttpError(400);
        public User UserArg(string name) => S.Users.TryGetValue(Int(name), out var u) ? u : throw new HttpError(404);
        public Group GroupArg(string name = "groupID", bool member = true)
        {
            if (!S.Groups.TryGetValue(Guid(name), out var g)) throw new HttpError(404);
            if (member && !g.Members.ContainsKey(Me.ID)) throw new HttpError(403);
            return g;
        }
    }

    public static class Hub
    {
        static void On(WebApplication app, State s, string verb, string pattern, Func<Req, object> handler)
        {
            app.MapMethods(pattern, new[] { verb }, async (HttpContext ctx) =>
            {
                var c = new Req { S = s, Ctx = ctx, Me = Auth(s, ctx), Body = await Http.Body(ctx) };
                if (c.Me == null) { ctx.Response.StatusCode = 401; return; }
                object result;
                try { lock (s.Lock) result = handler(c); }
                catch (HttpError e) { ctx.Response.StatusCode = e.Status; return; }
                if (result == null) ctx.Response.StatusCode = 200; else await Http.Json(ctx, result);
            });
        }

        /// <summary>The hub's AuthenticationToken header: the login token itself, or JSON holding it as Token.</summary>
        static User Auth(State s, HttpContext ctx)
        {
            var h = ctx.Request.Headers["AuthenticationToken"].ToString();
            if (h.StartsWith("{")) try { h = (string)JObject.Parse(h)["Token"]; } catch (Exception) { }
            return s.UserOf(h);
        }

        static void Friendship(State s, int a, int b) { s.Push.ToUser(a, N.FriendshipChange, new { Friendship = s.Friendship(a, b) }); s.Push.ToUser(b, N.FriendshipChange, new { Friendship = s.Friendship(b, a) }); }
        static object Suggestion(State s, User u) => new { FriendID = u.ID, u.Username, u.AvatarUrl, FriendCount = s.FriendsOf(u.ID).Count(), Type = 0, GameID = u.GameID, Platform = 0 };
        static void Suggestions(State s, int u) => s.Push.ToUser(u, N.FriendSuggestions, new { Suggestions = s.SuggestionsFor(u).Select(x => Suggestion(s, x.User)).ToArray() });
        static void GroupChange(State s, Group g, string type, IEnumerable<int> to, IEnumerable<Member> members) =>
            s.Push.ToUsers(to, N.GroupChange, u => new { ChangeType = type, Group = s.GroupNotification(g, u), Members = members.Select(s.MemberContract).ToArray(), ChildGroups = new object[0], TimeStamp = DateTime.UtcNow });
        static void GroupPreference(State s, Group g, Member m) => s.Push.ToUser(m.UserID, N.GroupPreference, new { GroupID = g.ID, Preference = m.Preference, IsFavorite = m.Favorite, Timestamp = DateTime.UtcNow });
        static Link Mine(Req c, string arg = "friendID") => c.S.LinkOf(c.Me.ID, c.UserArg(arg).ID) ?? throw new HttpError(404);
        static string Text(JToken body, string field) => body.Type == JTokenType.String ? (string)body : (string)body[field];

        public static void Map(WebApplication app, State s)
        {
            // ---- session ----
            On(app, s, "POST", "/session/sessions", c =>
            {
                var id = Guid.NewGuid().ToString("N");
                s.Sessions[id] = new Session { ID = id, UserID = c.Me.ID, MachineKey = (string)c.Body["MachineKey"], DeviceID = (string)c.Body["DeviceID"], PushKitToken = (string)c.Body["PushKitToken"], Platform = (int?)c.Body["Platform"] ?? 0 };
                return new { SessionID = id, MachineKey = s.Sessions[id].MachineKey, User = s.UserContract(c.Me) };
            });
            On(app, s, "DELETE", "/session/sessions/{machineKey}", c =>
            {
                var gone = s.Sessions.Values.Where(x => x.UserID == c.Me.ID && string.Equals(x.MachineKey, c.Arg("machineKey"), StringComparison.OrdinalIgnoreCase)).ToList();
                gone.ForEach(x => s.Sessions.Remove(x.ID));
                return gone.Count > 0 ? null : throw new HttpError(404);
            });
            On(app, s, "POST", "/session/sessions/{machineKey}", c =>
            {
                foreach (var x in s.Sessions.Values.Where(x => x.UserID == c.Me.ID && string.Equals(x.MachineKey, c.Arg("machineKey"), StringComparison.OrdinalIgnoreCase)))
                { x.DeviceID = (string)c.Body["DeviceID"]; x.PushKitToken = (string)c.Body["PushKitID"]; }
                return null;
            });

            // ---- account ----
            On(app, s, "POST", "/account/account/profile", c =>
            {
                var u = c.Me; var b = c.Body;
                u.Name = (string)b["Name"] ?? u.Name; u.City = (string)b["City"] ?? u.City; u.State = (string)b["State"] ?? u.State;
                u.CountryCode = (string)b["CountryCode"] ?? u.CountryCode; u.AboutMe = (string)b["AboutMe"] ?? u.AboutMe;
                u.AvatarUrl = (string)b["AvatarUrl"] ?? u.AvatarUrl;
                s.Push.ToUser(u.ID, N.UserChange, new { User = s.UserContract(u) });
                return null;
            });
            On(app, s, "POST", "/account/account/status", c => { s.Push.SetPresence(c.Me.ID, (int?)c.Body["Status"] ?? 1, (string)c.Body["CustomStatusMessage"] ?? ""); return null; });
            On(app, s, "GET", "/account/account/push-preferences", c => new { FriendMessagePushPreference = c.Me.FriendPush, GroupMessagePushPreference = c.Me.GroupPush, FriendRequestPushEnabled = c.Me.RequestPush, MentionsPushEnabled = c.Me.MentionPush });
            On(app, s, "POST", "/account/account/push-preferences", c =>
            {
                var b = c.Body; var u = c.Me;
                u.FriendPush = (int?)b["FriendMessagePushPreference"] ?? u.FriendPush; u.GroupPush = (int?)b["GroupMessagePushPreference"] ?? u.GroupPush;
                u.RequestPush = (bool?)b["FriendRequestPushEnabled"] ?? u.RequestPush; u.MentionPush = (bool?)b["MentionsPushEnabled"] ?? u.MentionPush;
                return null;
            });

            // ---- users ----
            On(app, s, "GET", "/users/users/{userID}", c =>
            {
                var u = c.UserArg("userID");
                var mutual = s.FriendsOf(c.Me.ID).Intersect(s.FriendsOf(u.ID)).Where(m => m != u.ID && m != c.Me.ID);
                return new
                {
                    UserID = u.ID, u.Username, u.Name, u.City, u.State, u.CountryCode, u.AboutMe, u.AvatarUrl, FriendCount = s.FriendsOf(u.ID).Count(), LastGameID = u.GameID,
                    MutualFriends = mutual.Select(m => new { UserID = m, s.Users[m].Username, MutualUserIDs = new[] { c.Me.ID, u.ID } }).ToArray(),
                    Identities = u.Identities.Select(i => new { DisplayName = i.Name, i.GameID, i.Platform, u.AvatarUrl }).ToArray()
                };
            });

            // ---- contacts ----
            On(app, s, "GET", "/contacts/contacts", c => new
            {
                Friends = s.Links.Keys.Where(k => k.Item1 == c.Me.ID).Select(k => s.Friendship(c.Me.ID, k.Item2)).ToArray(),
                Groups = s.Groups.Values.Where(g => g.Members.ContainsKey(c.Me.ID)).Select(g => s.GroupNotification(g, c.Me.ID)).ToArray()
            });

            // ---- friendships ----
            On(app, s, "POST", "/friendships/friendships/{friendID}", c =>
            {
                var o = c.UserArg("friendID"); int me = c.Me.ID;
                if (o.ID == me) throw new HttpError(400);
                var mine = s.LinkOf(me, o.ID);
                if (mine?.Status == "Confirmed") return null;
                bool confirms = mine?.Status == "AwaitingMe";
                if (confirms) { var now = DateTime.UtcNow; mine.Status = s.Links[(o.ID, me)].Status = "Confirmed"; mine.Confirmed = s.Links[(o.ID, me)].Confirmed = now; }
                else
                {
                    var msg = (string)c.Body["InvitationMessage"];
                    var now = DateTime.UtcNow; // the request's date until it is confirmed
                    s.Links[(me, o.ID)] = new Link { Status = "AwaitingThem", Message = msg, Confirmed = now };
                    s.Links[(o.ID, me)] = new Link { Status = "AwaitingMe", Message = msg, Confirmed = now };
                }
                Friendship(s, me, o.ID);
                s.Push.ToDevices(o.ID, confirms ? N.PushFriendConfirmation : N.PushFriendRequest, c.Me, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                return null;
            });
            On(app, s, "POST", "/friendships/friendships/{friendID}/confirm", c =>
            {
                var mine = Mine(c); int o = c.Int("friendID");
                if (mine.Status != "AwaitingMe") throw new HttpError(409);
                mine.Status = s.Links[(o, c.Me.ID)].Status = "Confirmed"; mine.Confirmed = s.Links[(o, c.Me.ID)].Confirmed = DateTime.UtcNow;
                Friendship(s, c.Me.ID, o); Suggestions(s, c.Me.ID); Suggestions(s, o);
                s.Push.ToDevices(o, N.PushFriendConfirmation, c.Me, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
                return null;
            });
            On(app, s, "POST", "/friendships/friendships/{friendID}/decline", c =>
            {
                var mine = Mine(c); int o = c.Int("friendID");
                if (mine.Status != "AwaitingMe") throw new HttpError(409);
                mine.Status = "DeclinedByMe"; s.Links[(o, c.Me.ID)].Status = "DeclinedByThem";
                Friendship(s, c.Me.ID, o);
                return null;
            });
            On(app, s, "DELETE", "/friendships/friendships/{friendID}", c =>
            {
                Mine(c); int o = c.Int("friendID");
                s.Links.Remove((c.Me.ID, o)); s.Links.Remove((o, c.Me.ID));
                s.Push.ToUser(o, N.FriendshipRemoved, new { FriendID = c.Me.ID }); // the remover's app drops the friend itself on the reply
                return null;
            });
            On(app, s, "POST", "/friendships/friendships/{friendID}/nickname", c =>
            {
                Mine(c).Nickname = Text(c.Body, "Nickname");
                s.Push.ToUser(c.Me.ID, N.FriendshipChange, new { Friendship = s.Friendship(c.Me.ID, c.Int("friendID")) });
                return null;
            });
            foreach (var (verb, value) in new[] { ("POST", true), ("DELETE", false) })
                On(app, s, verb, "/friendships/friendships/{friendID}/favorite", c =>
                {
                    Mine(c).Favorite = value;
                    s.Push.ToUser(c.Me.ID, N.FriendshipChange, new { Friendship = s.Friendship(c.Me.ID, c.Int("friendID")) });
                    return null;
                });
            On(app, s, "GET", "/friendships/friendships/search", c =>
            {
                var term = (c.Arg("query") ?? "").Trim().ToLowerInvariant(); bool any = term.Length > 0;
                var users = s.Users.Values.Where(u => u.ID != c.Me.ID).ToList();
                int Count(User u) => s.FriendsOf(u.ID).Count();
                int Availability(User u) => s.LinkOf(c.Me.ID, u.ID) == null ? 0 : 1; // FriendshipRequestAvailability Allowed / NotAllowed
                return new
                {
                    Status = any ? 1 : 3, // FriendSearchStatus Successful / Invalid
                    EmailMatches = users.Where(u => any && string.Equals(u.Email, term, StringComparison.OrdinalIgnoreCase)).Select(u => new { UserID = u.ID, EmailAddress = u.Email, u.Username, u.AvatarUrl, FriendCount = Count(u), Availability = Availability(u) }).ToArray(),
                    UserMatches = users.Where(u => any && u.Username.ToLowerInvariant().Contains(term)).Select(u => new { UserID = u.ID, u.Username, u.AvatarUrl, FriendCount = Count(u), Availability = Availability(u) }).ToArray(),
                    PlatformMatches = users.SelectMany(u => u.Identities.Where(i => any && i.Character == null && (i.Name ?? "").ToLowerInvariant().Contains(term))
                        .Select(i => new { UserID = u.ID, Identity = i.Name, i.Platform, u.Username, u.AvatarUrl, FriendCount = Count(u), Availability = Availability(u) })).ToArray(),
                    CharacterMatches = users.SelectMany(u => u.Identities.Where(i => any && i.Character != null && i.Character.ToLowerInvariant().Contains(term))
                        .Select(i => new { UserID = u.ID, CharacterName = i.Character, i.Description, ServerRegion = i.Region, i.GameID, u.Username, u.AvatarUrl, Availability = Availability(u) })).ToArray()
                };
            });

            // ---- friend suggestions ----
            On(app, s, "GET", "/friendsuggestions/friend-suggestions", c => s.SuggestionsFor(c.Me.ID).Select(x => Suggestion(s, x.User)).ToArray());
            On(app, s, "POST", "/friendsuggestions/friend-suggestions/{friendID}/decline", c =>
            {
                var o = c.UserArg("friendID");
                if (!s.SuggestionsFor(c.Me.ID).Any(x => x.User == o)) throw new HttpError(404);
                s.DeclinedSuggestions.Add((c.Me.ID, o.ID));
                return null;
            });

            // ---- conversations ----
            On(app, s, "GET", "/conversations/conversations/{conversationID}", c =>
            {
                var id = c.Arg("conversationID");
                if (!(s.MembersOf(id)?.Contains(c.Me.ID) ?? false)) throw new HttpError(403);
                long before = long.TryParse(c.Arg("endTimestamp"), out var t) && t > 0 ? t : long.MaxValue;
                int size = int.TryParse(c.Arg("pageSize"), out var p) && p > 0 ? p : 20;
                s.ConversationOf(id).HistoryRequests++;
                var page = s.ConversationOf(id).Messages.Where(m => m.Timestamp < before).ToList();
                return page.Skip(Math.Max(0, page.Count - size)).Select(m => s.MessageNotification(id, m, c.Me.ID)).ToArray();
            });

            // ---- groups ----
            On(app, s, "POST", "/groups/groups", c =>
            {
                var ids = (c.Body["RecipientsUserIDs"] as JArray)?.Select(x => (int)x).Where(i => s.AreFriends(c.Me.ID, i)).ToList() ?? new List<int>();
                var title = (string)c.Body["Title"];
                var g = s.AddGroup(string.IsNullOrWhiteSpace(title) ? string.Join(", ", ids.Prepend(c.Me.ID).Select(i => s.Users[i].Username)) : title, c.Me.ID, ids);
                g.Roles[1] = (string)c.Body["OwnerRoleName"] ?? g.Roles[1]; g.Roles[2] = (string)c.Body["MemberRoleName"] ?? g.Roles[2];
                GroupChange(s, g, "CreateGroup", g.Members.Keys.Where(m => m != c.Me.ID), g.Members.Values);
                return s.GroupNotification(g, c.Me.ID);
            });
            On(app, s, "GET", "/groups/groups/{groupID}", c => s.GroupNotification(c.GroupArg(), c.Me.ID));
            On(app, s, "POST", "/groups/groups/{groupID}/settings", c =>
            {
                var g = c.GroupArg(); var b = c.Body;
                g.Title = string.IsNullOrWhiteSpace((string)b["Title"]) ? g.Title : (string)b["Title"];
                g.Motd = (string)b["MessageOfTheDay"] ?? g.Motd; g.ForcePushToTalk = (bool?)b["ForcePushToTalk"] ?? g.ForcePushToTalk;
                GroupChange(s, g, "ChangeInfo", g.Members.Keys, new Member[0]);
                return null;
            });
            On(app, s, "POST", "/groups/groups/{groupID}/notification-preferences", c =>
            {
                var g = c.GroupArg(); var m = g.Members[c.Me.ID];
                m.Preference = (int?)c.Body["Preference"] ?? m.Preference;
                GroupPreference(s, g, m);
                return null;
            });
            foreach (var (verb, value) in new[] { ("POST", true), ("DELETE", false) })
                On(app, s, verb, "/groups/groups/{groupID}/favorite", c => { var g = c.GroupArg(); var m = g.Members[c.Me.ID]; m.Favorite = value; GroupPreference(s, g, m); return null; });
            On(app, s, "POST", "/groups/groups/{groupID}/members", c =>
            {
                var g = c.GroupArg();
                var added = ((c.Body as JArray) ?? (c.Body["UserIDs"] as JArray) ?? new JArray()).Select(x => (int)x).Distinct()
                    .Where(i => s.Users.ContainsKey(i) && !g.Members.ContainsKey(i)).Select(i => g.Members[i] = new Member { UserID = i }).ToList();
                if (added.Count == 0) throw new HttpError(400);
                GroupChange(s, g, "AddUsers", g.Members.Keys, added);
                return null;
            });
            On(app, s, "GET", "/groups/groups/{groupID}/members", c =>
            {
                var g = c.GroupArg();
                int page = int.TryParse(c.Arg("page"), out var k) ? k : 0, size = int.TryParse(c.Arg("pageSize"), out var t) && t > 0 ? t : 1000;
                return g.Members.Values.OrderBy(m => m.Joined).Skip(page * size).Take(size).Select(s.MemberContract).ToArray();
            });
            On(app, s, "POST", "/groups/groups/{groupID}/leave", c =>
            {
                var g = c.GroupArg(); var m = g.Members[c.Me.ID];
                var told = g.Members.Keys.ToList();
                g.Members.Remove(c.Me.ID);
                if (m.Owner && g.Members.Count > 0) g.Members.Values.OrderBy(x => x.Joined).First().Owner = true;
                if (g.Members.Count == 0) s.Groups.Remove(g.ID);
                GroupChange(s, g, "RemoveUsers", told, new[] { m });
                return null;
            });

            // ---- servers (roles) ----
            foreach (var (verb, add) in new[] { ("POST", true), ("DELETE", false) })
                On(app, s, verb, "/servers/servers/{groupID}/members/{userID}/roles/{roleID}", c =>
                {
                    var g = c.GroupArg(); int role = c.Int("roleID");
                    if (!g.Members[c.Me.ID].Owner) throw new HttpError(403);
                    if (!g.Members.TryGetValue(c.Int("userID"), out var m) || !g.Roles.ContainsKey(role)) throw new HttpError(404);
                    if (add) m.Roles.Add(role); else m.Roles.Remove(role);
                    GroupChange(s, g, "UpdateUsers", g.Members.Keys, new[] { m });
                    return null;
                });
            On(app, s, "POST", "/servers/servers/{groupID}/roles/{roleID}", c =>
            {
                var g = c.GroupArg();
                if (!g.Members[c.Me.ID].Owner) throw new HttpError(403);
                g.Roles[c.Int("roleID")] = (string)c.Body["Name"] ?? "Role " + c.Int("roleID");
                GroupChange(s, g, "RoleNamesChanged", g.Members.Keys, new Member[0]);
                return null;
            });

            // ---- calls ----
            On(app, s, "POST", "/calls/calls/conversations/{conversationID}", c =>
            {
                var id = c.Arg("conversationID"); var members = s.MembersOf(id);
                if (!(members?.Contains(c.Me.ID) ?? false)) throw new HttpError(403);
                // A friend added to a call asks for the call of their conversation with who added them: it is that call, while the invitation stands.
                var call = s.Calls.Values.FirstOrDefault(x => x.Invited.TryGetValue(c.Me.ID, out var by) && State.FriendConversationID(c.Me.ID, by) == id) ?? s.Calls.Values.FirstOrDefault(x => x.ConversationID == id);
                if (call == null || (bool?)c.Body["Force"] == true)
                {
                    call = NewCall(s, c.Me.ID, id);
                    if (Guid.TryParse(id, out var gid) && s.Groups.TryGetValue(gid, out var g)) { g.VoiceCode = call.Code; GroupChange(s, g, "VoiceSessionStarted", g.Members.Keys, new Member[0]); }
                }
                call.Invited.Remove(c.Me.ID);
                call.Members.Add(c.Me.ID);
                var note = CallNote(c, call);
                if ((bool?)c.Body["SendInvitation"] == true) s.Push.ToUsers(members.Where(m => m != c.Me.ID), N.CallNotification, _ => note);
                return note;
            });
            On(app, s, "POST", "/calls/calls/adhoc", c => { var call = NewCall(s, c.Me.ID, null); call.Members.Add(c.Me.ID); return CallNote(c, call); });
            On(app, s, "POST", "/calls/calls/{code}/members/{friendID}", c =>
            {
                var call = CallArg(c); var f = c.UserArg("friendID");
                if (!s.AreFriends(c.Me.ID, f.ID)) throw new HttpError(403);
                call.Invited[f.ID] = c.Me.ID;
                s.Voice?.Invite(call.ID, f);
                s.Push.ToUser(f.ID, N.CallNotification, CallNote(c, call));
                return null;
            });
            foreach (var (action, reason) in new[] { ("accept", 0), ("decline", 1) })
                On(app, s, "POST", "/calls/calls/{code}/" + action, c =>
                {
                    var call = CallArg(c);
                    if (reason == 0) call.Members.Add(c.Me.ID); else { call.Invited.Remove(c.Me.ID); s.Voice?.Decline(call.ID, c.Me.ID); }
                    s.Push.ToUser(call.HostID, N.CallResponded, new { CallID = call.ID, UserID = c.Me.ID, Reason = reason });
                    return null;
                });
            On(app, s, "POST", "/calls/calls/{code}/unlock", c => { var call = CallArg(c); if (call.HostID != c.Me.ID) throw new HttpError(403); call.Locked = false; return null; });
        }

        static Call NewCall(State s, int host, string conversationID)
        {
            var r = new Random();
            var call = new Call { ID = Guid.NewGuid().ToString(), Code = new string(Enumerable.Range(0, 8).Select(_ => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[r.Next(32)]).ToArray()), HostID = host, ConversationID = conversationID, AccessToken = r.NextInt64(1, long.MaxValue) };
            s.Calls[call.ID] = call;
            return call;
        }
        static Call CallArg(Req c) => c.S.Calls.Values.FirstOrDefault(x => x.Code == c.Arg("code") || x.ID == c.Arg("code")) ?? throw new HttpError(404);
        static object CallNote(Req c, Call call) => new
        {
            CallID = call.ID, InviteUrl = "http://invite.example/" + call.Code /* the link form MainActivity opens */, InviteCode = call.Code, ConversationID = call.ConversationID,
            HostName = c.Ctx.Request.Host.Host, IpAddress = c.Ctx.Connection.LocalIpAddress?.ToString(), RegionName = "Local", HostID = call.HostID,
            GameID = (int?)null, AccessToken = call.AccessToken, SenderID = c.Me.ID
        };
    }
}
