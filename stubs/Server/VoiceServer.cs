// Stands in for the voice server: sessions of the calls the hub created, joined over TCP, voice relayed over UDP, the users the hub invited pending until they join or decline or the call ends, on the project's own 006/007/009 code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dratavo.SocketInterface;
using Dratavo.SocketMessages;
using Dratavo.Voice.Contracts;

namespace Dratavo.StubServer
{
    public sealed class VoiceServer : IDisposable
    {
        /// <summary>One client's TCP connection (framed by 006) and the UDP endpoint its handshake came from.</summary>
        sealed class Member : BaseSocketInterface
        {
            public string Code;
            public VoiceSessionMember Info;
            public EndPoint From;
            readonly SocketAsyncEventArgs data;

            /// <summary>The handlers are in place before Initialize starts receiving.</summary>
            public Member(Socket tcp, Socket udp, EventHandler<MessageEventArgs> received, EventHandler<SocketDisconnectEventArgs> disconnected) : base(0)
            {
                MessageReceived += received;
                Disconnected += disconnected;
                Socket = tcp;
                IsAuthenticated = true;
                data = Args();
                Initialize(tcp, null, Args(), Args(), udp, null, data, true);
            }

            /// <summary>Packets go to the endpoint the last handshake came from.</summary>
            public void Handshaken() { data.RemoteEndPoint = From; IsHandshaken = true; }

            static SocketAsyncEventArgs Args()
            {
                var e = new SocketAsyncEventArgs();
                e.SetBuffer(new byte[512], 0, 512);
                e.Completed += (s, a) =>
                {
                    var p = a.UserToken as BaseChannelProcessor;
                    if (p == null) return;
                    if (a.LastOperation == SocketAsyncOperation.Receive) p.ProcessReceive(a); else p.ProcessSend(a);
                };
                return e;
            }
        }

        public int Port { get; }
        readonly State state;
        readonly TcpListener tcp;
        readonly Socket udp;
        readonly object sync = new object();
        readonly Dictionary<string, List<Member>> sessions = new Dictionary<string, List<Member>>();
        readonly Dictionary<int, Member> clients = new Dictionary<int, Member>();
        readonly Dictionary<string, Dictionary<int, PendingUser>> pending = new Dictionary<string, Dictionary<int, PendingUser>>(); // session -> users the hub invited who have not joined or declined
        readonly Dictionary<int, IContractDispatcher> tcpContracts = new Dictionary<int, IContractDispatcher>(), udpContracts = new Dictionary<int, IContractDispatcher>();
        int lastClientID;
        volatile bool stopped;

        /// <summary>Listens for TCP and UDP on 127.0.0.1 at the port (0: a free port for both). Session codes are the hub's call IDs and codes.</summary>
        public VoiceServer(State state, int port = 0)
        {
            this.state = state;
            state.Voice = this;
            for (int attempt = 0; ; attempt++)
            {
                tcp = new TcpListener(IPAddress.Loopback, port);
                tcp.Start();
                udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                try { udp.Bind(new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)tcp.LocalEndpoint).Port)); break; }
                catch (SocketException) when (port == 0 && attempt < 20) { tcp.Stop(); udp.Dispose(); }
            }
            Port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            On<JoinSessionRequest>(tcpContracts, Join);
            On<TransmitEndRequest>(tcpContracts, (m, r) => Send(m, false, new TransmitEndNotification { ClientID = m.ClientID }, false));
            On<LeaveSessionRequest>(tcpContracts, (m, r) => m.RaiseDisconnect(SocketDisconnectReason.NoData));
            On<Handshake>(udpContracts, (m, h) => { m.Handshaken(); m.SendPacket(new Handshake()); });
            On<TransmitRequest>(udpContracts, (m, r) => Send(m, r.LoopbackEnabled, new TransmitNotification
                { SenderID = m.ClientID, SequenceNumber = r.SequenceNumber, Timestamp = DateTime.UtcNow.Ticks, VoiceData = r.VoiceData }, true));
            new Thread(Accept) { IsBackground = true, Name = "voice tcp" }.Start();
            new Thread(Receive) { IsBackground = true, Name = "voice udp" }.Start();
        }

        static void On<T>(Dictionary<int, IContractDispatcher> table, Action<Member, T> handler) where T : Contract<T>, new() =>
            table[Contract<T>.MessageType] = new ContractDispatcher<T>((s, c) => handler((Member)s, c));

        /// <summary>The session a code the hub handed out names (a call by its ID or invite code, a group's voice session code), or null.</summary>
        string SessionOf(string code)
        {
            lock (state.Lock) return code == null ? null : state.Calls.Values.FirstOrDefault(c => c.ID == code || c.Code == code)?.ID ?? state.Groups.Values.FirstOrDefault(g => g.VoiceCode == code)?.VoiceCode;
        }

        void Accept()
        {
            while (!stopped)
            {
                Socket s;
                try { s = tcp.AcceptSocket(); } catch { return; }
                s.NoDelay = true;
                new Member(s, udp, (o, e) => { if (tcpContracts.TryGetValue(e.Message.Header.MessageType, out var d)) d.Dispatch((Member)o, e.Message); }, (o, e) => Leave((Member)o));
            }
        }

        /// <summary>Reads each datagram as one 006 message and dispatches it for the member its header's ClientID names.</summary>
        void Receive()
        {
            var buffer = new byte[2048];
            while (!stopped)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = udp.ReceiveFrom(buffer, ref from); } catch (SocketException) { continue; } catch { return; }
                if (n < 13) continue;
                try
                {
                    var data = buffer.Take(n).ToArray();
                    var message = SocketInterface.Message.FromIncoming();
                    message.AddIncomingData(data, message.AddHeaderData(data, 0));
                    Member m; lock (sync) clients.TryGetValue(message.Header.ClientID, out m);
                    if (m == null || !udpContracts.TryGetValue(message.Header.MessageType, out var d)) continue;
                    if (message.Header.MessageType == Contract<Handshake>.MessageType) m.From = from;
                    d.Dispatch(m, message);
                }
                catch (Exception ex) { Logging.Logger.Warn(ex, "Voice stand-in dropped a datagram"); }
            }
        }

        void Join(Member m, JoinSessionRequest r)
        {
            var code = SessionOf(r.SessionID);
            if (code == null) { m.SendContract(new JoinSessionResponse { Status = JoinSessionStatus.SessionNotFound, Timestamp = DateTime.UtcNow }); return; }
            Member[] others; VoiceSessionMember[] users; PendingUser[] invited; bool wasPending;
            lock (sync)
            {
                if (m.Code != null) return;
                m.ClientID = ++lastClientID;
                m.Code = code;
                m.Info = new VoiceSessionMember { ClientID = m.ClientID, UserID = r.UserID, DisplayName = r.DisplayName, AvatarUrl = r.AvatarUrl,
                    SmallAvatarUrl = r.SmallAvatarUrl, InGameName = r.InGameName, InGameRegion = r.InGameRegion, CodecInfo = r.CodecInfo };
                if (!sessions.TryGetValue(code, out var list)) sessions[code] = list = new List<Member>();
                others = list.ToArray();
                list.Add(m);
                clients[m.ClientID] = m;
                users = list.Select(x => x.Info).ToArray();
                wasPending = pending.TryGetValue(code, out var p) && p.Remove(r.UserID ?? 0);
                invited = p?.Values.ToArray();
            }
            m.SendContract(new JoinSessionResponse { Status = JoinSessionStatus.Successful, ClientID = m.ClientID, Users = users, CurrentUserID = r.UserID ?? 0, PendingUsers = invited, Timestamp = DateTime.UtcNow });
            foreach (var o in others)
            {
                o.SendContract(new UserJoinedNotification { User = m.Info, Timestamp = DateTime.UtcNow });
                if (wasPending) o.SendContract(new RemovePendingUserNotification { UserID = r.UserID ?? 0 }); // the contract has no reason for a join; the app reads none
            }
        }

        void Leave(Member m)
        {
            Member[] others; string code = m.Code;
            lock (sync)
            {
                if (m.Code == null || !sessions.TryGetValue(m.Code, out var list)) return;
                list.Remove(m);
                clients.Remove(m.ClientID);
                if (list.Count == 0) sessions.Remove(m.Code);
                others = list.ToArray();
                m.Code = null;
            }
            Tell(others, new UserLeftNotification { UserID = m.ClientID, Timestamp = DateTime.UtcNow });
            if (others.Length == 0) Lapse(code);
        }

        /// <summary>A call whose last member left is over: its invitations lapse, at the hub and here (locks in the hub's order).</summary>
        void Lapse(string code)
        {
            lock (state.Lock) lock (sync)
            {
                if (sessions.ContainsKey(code)) return; // joined again meanwhile
                pending.Remove(code);
                if (state.Calls.TryGetValue(code, out var call)) call.Invited.Clear();
            }
        }

        /// <summary>Tells the members of a call's session that the hub invited a user, pending (and listed to those joining) until they join or decline.</summary>
        public void Invite(string callID, User u)
        {
            var p = new PendingUser { UserID = u.ID, DisplayName = u.Username, AvatarUrl = u.AvatarUrl };
            lock (sync) { if (!pending.TryGetValue(callID, out var l)) pending[callID] = l = new Dictionary<int, PendingUser>(); l[u.ID] = p; }
            Tell(MembersOf(callID), new AddPendingUsersNotification { Users = new[] { p } });
        }

        /// <summary>Tells them an invited user declined.</summary>
        public void Decline(string callID, int userID)
        {
            lock (sync) if (!pending.TryGetValue(callID, out var l) || !l.Remove(userID)) return;
            Tell(MembersOf(callID), new RemovePendingUserNotification { UserID = userID, Reason = RemovePendingUserReason.Declined });
        }

        Member[] MembersOf(string code) { lock (sync) return sessions.TryGetValue(code, out var list) ? list.ToArray() : new Member[0]; }

        static void Tell(IEnumerable<Member> to, IContract contract)
        {
            foreach (var o in to) try { o.SendContract(contract); } catch (NullReferenceException) { } // a member whose channel closed meanwhile
        }

        /// <summary>Sends to the sender's session, the sender included only with loopback; UDP goes to members whose handshake came in.</summary>
        void Send(Member from, bool loopback, IContract contract, bool packet)
        {
            Member[] to;
            lock (sync) to = from.Code != null && sessions.TryGetValue(from.Code, out var list) ? list.Where(x => x != from || loopback).ToArray() : new Member[0];
            foreach (var o in to) if (packet) o.SendPacket(contract); else o.SendContract(contract);
        }

        /// <summary>The members of a session, for tests and the console.</summary>
        public VoiceSessionMember[] Members(string code) => MembersOf(code).Select(x => x.Info).ToArray();

        public void Dispose()
        {
            stopped = true;
            tcp.Stop();
            udp.Dispose();
            Member[] all; lock (sync) all = clients.Values.ToArray();
            foreach (var m in all) m.Dispose();
        }
    }
}
