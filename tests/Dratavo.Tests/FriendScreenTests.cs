/*
 * Drives the app's friend, profile, avatar and feedback screens with scripted UI commands, while
 * seeding and checking the server's State directly. The constructor makes alice and bob friends.
 * Each test then signs in as alice through the login screen, moves by tab, row and menu commands,
 * and waits until the State or the UI shows the expected change. State is shared with the threads
 * that serve requests, so waits that read it hold its Lock. The helpers poll rather than read
 * once, because the UI and the server react to each command asynchronously.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Common;
using Dratavo.Device;
using Dratavo.StubServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>The friend, profile and feedback screens driven from the device against a fresh stand-in server per test; alice is signed in, bob is her friend.</summary>
    [Collection("ContractSerializer")]
    public sealed class FriendScreenTests : ScreenSession
    {
        /// <summary>
        /// Tests seed users, links and requests through this and read results back from it.
        /// </summary>
        readonly State st;
        readonly User alice, bob;

        /// <summary>
        /// Runs before each test, so every test starts with alice and bob as confirmed friends.
        /// Every test signs in as alice.
        /// </summary>
        public FriendScreenTests()
        {
            st = server.State;
            alice = st.AddUser("alice", "secret1", "a@example.org"); bob = st.AddUser("bob", "secret1", "b@example.org");
            st.MakeFriends(alice.ID, bob.ID);
        }

        /// <summary>
        /// Signs in through the login screen and waits for MainActivity. Every test calls it before
        /// it navigates.
        /// </summary>
        void SignIn() { Run("type txt_username alice", "type txt_password secret1", "tap btn_signin"); Sees("MainActivity"); }

        /// <summary>
        /// Evaluates the condition under State's Lock so it never reads State while the server is
        /// changing it. The assertion message is phone.Screen(), so a failure reports what was on
        /// screen.
        /// </summary>
        void Until(Func<bool> done) => Assert.True(phone.Until(() => { lock (st.Lock) return done(); }), phone.Screen());
        /// <summary>
        /// Waits until the top activity's support action bar shows the title. The cast assumes the
        /// current activity is an AppCompatActivity.
        /// </summary>
        void Titled(string title) => Assert.True(phone.Until(() => ((Android.Support.V7.App.AppCompatActivity)ActivityStack.Current).SupportActionBar.Title == title), phone.Screen());
        /// <summary>
        /// The null-conditional chain treats a missing list or a too-short row list as "not yet"
        /// instead of throwing. 10000 is passed to Until as its limit.
        /// </summary>
        void Shows(string list, int row, string text) => Assert.True(phone.Until(() => phone.Rows(list)?.ElementAtOrDefault(row)?.Contains(text) == true, 10000), phone.Screen());
        User Add(string name) => st.AddUser(name, "secret1", name + "@example.org");
        /// <summary>
        /// Seeds a pending request as two links: AwaitingThem on the sender's side and AwaitingMe
        /// on the receiver's side, so it appears among the receiver's requests.
        /// </summary>
        void Request(User from, User to) { st.Links[(from.ID, to.ID)] = new Link { Status = "AwaitingThem" }; st.Links[(to.ID, from.ID)] = new Link { Status = "AwaitingMe" }; }

        [Fact]
        public void SearchFindsAndTheRequestReachesTheOther()
        {
            var carol = Add("carol");
            // carol's own connection, which receives the notification the server sends her when
            // alice's request arrives.
            using var peer = new AppServiceTests.Peer(server, carol.ID);
            SignIn();
            Run("tab 2", "menu Search");
            Sees("FriendSearchActivity");
            Run("type search_src_text car");
            Shows("list_view", 0, "row_text=carol");
            // The invitation dialog's text field has the id password. The message typed here is
            // checked on carol's side.
            Run("row list_view 0", "type password hi carol", "button OK");
            var note = peer.Next(Notifications.FriendshipChange)["Friendship"];
            // Seen from carol, the request reads AwaitingMe, names alice as the other user and
            // carries the typed message.
            Assert.Equal(("AwaitingMe", alice.ID, "hi carol"), ((string)note["Status"], (int)note["OtherUserID"], (string)note["InvitationMessage"]));
        }

        [Fact]
        public void RequestsAreConfirmedAndDeclined()
        {
            User carol = Add("carol"), dave = Add("dave");
            // There are two incoming requests, and the order of their rows is not fixed.
            Request(carol, alice); Request(dave, alice);
            SignIn();
            Run("tab 2", "tap list_view 0 friend_requests");
            Sees("FriendRequestsActivity");
            // Waiting for row 1 makes sure both requests have loaded before row 0 is read.
            Shows("list_view", 1, "friendRequestsFriendName=");
            // Which user is first is read from row 0's text; the other user is second.
            var first = phone.Rows("list_view")[0].Contains("=carol") ? carol : dave; var second = first == carol ? dave : carol;
            Run("tap list_view 0 friendRequestsFriendAccept");
            Until(() => st.AreFriends(alice.ID, first.ID));
            // Once the first request is accepted, the other moves to row 0. The trailing space
            // stops "=dave" from matching a longer name that starts with it.
            Shows("list_view", 0, "=" + second.Username + " ");
            Run("tap list_view 0 friendRequestsFriendDecline");
            // Declining keeps the link, with alice's side reading DeclinedByMe.
            Until(() => st.LinkOf(alice.ID, second.ID).Status == "DeclinedByMe");
        }

        [Fact]
        public void SuggestionsAreDeclinedAndAdded()
        {
            User carol = Add("carol"), dave = Add("dave");
            // carol and dave are bob's friends but not alice's, which is what puts them in alice's
            // suggestions.
            st.MakeFriends(bob.ID, carol.ID); st.MakeFriends(bob.ID, dave.ID);
            SignIn();
            Run("tab 2", "tap list_view 0 friend_suggestions");
            Sees("FriendSuggestionsActivity");
            Shows("list_view", 0, "row_text=carol");
            Run("tap list_view 0 button_do_not_accept");
            // The decline is stored as the (alice, carol) pair and carol's row leaves the list, so
            // dave moves up to row 0.
            Until(() => st.DeclinedSuggestions.Contains((alice.ID, carol.ID)));
            Shows("list_view", 0, "row_text=dave");
            Run("tap list_view 0 add", "type password hi dave", "button OK");
            // Adding sends a request, so dave's side of the link reads AwaitingMe. The ?. lets the
            // wait run before the link exists.
            Until(() => st.LinkOf(dave.ID, alice.ID)?.Status == "AwaitingMe");
        }

        [Fact]
        public void ActivityRowOpensTheProfile()
        {
            SignIn();
            // Row 0 of tab 3's list opens bob's profile, whose title is his username.
            Run("tab 3", "row listView 0");
            Sees("ProfileActivity");
            Titled("bob");
        }

        [Fact]
        public void FriendProfileRenameReportRemoveAndOwnProfileEdit()
        {
            // These are set under the Lock before sign-in, so the profile shows them when it
            // loads.
            lock (st.Lock) { bob.Name = "Bob Builder"; bob.City = "Springfield"; }
            SignIn();
            Run("tab 3", "row listView 0");
            Assert.True(phone.Until(() => phone.Text("DisplayName") == "Bob Builder"), phone.Screen());
            // The rename dialog also uses the password id. The nickname is stored on alice's side
            // of the link and then replaces the title.
            Run("menu Rename", "type password Bobby", "button OK");
            Until(() => st.LinkOf(alice.ID, bob.ID).Nickname == "Bobby");
            Titled("Bobby");
            Run("menu ReportUser", "type message_edit_text spams me", "tap submit_button");
            // Abuse reports are kept as raw JSON, so the reported ID is parsed out and the
            // description is matched as text.
            Until(() => st.AbuseReports.Any(r => (int)JObject.Parse(r.Json)["ReportedUserID"] == bob.ID && r.Json.Contains("spams me")));
            // The first OK dismisses the alert left by the report. Remove then needs its own OK
            // before the friendship is deleted.
            Run("button OK", "menu Remove", "button OK");
            Until(() => st.LinkOf(alice.ID, bob.ID) == null);
            Sees("MainActivity");

            // alice's own profile card is the first row of tab 4's list.
            Run("tab 4", "tap list_view 0 card_bg");
            Sees("ProfileActivity");
            Run("menu EditProfile", "type notification_city_text Shelbyville", "menu edit_menu_submit");
            Until(() => alice.City == "Shelbyville");
            Sees("ProfileActivity");
            // Contains is used because the Location text can carry more than the city, such as a
            // country code.
            Assert.True(phone.Until(() => phone.Text("Location")?.Contains("Shelbyville") == true), phone.Screen());
        }

        [Fact]
        public void EditProfileListsTheServersAvatarsAndShowsThePickedOne()
        {
            SignIn();
            Run("tab 4", "tap list_view 0 card_bg", "menu EditProfile");
            Assert.True(phone.Until(() => AvatarDatabase.Instance.AllAvatars.Count == 2), phone.Screen()); // the stand-in's two avatar groups, loaded while the screen opened
            // Going back and reopening makes the editor open again after the avatars are in
            // AvatarDatabase.
            Run("back", "menu EditProfile", "tap notification_change_image");
            // Three images across two path groups: knight and mage under 1, robot under 2. Each
            // URL is the server base plus /cdn/avatars/<group>/<name>.png.
            var avatars = new[] { "1/knight", "1/mage", "2/robot" }.Select(a => server.BaseUrl + "/cdn/avatars/" + a + ".png").ToArray();
            // Each grid row reads as its image URL inside angle brackets, in the same order.
            Assert.Equal(avatars.Select(a => "<" + a + ">"), phone.Rows("notification_set_avatar_grid"));
            Run("row notification_set_avatar_grid 1");
            // Picking row 1 (mage) changes the editor's avatar view right away, before anything is
            // submitted.
            Assert.Equal(avatars[1], Phone.Ui(() => ((Android.Widget.ImageView)Phone.Find("avatar")).ImageSource));
            Run("menu edit_menu_submit");
            // Submitting stores the picked URL as alice's AvatarUrl on the server.
            Until(() => alice.AvatarUrl == avatars[1]);
            Assert.True(phone.Until(() => Phone.Ui(() => ((Android.Widget.ImageView)Phone.Find("Avatar")).ImageSource) == avatars[1]), phone.Screen()); // the own profile shows it
        }

        [Fact]
        public void FeedbackReachesTheServerAndAnEmptyOneIsRefused()
        {
            SignIn();
            // Row 3 of tab 4's list opens the feedback screen.
            Run("tab 4", "row list_view 3");
            Sees("FeedbackActivity");
            Run("tap submit");
            // An empty submit shows an alert whose text is the app's blank-feedback resource
            // string.
            Assert.Equal(Application.Context.GetString(Dalvoza.Android.Resource.String.feedback_error_message_blank), Alert);
            Run("button OK", "type message love it", "tap submit");
            // Issue reports keep the sender's ID and raw JSON, so the message is matched as text.
            Until(() => st.IssueReports.Any(r => r.UserID == alice.ID && r.Json.Contains("love it")));
            // Dismissing the alert after sending closes the feedback screen and returns to
            // MainActivity.
            Run("button OK");
            Sees("MainActivity");
        }
    }
}
