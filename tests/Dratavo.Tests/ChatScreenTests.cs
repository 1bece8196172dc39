/*
 * Tests chats, groups and incoming-message alerts through the device's screens, seeding the stub
 * server's state directly and letting other users act through AppServiceTests.Peer connections or
 * hub REST calls. Each test creates users, friendships, groups or history in St, signs in,
 * navigates with Run, and waits with Holds for both rendered rows and server state, reading shared
 * state under St.Lock. Ms turns minutes ago into Unix milliseconds so seeded messages get a set
 * order, and OpenChat waits for a row to exist before opening it by index.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Widget;
using Common;
using Dratavo.Device;
using Dratavo.OpenGraph;
using Dratavo.StubServer;
using Gcm.Client;
using Xunit;
using N = Dratavo.StubServer.Notifications;

namespace Dratavo.Tests
{
    /// <summary>Chats, groups and incoming-message alerts driven through the screens, against a fresh stand-in server and data folder per test.</summary>
    [Collection("ContractSerializer")]
    public sealed class ChatScreenTests : ScreenSession
    {
        /// <summary>
        /// A larger argument is older: Ms(120) is two hours back, Ms(5) five minutes back.
        /// </summary>
        static long Ms(double minutesAgo) => DateTimeOffset.UtcNow.AddMinutes(-minutesAgo).ToUnixTimeMilliseconds();

        // Opens the chat on the given row of the messages tab.
        void OpenChat(string rowText)
        {
            Run("tab 0");
            // The wait matters because FindIndex below returns -1 for a missing row.
            Holds(() => Row("contact_list", rowText), "no row " + rowText);
            Run("row contact_list " + Array.FindIndex(phone.Rows("contact_list"), r => r.Contains(rowText)));
            Sees("ChatActivity");
        }

        [Fact]
        public void ChatWithFriendShowsSendsReceivesPagesMarksReadAndFavourites()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            var conv = St.ConversationOf(State.FriendConversationID(alice.ID, bob.ID));
            // History from bob runs from 120 to 61 minutes ago, so "old 0" is the oldest and "old
            // 59" the newest.
            for (int i = 0; i < 60; i++) conv.Messages.Add(new Message { ClientID = Guid.NewGuid(), SenderID = bob.ID, Body = "old " + i, Timestamp = Ms(120 - i) });
            SignIn("alice");
            using var peer = new AppServiceTests.Peer(server, bob.ID);
            OpenChat("bob");
            Holds(() => Row("list", "old 59"), "history");
            // Opening the chat must record alice as having read the conversation on the server.
            Holds(() => { lock (St.Lock) return conv.Read.ContainsKey(alice.ID); }, "marked read");

            // The list is scrolled on the main looper; reaching the top makes the app fetch older
            // history until the oldest message shows.
            Looper.MainLooper.Invoke(() => ((ListView)Phone.Find("list")).ScrollTo(0));
            Holds(() => Row("list", "old 0"), "older pages");

            Run("type message hello bob", "tap send");
            // Peer.Next reads the message notification bob's connection receives, proving the send
            // reached the server.
            Assert.Equal("hello bob", (string)peer.Next(N.MessageNotification)["Body"]);
            Holds(() => Row("list", "hello bob"), "sent shown");
            int count = conv.Messages.Count;
            Run("type message ", "tap send");
            // Sending empty text must not add a message to the server's conversation.
            Assert.Equal(count, conv.Messages.Count);

            // Bob sends through his notification connection as if from another device.
            peer.Send(N.MessageRequest, new { ConversationID = conv.ID, ClientID = Guid.NewGuid(), Message = "hi alice" });
            Holds(() => Row("list", "hi alice"), "incoming shown");

            Run("menu Add to favorites");
            // Adding to favourites sets the flag on the friendship link between alice and bob.
            Holds(() => { lock (St.Lock) return St.LinkOf(alice.ID, bob.ID).Favorite; }, "favourite");
        }
    
        [Fact]
        public void GroupChatMentionsMutesShowsMembersAddsRenamesAndLeaves()
        {
            User alice = User("alice"), bob = User("bob"), carol = User("carol"), dave = User("dave");
            St.MakeFriends(alice.ID, bob.ID); St.MakeFriends(alice.ID, dave.ID);
            var g = St.AddGroup("Raiders", alice.ID, new[] { bob.ID, carol.ID });
            SignIn("alice");
            using var peer = new AppServiceTests.Peer(server, carol.ID);
            Run("tab 1");
            Holds(() => Row("GroupsListView", "Raiders"), "group row");
            Run("row GroupsListView 0");
            Sees("ChatActivity");

            Run("type message hi @ca");
            // Typing "@ca" brings up a mention list filtered to carol.
            Holds(() => Row("mentionList", "@carol"), "mention list");
            Run("row mentionList 0", "tap send");
            // A picked mention is sent as "@<user id>:<name>", not as the typed text.
            Assert.Contains("hi @" + carol.ID + ":carol", (string)peer.Next(N.MessageNotification)["Body"]);

            // Reads alice's own membership under the lock; the mute menu sets Preference to 1 and
            // unmute back to 0.
            Member Me() { lock (St.Lock) return g.Members[alice.ID]; }
            Run("menu Mute");
            Holds(() => Me().Preference == 1, "muted");
            Run("menu Unmute");
            Holds(() => Me().Preference == 0, "unmuted");

            Run("menu Members");
            Sees("GroupMembersActivity");
            Holds(() => Row("list_view", "carol") && Row("list_view", "bob"), "members");
            Run("back", "menu Add to group");
            Sees("GroupAddFriendActivity");
            Holds(() => Row("list_view", "dave"), "friend to add");
            // The add screen lists dave as the only pickable friend here, so row 0 is him.
            Run("row list_view 0", "menu Done");
            Holds(() => { lock (St.Lock) return g.Members.ContainsKey(dave.ID); }, "dave added");

            Sees("ChatActivity");
            // The long press opens the group's context menu; the rename dialog's text field is
            // addressed as "password".
            Run("back", "tab 1", "longrow GroupsListView 0", "menu Rename Group", "type password Wreckers", "button OK");
            Holds(() => g.Title == "Wreckers" && Row("GroupsListView", "Wreckers"), "renamed");
            // Leaving removes alice from the group's members on the server.
            Run("longrow GroupsListView 0", "menu Leave this group?", "button OK");
            Holds(() => { lock (St.Lock) return !g.Members.ContainsKey(alice.ID); }, "left");
        }
    
        [Fact]
        public void CreatedGroupWithPickedFriendsAppearsInGroupsTab()
        {
            User alice = User("alice"), bob = User("bob"), carol = User("carol");
            St.MakeFriends(alice.ID, bob.ID); St.MakeFriends(alice.ID, carol.ID);
            SignIn("alice");
            Run("tab 1", "menu Create group");
            Sees("CreateGroupActivity");
            Holds(() => Row("GroupFriendsListView", "carol"), "friends to pick");
            // Names the group and picks both friends before Done.
            Run("type TextEditGroupName Squad", "row GroupFriendsListView 0", "row GroupFriendsListView 1", "menu Done");
            Sees("ChatActivity");
            // Single fails unless exactly one group was created.
            StubServer.Group g; lock (St.Lock) g = St.Groups.Values.Single();
            Assert.Equal("Squad", g.Title);
            // The member ids, sorted, must match alice, bob and carol in that order: the creator
            // plus both picked friends.
            Assert.Equal(new[] { alice.ID, bob.ID, carol.ID }, g.Members.Keys.OrderBy(i => i));
            Run("back", "tab 1");
            Holds(() => Row("GroupsListView", "Squad"), "group in tab");
        }

        [Fact]
        public void IncomingMessageShowsBannerOrInTheBackgroundANotificationThatOpensTheChat()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            var conv = State.FriendConversationID(alice.ID, bob.ID);
            SignIn("alice");
            using var peer = new AppServiceTests.Peer(server, bob.ID);
            peer.Send(N.MessageRequest, new { ConversationID = conv, ClientID = Guid.NewGuid(), Message = "are you there" });
            // While the app is in the foreground an incoming message shows as a "sender: text"
            // banner rather than a notification.
            Holds(() => Snackbar.Shown.Any(s => s.IsShown && s.Text == "bob: are you there"), "banner");
            Run("button Open");
            Sees("ChatActivity");
            // Going back and home puts the app in the background, so the next message becomes a
            // system notification.
            Run("back", "home");
            peer.Send(N.MessageRequest, new { ConversationID = conv, ClientID = Guid.NewGuid(), Message = "hello?" });
            Holds(() => NotificationManager.Device.Shown.Any(n => n.notification.ToString().Contains("hello?")), "notification");
            // Single assumes the notification just awaited is the only one shown.
            Run("notification " + NotificationManager.Device.Shown.Single().id);
            Sees("ChatActivity");
            Holds(() => Row("list", "hello?"), "chat opened");
        }

        [Fact]
        public void RowsShowEmoticonsYoutubeThumbnailsAndLinkPreviews()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            // The local server answers any request with the same page carrying Open Graph title
            // and image tags, and whitelisting the loopback address lets the app fetch a preview
            // from it.
            using var page = new LocalHttpServer((r, b) => "<html><head><meta property=\"og:title\" content=\"Patch notes\" /><meta property=\"og:image\" content=\"http://cdn.test/p.png\" /></head></html>");
            OpenGraphWhiteList.WhitelistLinks.Add("127.0.0.1");
            SignIn("alice");
            using var peer = new AppServiceTests.Peer(server, bob.ID);
            OpenChat("bob");
            Run("type message hello :smile: (wink)", "tap send");
            // The sent text renders with ":smile:" and "(wink)" replaced by their emoji image
            // names.
            Holds(() => Row("list", "message=hello <1f604.png> <1f609.png>"), "emoticons");
            peer.Send(N.MessageRequest, new { ConversationID = State.FriendConversationID(alice.ID, bob.ID), ClientID = Guid.NewGuid(), Message = "see https://youtu.be/dQw4w9WgXcQ and " + page.Url + "news" });
            // One row holds the video thumbnail built from the link's id, then the page's title
            // and image.
            Holds(() => Row("list", "<https://img.youtube.com/vi/dQw4w9WgXcQ/0.jpg> | Patch notes | <http://cdn.test/p.png>"), "thumbnail and preview");
        }

        [Fact]
        public void PickedImageIsUploadedAndSentOnlyWhenConfirmed()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            // A bundled PNG is copied into the data folder so the picker can offer it as shot.png.
            var png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Assets", "EmojiOne", "1f604.png"));
            File.WriteAllBytes(Path.Combine(data, "shot.png"), png);
            SignIn("alice");
            using var peer = new AppServiceTests.Peer(server, bob.ID);
            OpenChat("bob");
            // The first pick is cancelled and the second confirmed; only the confirmed one may
            // reach the server.
            Run("tap btn_upload_attachment", "pick shot.png", "button Cancel", "tap btn_upload_attachment", "pick shot.png", "button OK");
            // The message body is the uploaded image's link, which the row then shows as an image.
            var link = (string)peer.Next(N.MessageNotification)["Body"];
            Holds(() => Row("list", "<" + link + ">"), "image shown");
            lock (St.Lock) Assert.Equal(png, St.Images.Values.Single().Data);
            // The cancelled pick left no message and no extra image.
            Assert.Single(St.ConversationOf(State.FriendConversationID(alice.ID, bob.ID)).Messages);
        }

        [Fact]
        public void OpeningAShortChatAsksForItsHistoryOnce()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            SignIn("alice");
            OpenChat("bob");
            Run("type message one", "tap send", "type message two", "tap send");
            Holds(() => Row("list", "two"), "sent");
            // The server counts history requests; sending two messages must not trigger a second
            // one.
            Assert.Equal(1, St.ConversationOf(State.FriendConversationID(alice.ID, bob.ID)).HistoryRequests);
        }

        [Fact]
        public void MessagesTabShowsAnArrivingMessagesUnreadCountAndOrderAtOnce()
        {
            User alice = User("alice"), bob = User("bob"), carol = User("carol");
            // Each friend gets one earlier message from alice, bob's ten minutes ago and carol's
            // five, so carol's row starts on top.
            foreach (var (friend, ago) in new[] { (bob, 10), (carol, 5) })
            {
                St.MakeFriends(alice.ID, friend.ID);
                St.ConversationOf(State.FriendConversationID(alice.ID, friend.ID)).Messages.Add(new Message { ClientID = Guid.NewGuid(), SenderID = alice.ID, Body = "hi", Timestamp = Ms(ago) });
            }
            SignIn("alice");
            using var peer = new AppServiceTests.Peer(server, bob.ID);
            // True only when the first row of the messages tab mentions the name.
            bool OnTop(string name) => phone.Rows("contact_list")?.FirstOrDefault()?.Contains(name) == true;
            Run("tab 0");
            Holds(() => OnTop("carol") && Row("contact_list", "bob"), "carol's row over bob's");
            peer.Send(N.MessageRequest, new { ConversationID = State.FriendConversationID(alice.ID, bob.ID), ClientID = Guid.NewGuid(), Message = "psst" });
            // A new message from bob must at once give his row an unread count of 1 and move it
            // above carol's.
            Holds(() => Row("contact_list", "SubText=1") && OnTop("bob"), "unread count and bob's row on top");
        }

        [Fact]
        public void InTheBackgroundPushesBecomeNotificationsToOpenOrSwipe()
        {
            User alice = User("alice"), bob = User("bob"), carol = User("carol");
            St.MakeFriends(alice.ID, bob.ID);
            var g = St.AddGroup("Raiders", bob.ID, new[] { alice.ID });
            // a fresh phone registers for push; the app does so once per process (BaseApp.Initialize), and the tests share one
            Phone.Ui(() => { if (!GcmClient.IsRegistered(Application.Context)) GcmClient.Register(Application.Context, Dalvoza.Android.BaseApp.GcmSenderIDs); return 0; });
            SignIn("alice");
            // A session with a device id shows the push registration reached the server.
            Holds(() => { lock (St.Lock) return St.Sessions.Values.Any(s => s.UserID == alice.ID && s.DeviceID != null); }, "device id");
            Run("home");
            // After going home, alice's notification connection must be offline so messages arrive
            // as pushes.
            Holds(() => !server.Notifications.IsOnline(alice.ID), "in the background");
            using var peer = new AppServiceTests.Peer(server, bob.ID);
            bool Shown(string text) => NotificationManager.Device.Shown.Any(n => n.notification.ToString() == text);
            peer.Send(N.MessageRequest, new { ConversationID = g.ID.ToString(), ClientID = Guid.NewGuid(), Message = "raid" });
            // Group messages show as "group: sender: text".
            Holds(() => Shown("Raiders: bob: raid"), "group message");
            // Swiping notification 1234 dismisses it, so the next message shows alone, not
            // combined with "raid".
            Run("swipe 1234");
            peer.Send(N.MessageRequest, new { ConversationID = State.FriendConversationID(alice.ID, bob.ID), ClientID = Guid.NewGuid(), Message = "you up?" });
            Holds(() => Shown("bob: you up?"), "message alone after the swipe");
            lock (St.Lock) St.Tokens["token-carol"] = carol.ID;
            // Carol, not yet a friend, sends alice a friend request through the hub's REST API
            // with her own token.
            var request = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "/friendships/friendships/" + alice.ID);
            request.Headers.Add("AuthenticationToken", "token-carol");
            Assert.True(new HttpClient().Send(request).IsSuccessStatusCode);
            // The friend request becomes its own notification while bob's message stays shown.
            Holds(() => Shown("carol: carol sent you a friend request") && Shown("bob: you up?"), "friend request");
            // a friend request and a message pushed together both become notifications
            User dave = User("dave");
            lock (St.Lock) St.Tokens["token-dave"] = dave.ID;
            request = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "/friendships/friendships/" + alice.ID);
            request.Headers.Add("AuthenticationToken", "token-dave");
            Assert.True(new HttpClient().Send(request).IsSuccessStatusCode);
            peer.Send(N.MessageRequest, new { ConversationID = State.FriendConversationID(alice.ID, bob.ID), ClientID = Guid.NewGuid(), Message = "hello?" });
            Holds(() => Shown("dave: dave sent you a friend request"), "a friend request followed at once by a message");

            // Tapping notification 1234 opens the chat with bob's last message.
            Run("notification 1234");
            Sees("ChatActivity");
            Holds(() => Row("list", "you up?"), "chat with the message");
            Run("back");
            Sees("MainActivity");
            // After returning to the main screen, alice's notification connection must be back
            // online within the wait.
            Thread.Sleep(4000);
            Assert.True(server.Notifications.IsOnline(alice.ID), "disconnected on screen");
        }
    }
}
