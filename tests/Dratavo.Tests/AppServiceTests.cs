using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common;
using Dratavo.Device;
using Dratavo.StubServer;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>
    /// The app's core as the screens call it (Radium, FriendsServiceManager) against a fresh stand-in server per test.
    /// Radium is static and keeps the login url it first read, so every server of the run listens on one port.
    /// </summary>
    [Collection("ContractSerializer")]
    public sealed partial class AppServiceTests : IDisposable
    {
        /// <summary>
        /// Static, so FreePort runs once and every test's server binds this same port.
        /// </summary>
        internal static readonly int Port = FreePort();
        /// <summary>
        /// Field initializers run before the constructor body, so the server is already listening
        /// when its configuration is stored below.
        /// </summary>
        readonly StubServer.StubServer server = StubServer.StubServer.Start(Port);
        readonly string data = Directory.CreateTempSubdirectory("dratavo-").FullName;
        /// <summary>
        /// Filled by OnState on whatever thread raises StateUpdated; Next takes from it in arrival
        /// order.
        /// </summary>
        readonly BlockingCollection<Radium.States> states = new BlockingCollection<Radium.States>();

        public AppServiceTests()
        {
            // Set ahead of the WriteKey and Initialize calls that follow.
            Environment.SetEnvironmentVariable("DRATAVO_DATA", data);
            FileManager.WriteKey("radium-configuration", server.ConfigurationJson);
            ConfigurationManager.Initialize();
            // Radium is static, so the handler is removed first thing in Dispose; otherwise a
            // finished test's queue would keep receiving later tests' states.
            Radium.StateUpdated += OnState;
        }

        void OnState(object sender, Radium.StateUpdatedEventArgs e) => states.Add(e.State);

        public void Dispose()
        {
            Radium.StateUpdated -= OnState;
            // Reconnecting is stopped, an open session is logged out and Until waits up to 5 s for
            // IsConnected to drop, all before the server stops, so the next test starts
            // disconnected.
            Radium.NetworkService.StopReconnecting();
            if (Radium.LoginService.ClientServiceSession != null) Radium.Logout();
            Until(() => !Radium.IsConnected);
            server.Dispose();
            Directory.Delete(data, true);
        }

        /// <summary>
        /// Binding port 0 lets the OS choose a free port, which is read back and released for the
        /// server to take.
        /// </summary>
        static int FreePort() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); var p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }

        /// <summary>
        /// The condition is checked before any sleep, so a condition already true returns at once;
        /// otherwise it polls every 20 ms and fails the assertion after ms (default 5000).
        /// </summary>
        static void Until(Func<bool> done, int ms = 5000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(ms);
            while (!done()) { Assert.True(DateTime.UtcNow < end, "timed out"); Thread.Sleep(20); }
        }

        /// <summary>
        /// Each take waits up to 8 s and states not asked for are dropped, so a steady flow of
        /// other states keeps it waiting; callers pass the failure states too, so a failure comes
        /// back as a wrong value instead of a timeout.
        /// </summary>
        Radium.States Next(params Radium.States[] wanted)
        {
            while (states.TryTake(out var s, 8000)) if (wanted.Contains(s)) return s;
            throw new TimeoutException(string.Join(",", wanted));
        }

        /// <summary>
        /// Reuses the server user of that name if there is one, else adds it with the fixed
        /// password secret1, so a test may set up the user itself first.
        /// </summary>
        User SignIn(string name)
        {
            var u = server.State.FindUser(name) ?? server.State.AddUser(name, "secret1", name + "@example.org");
            Radium.Username = name;
            Radium.Password = "secret1";
            Assert.True(Radium.Initialize());
            return u;
        }

        [Fact]
        public void RegistersNewAccountAndRefusesTakenName()
        {
            server.State.AddUser("taken", "secret1", "taken@example.org");
            Assert.True(Radium.CheckUsernameAvailablility("newbie", out _));
            Assert.False(Radium.CheckUsernameAvailablility("taken", out _));
            // The registration must show up in the server's state under the new name with the
            // given email.
            Assert.True(Radium.Register("newbie@example.org", "newbie", "secret1", false, out var status));
            Assert.Equal(RegisterStatus.Success, status);
            Assert.Equal("newbie@example.org", server.State.FindUser("newbie").Email);
            Assert.False(Radium.Register("other@example.org", "taken", "secret1", false, out status));
            Assert.Equal(RegisterStatus.UsernameInUse, status);
        }

        [Fact]
        public void SignsInJoinsWebsocketAndSignsOut()
        {
            var me = SignIn("alice");
            // Connect is asynchronous; the state queue says how it ended.
            Assert.Equal(Radium.States.ConnectSucceeded, Next(Radium.States.ConnectSucceeded, Radium.States.ConnectFailed, Radium.States.AuthenticationFailed));
            Assert.True(Radium.IsConnected);
            // The websocket join follows the connect, so it is polled, not asserted at once.
            Until(() => server.Notifications.IsOnline(me.ID));
            Assert.Equal(me.ID, Radium.FriendsService.CurrentUser.UserID);
            Assert.True(Radium.Logout());
            Until(() => !server.Notifications.IsOnline(me.ID));
            Assert.Null(Radium.LoginService.ClientServiceSession);
            // Logout must also have removed the session token on the server.
            lock (server.State.Lock) Assert.Empty(server.State.Tokens);
        }

        [Fact]
        public void WrongPasswordEndsInAuthenticationFailed()
        {
            server.State.AddUser("bob", "secret1", "bob@example.org");
            Radium.Username = "bob";
            Radium.Password = "wrong-one";
            Assert.False(Radium.Initialize());
            // Initialize has already returned false, yet the state event still has to arrive.
            Assert.Equal(Radium.States.AuthenticationFailed, Next(Radium.States.ConnectSucceeded, Radium.States.ConnectFailed, Radium.States.AuthenticationFailed));
            Assert.Equal(LoginStatus.InvalidPassword, Radium.LoginService.ClientLoginStatus);
            Assert.False(Radium.IsConnected);
        }

        /// <summary>Routes the phone's CDN host to url and starts the app's configuration check afresh, as coming back to the foreground does.</summary>
        static void CheckConfigurationAt(string url)
        {
            // Stopping before starting makes the check run again from the start.
            CdnProxy.Use(url);
            ConfigurationManager.StopNewConfigurationCheck();
            ConfigurationManager.StartNewConfigurationCheck();
        }

        [Fact]
        public void ConfigurationCheckTakesTheServersOnlyWithItsChecksum()
        {
            // Relies on the indented JSON writing "Version": 1 with a space after the colon; the
            // stored copy then says Version 0.
            var older = server.ConfigurationJson.Replace("\"Version\": 1", "\"Version\": 0");
            FileManager.WriteKey("radium-configuration", older);
            ConfigurationManager.Initialize();
            var asked = new ManualResetEventSlim();
            // A second server offering version 1 and the same JSON, but a checksum that is not the
            // MD5 of that JSON.
            var cdn = WebApplication.Create(); // a CDN that serves the same JSON with a wrong checksum
            cdn.Urls.Add("http://127.0.0.1:" + FreePort());
            cdn.MapGet("/Mobile/configuration-version.txt", () => "1");
            cdn.MapGet("/Mobile/configuration.json", () => server.ConfigurationJson);
            cdn.MapGet("/Mobile/configuration-checksum.txt", () => { asked.Set(); return "0123456789abcdef0123456789abcdef"; });
            cdn.StartAsync().Wait();
            using (cdn)
            {
                CheckConfigurationAt(cdn.Urls.First());
                // Waits until the app asked for the checksum, then gives it 500 ms in which a
                // wrong apply would show.
                Assert.True(asked.Wait(8000));
                Thread.Sleep(500);
                Assert.Equal(0, ConfigurationManager.CurrentConfiguration.Version);
                Assert.Equal(older, FileManager.ReadKey("radium-configuration"));
            }
            CheckConfigurationAt(server.BaseUrl);
            Until(() => FileManager.ReadKey("radium-configuration") == server.ConfigurationJson);
            Assert.Equal(1, ConfigurationManager.CurrentConfiguration.Version);
        }

        [Fact]
        public void ContactsHoldServersFriendsAndGroups()
        {
            var s = server.State;
            User me = s.AddUser("carol", "secret1", "carol@example.org"), dave = s.AddUser("dave", "secret1", "d@example.org"), erin = s.AddUser("erin", "secret1", "e@example.org");
            s.MakeFriends(me.ID, dave.ID);
            s.MakeFriends(me.ID, erin.ID);
            var g = s.AddGroup("Raiders", dave.ID, new[] { me.ID, erin.ID });
            // A group without carol, which must not appear among her contacts.
            s.AddGroup("Not mine", dave.ID, new[] { erin.ID });
            SignIn("carol");
            Assert.True(Radium.FriendsService.GetContacts());
            Until(() => Radium.FriendsService.ContactsByAlpha.Count == 3);
            // "Raiders" after "dave" and "erin": the sort is not ordinal, since ordinal order
            // would put the capital R first.
            Assert.Equal(new[] { "dave", "erin", "Raiders" }, Radium.FriendsService.ContactsByAlpha.Select(c => c.DisplayName));
            Assert.True(Radium.FriendsService.GetGroupByID(g.ID, out var group));
            Assert.Equal("Raiders", group.Title);
            Assert.Equal(dave.ID, Radium.FriendsService.GetFriendByID(dave.ID).UserID);
            // a friendship ended on the server while the app was away is gone at the next fetch
            lock (s.Lock) { s.Links.Remove((me.ID, erin.ID)); s.Links.Remove((erin.ID, me.ID)); }
            Assert.True(Radium.FriendsService.GetContacts());
            Until(() => Radium.FriendsService.ContactsByAlpha.Count == 2);
            Assert.Null(Radium.FriendsService.GetFriendByID(erin.ID));
        }

        [Fact]
        public void FriendsExchangeMessagesPageHistoryAndMarkRead()
        {
            var s = server.State;
            User me = s.AddUser("frank", "secret1", "f@example.org"), gina = s.AddUser("gina", "secret1", "g@example.org");
            s.MakeFriends(me.ID, gina.ID);
            var conv = s.ConversationOf(State.FriendConversationID(me.ID, gina.ID));
            long t0 = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeMilliseconds();
            // 60 messages one second apart, gina sending the even ones, "old 0" the oldest and
            // "old 59" the newest.
            for (int i = 0; i < 60; i++) conv.Messages.Add(new Message { ClientID = Guid.NewGuid(), SenderID = i % 2 == 0 ? gina.ID : me.ID, Body = "old " + i, Timestamp = t0 + i * 1000 });
            SignIn("frank");
            using var peer = new Peer(server, gina.ID);
            var friend = Radium.FriendsService.GetFriendByID(gina.ID);

            Assert.True(Radium.FriendsService.LoadMoreMessages(friend));
            // The first load holds the newest 20: "old 40" to "old 59".
            Assert.Equal(Enumerable.Range(40, 20).Select(i => "old " + i), friend.MessagesByTimestamp.Select(m => ((InstantMessage)m).Message));
            Assert.True(friend.LoadMoreMessages()); // the chat screen's next page: 30 before the oldest held
            // 30 more before "old 40" gives "old 10" to "old 59", 50 in all, oldest first.
            Assert.Equal(Enumerable.Range(10, 50).Select(i => "old " + i), friend.MessagesByTimestamp.Select(m => ((InstantMessage)m).Message));

            Assert.True(Radium.FriendsService.SendInstantMessage(gina.ID, "hello gina"));
            var note = peer.Next(Notifications.MessageNotification);
            Assert.Equal("hello gina", (string)note["Body"]);
            Assert.Equal(me.ID, (int)note["SenderID"]);
            // Delivery is confirmed asynchronously, so the latest message's status is polled.
            Until(() => ((InstantMessage)friend.LatestMessage).Status == Dratavo.ServiceClients.Contracts.DeliveryStatus.Successful);

            var got = new BlockingCollection<FriendsServiceManager.InstantMessageRecievedEventArgs>();
            EventHandler<FriendsServiceManager.InstantMessageRecievedEventArgs> h = (o, e) => got.Add(e);
            // Removed in finally so the static event does not keep this handler after a failed
            // assertion.
            Radium.FriendsService.InstantMessageReceived += h;
            try
            {
                peer.Send(Notifications.MessageRequest, new { ConversationID = conv.ID, ClientID = Guid.NewGuid(), Message = "hi frank" });
                Assert.True(got.TryTake(out var e, 8000));
                Assert.Equal("hi frank", e.Message.Message);
                Assert.Equal(gina.ID, e.FriendID);
            }
            finally { Radium.FriendsService.InstantMessageReceived -= h; }

            var latest = friend.LatestMessage.Timestamp;
            // A second connection for frank himself, opened only after the message exchange above.
            using var mine = new Peer(server, me.ID); // frank's other phone: the read mark goes to the reader's connections only
            Assert.True(Radium.FriendsService.MarkConversationAsRead(friend, latest));
            var read = mine.Next(Notifications.ReadNotification);
            Assert.Equal(conv.ID, (string)read["ConversationID"]);
            Assert.Equal(me.ID, (int)read["UserID"]);
            // Gina's connection must get no read notice within 1 s.
            Assert.Throws<TimeoutException>(() => peer.Next(Notifications.ReadNotification, 1000));
        }

        /// <summary>The friend on the other side: a plain websocket speaking the notification service's envelopes.</summary>
        internal sealed class Peer : IDisposable
        {
            readonly ClientWebSocket ws = new ClientWebSocket();
            readonly BlockingCollection<JObject> received = new BlockingCollection<JObject>();

            public Peer(StubServer.StubServer server, int userID)
            {
                var id = Guid.NewGuid().ToString("N");
                // Adds a session straight to the server's state, without a login, for the join
                // request below.
                lock (server.State.Lock) server.State.Sessions[id] = new Session { ID = id, UserID = userID };
                ws.ConnectAsync(new Uri("ws" + server.BaseUrl.Substring(4) + "/notifications"), default).Wait();
                // The reader runs in the background from here on, so the join response below is
                // queued in received.
                Task.Run(Read);
                Send(Notifications.JoinRequest, new { SessionID = id, UserID = userID, Status = 1 });
                // The constructor returns only once the server answered the join with Status 1.
                Assert.Equal(1, (int)Next(Notifications.JoinResponse)["Status"]);
            }

            async Task Read()
            {
                // Fragments accumulate in ms until EndOfMessage; then the whole text is parsed as
                // one envelope and ms is emptied for the next.
                var buffer = new byte[65536]; var ms = new MemoryStream();
                try
                {
                    while (ws.State == WebSocketState.Open)
                    {
                        var r = await ws.ReceiveAsync(buffer, default);
                        ms.Write(buffer, 0, r.Count);
                        if (r.EndOfMessage) { received.Add(JObject.Parse(Encoding.UTF8.GetString(ms.ToArray()))); ms.SetLength(0); }
                    }
                }
                catch (Exception) { }
            }

            /// <summary>
            /// Each envelope is TypeID plus Body, sent as one complete text frame and waited for.
            /// </summary>
            public void Send(long type, object body) =>
                ws.SendAsync(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { TypeID = type, Body = body })), WebSocketMessageType.Text, true, default).Wait();

            public JObject Next(long type, int ms = 8000)
            {
                while (received.TryTake(out var e, ms)) if ((long)e["TypeID"] == type) return (JObject)e["Body"];
                throw new TimeoutException("no envelope " + type);
            }

            /// <summary>
            /// Closing waits up to 2 s and any error is ignored, so the socket is disposed either
            /// way.
            /// </summary>
            public void Dispose() { try { ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", default).Wait(2000); } catch (Exception) { } ws.Dispose(); }
        }
    }
}
