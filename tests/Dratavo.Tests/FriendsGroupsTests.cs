/*
 * Exercises the service layer against an in-process server. alice acts through Radium, its
 * FriendsService and the Common models. Other users act either by authenticated REST calls through
 * Rest or through a websocket Peer that receives their notifications. Each test seeds users, links
 * or groups in the server's State, runs one flow, and then checks both State and the client-side
 * models. Checks on client-side lists and statuses wait with Until, while State is mostly read as
 * soon as a call returns.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Common;
using Dratavo.ClientService.Models;
using Dratavo.ServiceClients.Contracts;
using Dratavo.StubServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Group = Common.Group;
using User = Dratavo.StubServer.User;

namespace Dratavo.Tests
{
    /// <summary>
    /// The rest of the service layer's jobs (friendships, search, suggestions, groups, profiles, status, settings, reports, errors)
    /// through Radium, FriendsServiceManager and the Common models; the other users act by REST calls or a websocket peer.
    /// </summary>
    public sealed partial class AppServiceTests
    {
        /// <summary>
        /// Every user shares one password, and the email is the name at example.org, which lets
        /// FindFriends search by email.
        /// </summary>
        User Add(string name) => server.State.AddUser(name, "secret1", name + "@example.org");
        /// <summary>
        /// Most calls in these tests go through this manager.
        /// </summary>
        FriendsServiceManager Friends => Radium.FriendsService;

        /// <summary>A hub REST call made by another user (with a login token of that user's own).</summary>
        JToken Rest(User u, string method, string path, object body = null)
        {
            // Registers a token for u before each call, so the request authenticates as u without
            // a sign-in. Tokens is written under the Lock because the server's threads read it.
            lock (server.State.Lock) server.State.Tokens["token-" + u.ID] = u.ID;
            using var http = new HttpClient();
            var req = new HttpRequestMessage(new HttpMethod(method), server.BaseUrl + path);
            req.Headers.Add("AuthenticationToken", "token-" + u.ID);
            // Bodies are sent as UTF-8 JSON. A null body sends no content.
            if (body != null) req.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var r = http.Send(req);
            // Any non-success status fails the test, with the path and the status as the message.
            Assert.True(r.IsSuccessStatusCode, path + ": " + r.StatusCode);
            var text = r.Content.ReadAsStringAsync().Result;
            // An empty reply returns null instead of failing to parse. Callers that ignore the
            // result rely on this.
            return text.Length == 0 ? null : JToken.Parse(text);
        }

        [Fact]
        public void RequestFromSearchReachesTheOtherWhoConfirms()
        {
            // The name is longer than the "bobb" searched for below, so the search matches on part
            // of a username.
            var bob = Add("bobby");
            var me = SignIn("alice");
            using var peer = new Peer(server, bob.ID);
            // Exactly one hit comes back, and it must be a username match.
            var hit = Assert.IsType<UsernameFindFriendResult>(Assert.Single(Friends.FindFriends("bobb")));
            Assert.Equal((bob.ID, FriendshipAvailability.Available), (hit.UserID, hit.FriendshipAvailability));
            Assert.True(hit.RequestFriendship(out _, "hi bob"));
            var note = peer.Next(Notifications.FriendshipChange)["Friendship"];
            Assert.Equal(("AwaitingMe", me.ID, "hi bob"), ((string)note["Status"], (int)note["OtherUserID"], (string)note["InvitationMessage"]));
            // The sent request shows in alice's list only after the client updates, which is why
            // this line waits.
            Until(() => Friends.FriendRequestsSent.Any(f => f.UserID == bob.ID));

            // bob confirms by REST, and alice's client learns of it only through a notification,
            // so both checks that follow wait.
            Rest(bob, "POST", "/friendships/friendships/" + me.ID + "/confirm");
            Until(() => Friends.GetFriendByID(bob.ID).FriendshipStatus == FriendshipStatus.Confirmed);
            Until(() => Friends.ContactsByAlpha.Any(c => c.ID == bob.ID.ToString()));
        }

        [Fact]
        public void IncomingRequestsAppearAndAreConfirmedOrDeclined()
        {
            var s = server.State;
            User bob = Add("bob"), carol = Add("carol");
            var me = SignIn("alice");
            Rest(bob, "POST", "/friendships/friendships/" + me.ID, new { InvitationMessage = "hey" });
            Rest(carol, "POST", "/friendships/friendships/" + me.ID, new { InvitationMessage = "yo" });
            // Both REST requests have to reach alice's client list before they can be handled.
            Until(() => Friends.FriendRequests.Count == 2);
            // The requests are keyed by UserID because the order of the list is not relied on.
            var requests = Friends.FriendRequests.ToDictionary(f => f.UserID);

            Assert.True(requests[bob.ID].Confirm());
            // Read right after Confirm returns, so the friendship is already stored on the server.
            Assert.True(s.AreFriends(bob.ID, me.ID));
            Assert.True(requests[carol.ID].Decline());
            // A decline keeps both links: alice's side reads DeclinedByMe and carol's reads
            // DeclinedByThem.
            Assert.Equal(("DeclinedByMe", "DeclinedByThem"), (s.LinkOf(me.ID, carol.ID).Status, s.LinkOf(carol.ID, me.ID).Status));
            // At the end no requests remain, and bob is the only contact.
            Until(() => Friends.FriendRequests.Count == 0 && Friends.ContactsByAlpha.Select(c => c.DisplayName).SequenceEqual(new[] { "bob" }));
        }

        [Fact]
        public void SuggestionsAreListedRequestedAndDeclined()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob"), carol = Add("carol"), dave = Add("dave");
            // carol and dave are friends only of bob, so both are suggested to alice through him.
            s.MakeFriends(me.ID, bob.ID); s.MakeFriends(bob.ID, carol.ID); s.MakeFriends(bob.ID, dave.ID);
            SignIn("alice");
            Assert.True(Friends.GetMyFriendSuggestions());
            // FriendSuggestionsByAlpha is ordered by username, so carol comes before dave.
            Assert.Equal(new[] { "carol", "dave" }, Friends.FriendSuggestionsByAlpha.Select(x => x.Username));

            // Index 1 is dave. Declining him stores the (alice, dave) pair on the server.
            Assert.True(Friends.FriendSuggestionsByAlpha[1].DeclineFriendship());
            Assert.Contains((me.ID, dave.ID), s.DeclinedSuggestions);
            // carol is the only suggestion left, at index 0. Requesting her sets alice's side of
            // the link to AwaitingThem.
            Assert.True(Friends.FriendSuggestionsByAlpha[0].RequestFriendship(out _, "via bob"));
            Assert.Equal("AwaitingThem", s.LinkOf(me.ID, carol.ID).Status);
            // A suggestion leaves the list once it is declined or requested, so the list is now
            // empty.
            Assert.Empty(Friends.FriendSuggestionsByAlpha);
            Until(() => Friends.FriendRequestsSent.Any(f => f.UserID == carol.ID));
        }

        [Fact]
        public void FriendIsRenamedFavouritedAndRemoved()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob");
            s.MakeFriends(me.ID, bob.ID);
            SignIn("alice");
            using var peer = new Peer(server, bob.ID);
            var friend = Friends.GetFriendByID(bob.ID);

            Assert.True(friend.UpdateNickname("Bobster"));
            // The nickname is stored on alice's link and also becomes the friend's DisplayName.
            Assert.Equal(("Bobster", "Bobster"), (s.LinkOf(me.ID, bob.ID).Nickname, friend.DisplayName));
            Assert.True(Friends.ToggleFavoriteContact(friend));
            Assert.True(s.LinkOf(me.ID, bob.ID).Favorite);
            // The Favorite flag on the link changes at once, but FavoritesByRecency updates later,
            // so it is awaited.
            Until(() => Friends.FavoritesByRecency.Contains(friend));
            // A second toggle turns the flag back off.
            Assert.True(Friends.ToggleFavoriteContact(friend));
            Assert.False(s.LinkOf(me.ID, bob.ID).Favorite);

            Assert.True(friend.Remove());
            Assert.Null(s.LinkOf(me.ID, bob.ID));
            Assert.Null(Friends.GetFriendByID(bob.ID));
            // After Remove, bob's peer gets FriendshipRemoved with alice's ID as FriendID.
            Assert.Equal(me.ID, (int)peer.Next(Notifications.FriendshipRemoved)["FriendID"]);
        }

        [Fact]
        public void FindFriendsReturnsEachKindTheServerFinds()
        {
            var s = server.State;
            User me = Add("alice"), erin = Add("erin"), frank = Add("frank"), gina = Add("gina");
            // frank can be found through a platform identity whose name contains "erin".
            frank.Identities.Add(new Identity { Platform = 2, Name = "erin_steam" });
            // gina can be found through a game character named Erinya.
            gina.Identities.Add(new Identity { GameID = 1, Character = "Erinya", Description = "Mage", Region = "EU" });
            s.MakeFriends(me.ID, erin.ID);
            SignIn("alice");

            var byEmail = Assert.IsType<EmailFindFriendResult>(Assert.Single(Friends.FindFriends("erin@example.org")));
            // A full email address gives one email match. It is marked AlreadyFriends because erin
            // is alice's friend.
            Assert.Equal((erin.ID, FriendshipAvailability.AlreadyFriends), (byEmail.UserID, byEmail.FriendshipAvailability));
            var found = Friends.FindFriends("erin");
            // "erin" alone finds three kinds of match: erin's username, frank's platform identity
            // and gina's character. Each is checked below by its type.
            Assert.Equal(3, found.Count);
            Assert.Equal(erin.ID, found.OfType<UsernameFindFriendResult>().Single().UserID);
            var platform = found.OfType<PlatformFindFriendResult>().Single();
            Assert.Equal((frank.ID, "erin_steam", FriendshipAvailability.Available), (platform.UserID, platform.Identity, platform.FriendshipAvailability));
            var character = found.OfType<CharacterFindFriendResult>().Single();
            Assert.Equal((gina.ID, "Erinya", "Mage", "EU"), (character.UserID, character.CharacterName, character.Description, character.ServerRegion));
            // An empty query returns no results.
            Assert.Empty(Friends.FindFriends(""));
        }

        [Fact]
        public void GroupIsCreatedMessagedExtendedAndDetailed()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob"), carol = Add("carol"), dave = Add("dave");
            foreach (var u in new[] { bob, carol, dave }) s.MakeFriends(me.ID, u.ID);
            SignIn("alice");
            using var peer = new Peer(server, bob.ID);

            // alice is a member as well as the two invited users; created carries the new group's
            // ID.
            Assert.True(Friends.CreateGroup("Raid", out var created, new[] { bob.ID, carol.ID }));
            var held = s.Groups[created.GroupID];
            // The member IDs are sorted so the check does not depend on the dictionary's order.
            Assert.Equal(new[] { me.ID, bob.ID, carol.ID }, held.Members.Keys.OrderBy(i => i));
            Assert.Equal("CreateGroup", (string)peer.Next(Notifications.GroupChange)["ChangeType"]);
            Assert.True(Friends.GetGroupByID(created.GroupID, out var group));
            Assert.Equal("Raid", group.Title);

            Assert.True(Friends.SendGroupMessage(group.GroupID, "raid at 8"));
            var note = peer.Next(Notifications.MessageNotification);
            // The message reaches bob's peer with alice as sender and the group's ID string as its
            // ConversationID.
            Assert.Equal(("raid at 8", me.ID, group.ID), ((string)note["Body"], (int)note["SenderID"], (string)note["ConversationID"]));
            // bob replies through his peer with a fresh ClientID. The reply reaches alice only by
            // notification, so the check waits.
            peer.Send(Notifications.MessageRequest, new { ConversationID = group.ID, ClientID = Guid.NewGuid(), Message = "on my way" });
            Until(() => group.MessagesByTimestamp.OfType<GroupMessage>().Any(m => m.Message == "on my way" && m.SenderID == bob.ID));

            Assert.True(Friends.AddUsersToGroup(group.GroupID, new[] { dave.ID }));
            Assert.True(held.Members.ContainsKey(dave.ID));
            // The local group's members are reloaded before dave is looked up by ID.
            group.LoadDetails(false);
            Assert.Equal("dave", group.GetMemberByID(dave.ID)?.Username);
            Assert.True(Friends.GetGroupDetails(group.GroupID, false, out var details));
            // The details come from the server: all four members and the title.
            Assert.Equal((4, "Raid"), (details.Members.Length, details.GroupTitle));
            Assert.NotNull(details.Channels);
        }

        [Fact]
        public void GroupIsRetitledMutedAndLeft()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob");
            // The group is seeded straight into State, with bob and alice in it.
            var held = s.AddGroup("Old name", bob.ID, new[] { me.ID });
            SignIn("alice");
            using var peer = new Peer(server, bob.ID);
            Assert.True(Friends.GetGroupByID(held.ID, out var group));

            Assert.True(group.UpdateTitle("New name"));
            Assert.Equal("New name", held.Title);
            // bob's peer receives the new title inside the GroupChange's Group object.
            Assert.Equal("New name", (string)peer.Next(Notifications.GroupChange)["Group"]["GroupTitle"]);
            Assert.True(group.Mute());
            // Mute stores Preference 1 on alice's membership, which the client reads as Disabled.
            // Unmute below stores 0, read as Enabled.
            Assert.Equal((1, NotificationPreference.Disabled), (held.Members[me.ID].Preference, group.NotificationPreference));
            Assert.True(group.Unmute());
            Assert.Equal((0, NotificationPreference.Enabled), (held.Members[me.ID].Preference, group.NotificationPreference));
            Assert.True(group.ToggleFavorite());
            Assert.True(held.Members[me.ID].Favorite && group.IsFavorite);

            Assert.True(group.Leave());
            // Leaving removes alice's membership, drops the group locally, and shows up for bob as
            // a RemoveUsers change.
            Assert.False(held.Members.ContainsKey(me.ID));
            Assert.False(Friends.GetGroupByID(held.ID, out _));
            Assert.Equal("RemoveUsers", (string)peer.Next(Notifications.GroupChange)["ChangeType"]);
        }

        [Fact]
        public void FriendsProfileIsReadAndOwnProfileChanged()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob"), carol = Add("carol");
            // With three mutual friendships, bob's FriendCount is 2, and carol is the one friend
            // he shares with alice.
            s.MakeFriends(me.ID, bob.ID); s.MakeFriends(me.ID, carol.ID); s.MakeFriends(bob.ID, carol.ID);
            (bob.Name, bob.City, bob.CountryCode) = ("Bob B", "Oslo", "NO");
            // Platform 2 comes back as FriendPlatform.Steam in the assertion below.
            bob.Identities.Add(new Identity { Name = "bob#1", GameID = 1, Platform = 2 });
            SignIn("alice");

            Assert.True(Friends.GetProfile(bob.ID, out var p));
            // Location joins city and country code as "Oslo, NO".
            Assert.Equal(("bob", "Bob B", "Oslo, NO", 2), (p.Username, p.Name, p.Location, p.FriendCount));
            Assert.Equal(carol.ID, Assert.Single(p.MutualFriends).UserID);
            var identity = Assert.Single(p.Identities);
            Assert.Equal(("bob#1", FriendPlatform.Steam), (identity.DisplayName, identity.Platform));

            Assert.True(Friends.ChangeProfile(new ChangeProfileRequest { Name = "Alice A", City = "Bergen", CountryCode = "NO", AboutMe = "hi" }));
            Assert.Equal(("Alice A", "Bergen"), (me.Name, me.City));
            // ChangeProfile writes to the server's user and also updates Friends.CurrentUser.
            Assert.Equal("Alice A", Friends.CurrentUser.Name);
            Assert.True(Friends.GetProfile(me.ID, out var mine));
            // Reading her own profile returns the new values, and Location again takes the form
            // "city, country".
            Assert.Equal(("Alice A", "Bergen, NO", "hi"), (mine.Name, mine.Location, mine.AboutMe));
        }

        [Fact]
        public void StatusChangesReachFriends()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob");
            s.MakeFriends(me.ID, bob.ID);
            SignIn("alice");
            using var peer = new Peer(server, bob.ID);

            Assert.True(Friends.ChangeStatus(UserConnectionStatus.Away, "brb"));
            JToken seen; // the sign-in's own "Online" may reach bob first
            // Skips every notification that still reports Online, until the Away one arrives.
            do seen = peer.Next(Notifications.FriendshipChange)["Friendship"]; while ((int)seen["OtherUserConnectionStatus"] == (int)UserConnectionStatus.Online);
            Assert.Equal((me.ID, (int)UserConnectionStatus.Away, "brb"), ((int)seen["OtherUserID"], (int)seen["OtherUserConnectionStatus"], (string)seen["OtherUserStatusMessage"]));
            // alice's own status changes on the client later, so it is awaited.
            Until(() => Friends.CurrentUser.ConnectionStatus == UserConnectionStatus.Away);
            Assert.Equal("Away", Friends.CurrentUser.ConnectionStatusDisplay);

            var friend = Friends.GetFriendByID(bob.ID);
            // bob sets DoNotDisturb by REST, and alice's client shows it as "Busy".
            Rest(bob, "POST", "/account/account/status", new { Status = (int)UserConnectionStatus.DoNotDisturb });
            Until(() => friend.ConnectionStatus == UserConnectionStatus.DoNotDisturb);
            Assert.Equal("Busy", friend.ConnectionStatusDisplay);
            // A null status displays as "Unknown".
            Assert.Equal("Unknown", Radium.GetConnectionStatusDisplay(null));
        }

        [Fact]
        public void NotificationSettingsAreStoredAndReadBack()
        {
            var me = SignIn("alice");
            // The arguments, by the assertions below, are friend pushes, group pushes, friend
            // requests and mentions.
            Assert.True(Friends.UpdateNotificationSettings(PushNotificationPreference.Favorites, PushNotificationPreference.None, false, true));
            // The server stores them as numbers: Favorites is 1 and None is 2.
            Assert.Equal((1, 2, false, true), (me.FriendPush, me.GroupPush, me.RequestPush, me.MentionPush));
            Assert.True(Friends.GetNotificationSettings(out var n));
            Assert.Equal((PushNotificationPreference.Favorites, PushNotificationPreference.None, false, true), (n.FriendMessagePushPreference, n.GroupMessagePushPreference, n.FriendRequests, n.Mentions));
            // The message flags follow from the two preferences. Favorites for friends sets only
            // MessagesFromFavoriteFriends, and None for groups sets neither group flag.
            Assert.Equal((false, true, false, false), (n.MessagesFromAllFriends, n.MessagesFromFavoriteFriends, n.MessagesFromAllGroups, n.MessagesFromFavoriteGroups));
        }

        [Fact]
        public void UsageProfileIsSavedAtSignInAndUsersAreReported()
        {
            var s = server.State;
            var bob = Add("bob");
            var me = SignIn("alice");
            // The usage profile is saved some time after sign-in, so its count is polled under the
            // Lock.
            Until(() => { lock (s.Lock) return s.UsageProfiles.Count == 1; });
            var profile = JObject.Parse(s.UsageProfiles[0].Json);
            // The profile is stored under the sender's ID, and that ID also appears inside its
            // JSON.
            Assert.Equal((me.ID, me.ID), (s.UsageProfiles[0].UserID, (int)profile["UserID"]));

            Assert.True(Radium.ReportUser(bob.ID, UserAbuseReportReason.Threats, "mean words"));
            var report = JObject.Parse(Assert.Single(s.AbuseReports).Json);
            // The report reaches the server as JSON carrying the reported ID, the reason as a
            // number and the description.
            Assert.Equal((bob.ID, (int)UserAbuseReportReason.Threats, "mean words"), ((int)report["ReportedUserID"], (int)report["Reason"], (string)report["ReportDescription"]));
            Assert.False(Radium.ReportUser(me.ID, UserAbuseReportReason.Threats, "myself")); // the service answers Error
            // The refused self-report is not stored.
            Assert.Single(s.AbuseReports);
        }

        [Fact]
        public void ServerErrorsAndDisconnectionSurfaceAsFailures()
        {
            var s = server.State;
            User me = Add("alice"), bob = Add("bob"), carol = Add("carol");
            s.MakeFriends(me.ID, bob.ID);
            SignIn("alice");
            var friend = Friends.GetFriendByID(bob.ID);
            // Adding /friendships to Failing makes the friendship calls below fail on the server.
            lock (s.Lock) s.Failing.Add("/friendships");
            Assert.False(friend.UpdateNickname("Bobster"));
            // A failed rename leaves the local Nickname unset.
            Assert.Null(friend.Nickname);
            Assert.False(Friends.RequestFriendship(carol.ID, "carol", out var response));
            // A failed request returns false and hands back the 500 response.
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Null(s.LinkOf(me.ID, carol.ID));
            // Failing is cleared so the rest of the test runs against a working server.
            lock (s.Lock) s.Failing.Clear();

            Assert.True(Radium.DisconnectFromFriendsNotificationClient());
            // Disconnecting returns true at once, but IsConnected turns false later, so it is
            // awaited.
            Until(() => !Radium.IsConnected);
            Assert.False(Friends.MarkConversationAsRead(friend, DateTime.UtcNow));
            // SendInstantMessage still returns true while disconnected; the failure only shows in
            // the message's status.
            Assert.True(Friends.SendInstantMessage(bob.ID, "lost"));
            Assert.Equal(DeliveryStatus.Error, ((InstantMessage)friend.LatestMessage).Status); // nothing was sent
        }
    }
}
