// Stands in for the notification websocket service: JSON envelopes {TypeID, Body} for join, heartbeats, conversation messages, read marks and pushed changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dratavo.StubServer
{
    public partial class Notifications
    {
        // Type ids of the envelopes, as FriendsNotificationService maps them.
        public const long JoinRequest = -2101997347, JoinResponse = -815187584, Handshake = -476754606, HealthCheck = -1422086075,
            MessageRequest = -2124552136, MarkRead = -342895375, MessageResponse = 705131365, MessageNotification = -635182161,
            ReadNotification = -695526586, FriendshipChange = 580569888, FriendshipRemoved = 1216900677, FriendSuggestions = -1001397130,
            GroupChange = 149631008, GroupPreference = 72981382, CallNotification = -1669214322, CallResponded = -1145188782,
            UserChange = 937250613, UserProfile = -1554170625;

        public class Connection
        {
            public WebSocket Socket; public int UserID; public DateTime LastSeen = DateTime.UtcNow;
            public readonly SemaphoreSlim Gate = new SemaphoreSlim(1, 1);
        }

        readonly State state;
        readonly List<Connection> connections = new List<Connection>();
        public Notifications(State state) { this.state = state; state.Push = this; }

        public List<Connection> Joined { get { lock (connections) return connections.Where(c => c.UserID != 0).ToList(); } }
        public bool IsOnline(int userID) => Joined.Any(c => c.UserID == userID);

        public async Task Accept(HttpContext ctx)
        {
            if (!ctx.WebSockets.IsWebSocketRequest) { ctx.Response.StatusCode = 400; return; }
            var c = new Connection { Socket = await ctx.WebSockets.AcceptWebSocketAsync() };
            lock (connections) connections.Add(c);
            var buffer = new byte[8192];
            try
            {
                while (c.Socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult r;
                    var bytes = new List<byte>();
                    do
                    {
                        r = await c.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), ctx.RequestAborted);
                        bytes.AddRange(new ArraySegment<byte>(buffer, 0, r.Count));
                    } while (!r.EndOfMessage && r.MessageType != WebSocketMessageType.Close);
                    if (r.MessageType == WebSocketMessageType.Close) { await c.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); break; }
                    c.LastSeen = DateTime.UtcNow;
                    try { Handle(c, JObject.Parse(Encoding.UTF8.GetString(bytes.ToArray()))); }
                    catch (Exception ex) { Console.Error.WriteLine("notifications: bad message: " + ex.Message); }
                }
            }
            catch (Exception) { }
            finally
            {
                lock (connections) connections.Remove(c);
                if (c.UserID != 0 && !IsOnline(c.UserID)) SetPresence(c.UserID, 0);
            }
        }

        void Handle(Connection c, JObject envelope)
        {
            long type = (long)envelope["TypeID"];
            var body = envelope["Body"] as JObject ?? new JObject();
            if (type == JoinRequest) { Join(c, body); return; }
            if (type == Handshake || type == HealthCheck) { Send(c, Handshake, new { Signal = true }); return; }
            if (c.UserID == 0) return; // everything else needs a joined connection
            if (type == MessageRequest) Message(c, body);
            else if (type == MarkRead) Read(c, body);
        }

        void Join(Connection c, JObject b)
        {
            Session s;
            lock (state.Lock) state.Sessions.TryGetValue((string)b["SessionID"] ?? "", out s);
            bool ok = s != null && s.UserID == (int?)b["UserID"];
            if (ok) c.UserID = s.UserID; // joined before the answer, so nothing pushed after it is missed
            Send(c, JoinResponse, new { Status = ok ? 1 : 4, ServerTime = DateTime.UtcNow, EncryptedSessionKey = (byte[])null }); // JoinStatus Successful / InvalidSessionID
            if (!ok) return;
            var status = (int?)b["Status"] ?? 1;
            if (state.Users[s.UserID].Status == 0) SetPresence(s.UserID, status == 0 ? 1 : status);
        }

        /// <summary>Sets a user's connection status and tells the user and the user's friends.</summary>
        public void SetPresence(int userID, int status, string message = null)
        {
            User u;
            lock (state.Lock) { u = state.Users[userID]; u.Status = status; if (message != null) u.StatusMessage = message; u.StatusTime = DateTime.UtcNow; }
            ToUser(userID, UserChange, new { User = state.UserContract(u) });
            foreach (var f in state.FriendsOf(userID)) ToUser(f, FriendshipChange, new { Friendship = state.Friendship(f, userID) });
        }

        void Message(Connection c, JObject b)
        {
            var id = (string)b["ConversationID"] ?? "";
            var clientID = Guid.TryParse((string)b["ClientID"], out var g) ? g : Guid.NewGuid();
            var members = state.MembersOf(id);
            if (members == null || !members.Contains(c.UserID))
            {
                Send(c, MessageResponse, new { ConversationID = id, ClientID = clientID, Status = members == null ? 0 : 2 }); // UnknownUser / Forbidden
                return;
            }
            var conv = state.ConversationOf(id);
            Message m;
            lock (state.Lock)
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), last = conv.Messages.Count > 0 ? conv.Messages[^1].Timestamp : 0;
                m = new Message { ClientID = clientID, SenderID = c.UserID, Body = (string)b["Message"], Timestamp = Math.Max(now, last + 1),
                    AttachmentID = Guid.TryParse((string)b["AttachmentID"], out var a) ? a : Guid.Empty };
                conv.Messages.Add(m);
                conv.Read[c.UserID] = DateTimeOffset.FromUnixTimeMilliseconds(m.Timestamp).UtcDateTime;
            }
            Send(c, MessageResponse, new { ConversationID = id, ClientID = clientID, ServerID = m.ServerID, Status = 4, Timestamp = m.Timestamp }); // Successful
            foreach (var other in Joined.Where(o => o != c && members.Contains(o.UserID)))
                Send(other, MessageNotification, state.MessageNotification(id, m, other.UserID));
            var from = state.Users[c.UserID]; Group group; lock (state.Lock) group = id.Contains(':') ? null : state.Groups[Guid.Parse(id)];
            foreach (var u in members.Where(u => u != c.UserID)) // pushed to those not connected
                ToDevices(u, group == null ? PushMessage : PushGroupMessage, from, m.Timestamp, group == null ? m.Body : from.Username + ": " + m.Body, group);
        }

        void Read(Connection c, JObject b)
        {
            var id = (string)b["ConversationID"] ?? "";
            var members = state.MembersOf(id);
            if (members == null || !members.Contains(c.UserID)) return;
            var d = b["Timestamp"]?.Type == JTokenType.Date ? (DateTime)b["Timestamp"] : DateTime.UtcNow;
            var ts = d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : DateTime.SpecifyKind(d, DateTimeKind.Utc);
            var conv = state.ConversationOf(id);
            lock (state.Lock)
            {
                if (conv.Read.TryGetValue(c.UserID, out var was) && was >= ts) return; // only a mark that moves forward is relayed
                conv.Read[c.UserID] = ts;
            }
            bool friend = id.Contains(':');
            var note = new { ConversationID = id, Timestamp = ts, FriendID = friend ? c.UserID : 0, GroupID = friend ? Guid.Empty : Guid.Parse(id), UserID = c.UserID };
            foreach (var other in Joined.Where(o => o != c && o.UserID == c.UserID)) Send(other, ReadNotification, note); // the reader's other connections
        }

        public void ToUser(int userID, long type, object body) { foreach (var c in Joined.Where(c => c.UserID == userID)) Send(c, type, body); }
        public void ToUsers(IEnumerable<int> users, long type, Func<int, object> body) { foreach (var u in users.Distinct().ToList()) ToUser(u, type, body(u)); }

        public void Send(Connection c, long type, object body)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { TypeID = type, Body = body }));
            Task.Run(async () =>
            {
                await c.Gate.WaitAsync();
                try { if (c.Socket.State == WebSocketState.Open) await c.Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None); }
                catch (Exception) { }
                finally { c.Gate.Release(); }
            }).Wait(5000);
        }
    }
}
