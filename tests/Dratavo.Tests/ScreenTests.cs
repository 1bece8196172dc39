/*
 * Drives the app through Phone command strings ("type", "tap", "tab", "row", "menu", "button",
 * "link", "back") and checks the current activity, widget text, list rows or the server's records.
 * Each test starts signed out against the new server and data folder that ScreenSession makes.
 * Tests that need users, links or groups write them straight into server.State. Screen changes are
 * awaited with phone.Until rather than checked at once. The collection attribute puts this class
 * in the same xUnit collection as the other tests that use it, so xUnit does not run them in
 * parallel with these.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Common;
using Dratavo.Device;
using Dratavo.StubServer;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>The screens driven as the device drives them, against a fresh stand-in server and data folder per test.</summary>
    [Collection("ContractSerializer")]
    public sealed class ScreenTests : ScreenSession
    {
        bool Enabled(string id) => Phone.Ui(() => Phone.Find(id).Enabled);

        [Fact]
        public void SignedOutStartShowsLogin()
        {
            Sees("LoginActivity");
            Assert.NotNull(phone.Text("txt_username"));
            // An empty login form leaves the sign-in button disabled.
            Assert.False(Enabled("btn_signin"));
        }

        [Fact]
        public void LoginNeedsBothFieldsRefusesWrongPasswordAndReachesTabs()
        {
            server.State.AddUser("alice", "secret1", "alice@example.org");
            Run("type txt_username alice");
            // The button stays disabled while only the username is filled in.
            Assert.False(Enabled("btn_signin"));
            Run("type txt_password wrong1", "tap btn_signin");
            Assert.True(phone.Until(() => Alert != null), phone.Screen());
            // A wrong password raises an alert whose message mentions the password. "button OK"
            // dismisses it before the retry.
            Assert.Contains("password", Alert, StringComparison.OrdinalIgnoreCase);
            Run("button OK", "type txt_password secret1", "tap btn_signin");
            Sees("MainActivity");
            // The main screen holds exactly one TabLayout, and it has five tabs; Tab(0) to Tab(4)
            // in the other tests depend on this.
            Assert.Equal(5, Phone.Ui(() => ActivityStack.Current.ContentRoot.Descendants().OfType<Android.Support.Design.Widget.TabLayout>().Single().TabCount));
        }

        /// <summary>
        /// Resolves a string resource, so Shows compares against the same text the app displays.
        /// </summary>
        static string S(int id) => Application.Context.GetString(id);
        void Shows(string id, int text) => Assert.True(phone.Until(() => (Phone.Find(id) as Android.Widget.TextView)?.Text == S(text)), id + ":\n" + phone.Screen());

        [Fact]
        public void RegisterChecksFieldsThenSignsIn()
        {
            server.State.AddUser("taken", "secret1", "taken@example.org");
            // Each error is checked only after the next field has been typed. Here "bob" must fail
            // the email check, and "taken" must fail because that username already exists.
            Run("tap btn_create_account", "type email bob", "type username taken");
            Shows("errorEmail", Dalvoza.Android.Resource.String.RegisterEmailError);
            Run("type password secret1");
            Shows("errorUsername", Dalvoza.Android.Resource.String.RegisterUsernameError);
            Run("type confirmPassword secret2");
            Shows("errorPassword", Dalvoza.Android.Resource.String.RegisterPasswordMismatch);
            // Both passwords match, but three characters still fail the password length rule.
            Run("type email bob@example.org", "type username bobby", "type password abc", "type confirmPassword abc", "tap register");
            Shows("errorPassword", Dalvoza.Android.Resource.String.RegisterInvalidPasswordLength);
            // A one-character username fails the username length rule.
            Run("type password secret1", "type confirmPassword secret1", "type username b", "tap register");
            Shows("errorUsername", Dalvoza.Android.Resource.String.RegisterInvalidUsernameLength);
            // leaving the name field while the passwords differ keeps Register off
            Run("type confirmPassword secret2", "type username bobby", "type password secret1");
            Assert.False(Enabled("register"));
            Run("type confirmPassword secret1");
            Run("type username bobby", "type password secret1", "tap register");
            // After a valid registration a dialog opens. Only after it is dismissed with OK does
            // the main screen appear, and by then the server holds the new user.
            Assert.True(phone.Until(() => Dialog.Open.Any()), phone.Screen());
            Run("button OK");
            Sees("MainActivity");
            Assert.NotNull(server.State.FindUser("bobby"));
        }

        [Fact]
        public void LegalLinksOpenTheBrowser()
        {
            Run("link credits Terms of Service", "tap btn_create_account", "link legal Privacy Policy");
            // The login screen's credits link opens the terms and the register screen's link opens
            // the privacy policy. Each link is recorded as a view intent in
            // ActivityStack.External, and the list is locked while its last two entries are read.
            lock (ActivityStack.External)
                Assert.Equal(new[] { "android.intent.action.VIEW http://beta.app.example/terms", "android.intent.action.VIEW http://beta.app.example/privacy" }, ActivityStack.External.TakeLast(2).Select(i => i.Action + " " + i.Data));
        }

        /// <summary>
        /// Switches to tab n and waits until the named list has at least one row. The rows are
        /// returned joined by newlines, so one Contains call searches all of them.
        /// </summary>
        string Tab(int n, string list) { Run("tab " + n); Assert.True(phone.Until(() => phone.Rows(list)?.Length > 0), phone.Screen()); return string.Join("\n", phone.Rows(list)); }

        [Fact]
        public void TabsShowTheUsersData()
        {
            var st = server.State;
            User alice = st.AddUser("alice", "secret1", "a@example.org"), bob = st.AddUser("bob", "secret1", "b@example.org"), carol = st.AddUser("carol", "secret1", "c@example.org"), dave = st.AddUser("dave", "secret1", "d@example.org");
            // alice is friends with bob, and bob is friends with dave. The two Link entries record
            // carol's pending request to alice from each side. The suggestion and request counts
            // checked on the friends tab come from this setup.
            st.MakeFriends(alice.ID, bob.ID); st.MakeFriends(bob.ID, dave.ID);
            st.Links[(carol.ID, alice.ID)] = new Link { Status = "AwaitingThem" }; st.Links[(alice.ID, carol.ID)] = new Link { Status = "AwaitingMe" };
            st.AddGroup("Raiders", alice.ID, new[] { bob.ID });
            SignIn("alice");
            var messages = Tab(0, "contact_list");
            Assert.Contains("bob", messages); Assert.Contains("Raiders", messages);
            Assert.Contains("Raiders", Tab(1, "GroupsListView"));
            var friends = Tab(2, "list_view");
            Assert.Contains("friend_suggestion_count=1 | friend_request_count=1", friends); Assert.Contains("bob", friends);
            Assert.Contains("carol wants to be your friend", Tab(3, "listView"));
            var more = Tab(4, "list_view");
            Assert.Contains("alice", more); Assert.Contains("Online", more);
        }

        [Fact]
        public void FirstFriendAndFirstGroupReplaceTheTabsPlaceholders()
        {
            var st = server.State;
            User carol = st.AddUser("carol", "secret1", "c@example.org"), alice = SignIn("alice");
            Run("tab 2");
            Assert.True(phone.Until(() => phone.Text("helper_placeholder") == "No friends yet"), phone.Screen());
            // The friendship and its push notification are made together under the state lock. The
            // test does not reopen the tab afterwards, so carol's row can only come from the
            // pushed change.
            lock (st.Lock) { st.MakeFriends(alice.ID, carol.ID); st.Push.ToUser(alice.ID, Notifications.FriendshipChange, new { Friendship = st.Friendship(alice.ID, carol.ID) }); }
            Assert.True(phone.Until(() => phone.Rows("list_view")?.Any(r => r.Contains("carol")) == true), phone.Screen());
            Run("tab 0");
            Assert.True(phone.Until(() => phone.Rows("contact_list")?.Any(r => r.Contains("carol")) == true), phone.Screen());
            Run("tab 1");
            Assert.True(phone.Until(() => phone.Text("HelperPlaceholder") == "No groups yet"), phone.Screen());
            // Creates the group Squad with the first row of the friends picker, where carol is
            // alice's only friend. It then leaves the editor and reopens the groups tab.
            Run("menu Create group", "type TextEditGroupName Squad", "row GroupFriendsListView 0", "menu Done", "back", "tab 1");
            Assert.True(phone.Until(() => phone.Rows("GroupsListView")?.Any(r => r.Contains("Squad")) == true), phone.Screen());
        }

        [Fact]
        public void MoreTabSetsStatus()
        {
            var alice = SignIn("alice");
            // Row 1 of the More list opens the status list; row 1 of that list must set Away on
            // the server's record for alice.
            Run("tab 4", "row list_view 1");
            Run("row statusList 1");
            Assert.True(phone.Until(() => alice.Status == (int)Dratavo.ServiceClients.Contracts.UserConnectionStatus.Away), phone.Screen());
            Assert.Contains("Away", phone.Rows("list_view")[1]);
        }

        [Fact]
        public void SettingsAreSavedWhenTheScreenPauses()
        {
            var alice = SignIn("alice");
            Run("tab 4", "row list_view 4");
            Sees("SettingsActivity");
            // Toggles three setting rows. The server value is still 0 while the screen is open. It
            // changes only after "back", which shows the settings are sent when the screen pauses.
            Run("row list 0", "row list 1", "row list 5");
            Assert.Equal(0, alice.FriendPush);
            Run("back");
            Sees("MainActivity");
            Assert.True(phone.Until(() => alice.FriendPush == (int)Dratavo.ServiceClients.Contracts.PushNotificationPreference.Favorites && !alice.RequestPush), phone.Screen());
        }

        [Fact]
        public void LogoutReturnsToLogin()
        {
            SignIn("alice");
            // Row 6 of the More list asks to log out. Confirming with Log Out must return to the
            // login screen and drop the connection.
            Run("tab 4", "row list_view 6");
            Run("button Log Out");
            Sees("LoginActivity");
            Assert.True(phone.Until(() => !Radium.IsConnected));
        }
    }
}
