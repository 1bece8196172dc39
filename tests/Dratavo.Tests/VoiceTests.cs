using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Common;
using Dratavo.ServiceClients.Contracts;
using Dratavo.Voice.Core.Audio.Opus;
using Dratavo.SocketMessages;
using Dratavo.StubServer;
using Dratavo.Voice.Client;
using Dratavo.Voice.Contracts;
using Xunit;

namespace Dratavo.Tests
{
    /// <summary>The voice client (008) against the stand-in voice server, over TCP and UDP on 127.0.0.1.</summary>
    [Collection("ContractSerializer")]
    public class VoiceTests
    {
        static VoiceConnectionInfo Info(string code, int user) =>
            new VoiceConnectionInfo { IPAddress = IPAddress.Loopback, InstanceID = code, UserID = user, DisplayName = "user" + user };

        static T Take<T>(BlockingCollection<T> c) { Assert.True(c.TryTake(out var v, 5000), "timed out waiting for " + typeof(T).Name); return v; }

        [Theory, InlineData(false), InlineData(true)]
        public void TwoClientsJoinACallAndHearEachOther(bool precompiledSerializer)
        {
            var previous = ContractSerializer.Model;
            ContractSerializer.Model = precompiledSerializer ? new NotificationContractsSerializer() : null;
            try
            {
                using var server = StubServer.StubServer.Start();
                lock (server.State.Lock) server.State.Calls["call-1"] = new Call { ID = "call-1", Code = "CODE1" };
                var ports = new[] { server.Voice.Port };

                using var a = VoiceClient.Connect(ports, Info("call-1", 1), true, "7.0", out var ra);
                Assert.Equal(JoinSessionStatus.Successful, ra.Status);
                Assert.Equal(ConnectionState.Connected, a.ConnectionState);
                Assert.Equal(new[] { 1 }, Array.ConvertAll(ra.Users, u => u.UserID ?? 0));
                var (joined, left, heardByA) = (new BlockingCollection<VoiceSessionMember>(), new BlockingCollection<int>(), new BlockingCollection<TransmitNotification>());
                a.UserJoined += (s, e) => joined.Add(e.Value.User);
                a.UserLeft += (s, e) => left.Add(e.Value.UserID);
                a.VoiceTranmission += (s, e) => heardByA.Add(e.Value);

                // The invite code names the same session as the call ID.
                var b = VoiceClient.Connect(ports, Info("CODE1", 2), false, "7.0", out var rb);
                Assert.Equal(JoinSessionStatus.Successful, rb.Status);
                Assert.NotEqual(a.ClientID, b.ClientID);
                Assert.Equal(2, rb.Users.Length);
                var member = Take(joined);
                Assert.Equal((b.ClientID, 2, "user2"), (member.ClientID, member.UserID.Value, member.DisplayName));

                var (heardByB, ended) = (new BlockingCollection<TransmitNotification>(), new BlockingCollection<int>());
                b.VoiceTranmission += (s, e) => heardByB.Add(e.Value);
                b.UserEndTransmission += (s, e) => ended.Add(e.Value.ClientID);
                byte[] first = { 1, 2, 3, 4, 5 }, second = { 9, 8, 7 };
                a.Transmit(first);
                a.Transmit(second);
                // UDP keeps no order (the client starts its next receive before raising the last): sort by sequence.
                var n = new[] { Take(heardByB), Take(heardByB) }.OrderBy(x => x.SequenceNumber).ToArray();
                Assert.Equal(new[] { (a.ClientID, 1u), (a.ClientID, 2u) }, n.Select(x => (x.SenderID, x.SequenceNumber)));
                Assert.Equal(new[] { first, second }, n.Select(x => x.VoiceData));
                var own = new[] { Take(heardByA), Take(heardByA) }.OrderBy(x => x.SequenceNumber).ToArray(); // A asked for loopback
                Assert.Equal(new[] { first, second }, own.Select(x => x.VoiceData));
                a.EndTransmit();
                Assert.Equal(a.ClientID, Take(ended));

                b.Transmit(new byte[] { 42 }); // B has no loopback: only A hears it
                var fromB = Take(heardByA);
                Assert.Equal((b.ClientID, (byte)42), (fromB.SenderID, fromB.VoiceData.Single()));

                // Leaving tells the others the leaver's client ID, and the server closes the connection.
                var bID = b.ClientID;
                b.LeaveSession();
                Assert.Equal(bID, Take(left));
                for (int i = 0; i < 100 && b.IsConnected; i++) Thread.Sleep(20);
                Assert.False(b.IsConnected);
                Assert.Single(server.Voice.Members("call-1"));

                // A code the hub never handed out names no session.
                Assert.Null(VoiceClient.Connect(ports, Info("NOSUCHCALL", 3), false, "7.0", out var rc));
                Assert.Equal(JoinSessionStatus.SessionNotFound, rc.Status);
            }
            finally { ContractSerializer.Model = previous; }
        }

        /// <summary>A 440 Hz tone, 16 kHz mono 16-bit.</summary>
        internal static byte[] Tone(double seconds) =>
            Enumerable.Range(0, (int)(16000 * seconds)).SelectMany(i => BitConverter.GetBytes((short)(8000 * Math.Sin(2 * Math.PI * 440 * i / 16000)))).ToArray();

        /// <summary>Puts the PCM in the data folder's mic.wav, which the stand-in microphone plays.</summary>
        internal static void Mic(string data, byte[] pcm)
        {
            using var w = new BinaryWriter(File.Create(Path.Combine(data, "mic.wav")));
            w.Write("RIFF".ToCharArray()); w.Write(36 + pcm.Length); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(pcm.Length); w.Write(pcm);
        }

        internal static int Peak(byte[] pcm, int from = 0) { int p = 0; for (int i = from; i + 1 < pcm.Length; i += 2) p = Math.Max(p, Math.Abs((int)BitConverter.ToInt16(pcm, i))); return p; }

        /// <summary>The 40 ms frames that start with a ramp up from silence, and those but the last that end with one down to it (AudioUtility's fades).</summary>
        static (int[] In, int[] Off) Fades(byte[] pcm)
        {
            var s = Enumerable.Range(0, (pcm.Length - 44) / 2).Select(i => (int)BitConverter.ToInt16(pcm, 44 + 2 * i)).ToArray();
            var frames = Enumerable.Range(0, s.Length / 640).ToArray();
            bool Ramp(int edge, int next) => s[edge] == 0 && s[next] != 0 && Math.Abs(s[next]) <= 40;
            return (frames.Where(k => Ramp(k * 640, k * 640 + 1)).ToArray(), frames.SkipLast(1).Where(k => Ramp(k * 640 + 639, k * 640 + 638)).ToArray());
        }

        /// <summary>The app (FriendsServiceManager.SetupVoiceCall → AndroidVoice) in a call with a plain voice client:
        /// the mic.wav tone goes out Opus-encoded, and ends once; the peer's Opus tone, with a pause, comes out in the speaker file faded in only where it restarts.</summary>
        [Fact]
        public void TheAppsCallCarriesToneFromMicToSpeakerBothWays()
        {
            // Radium keeps the login url it first reads, so the server listens where AppServiceTests' servers do.
            var port = AppServiceTests.Port;
            var data = Directory.CreateTempSubdirectory("dratavo-voice-").FullName;
            var (model, ports) = (ContractSerializer.Model, Constants.SecondaryVoicePorts);
            using var server = StubServer.StubServer.Start(port);
            try
            {
                Environment.SetEnvironmentVariable("DRATAVO_DATA", data);
                var tone = Tone(1);
                Mic(data, tone);
                FileManager.WriteKey("radium-configuration", server.ConfigurationJson);
                ConfigurationManager.Initialize();
                Constants.SecondaryVoicePorts = new[] { server.Voice.Port };
                lock (server.State.Lock) server.State.Calls["call-2"] = new Call { ID = "call-2", Code = "CODE2" };
                using var peer = VoiceClient.Connect(Constants.SecondaryVoicePorts, Info("CODE2", 2), false, "7.0", out _);
                var heard = new BlockingCollection<TransmitNotification>();
                peer.VoiceTranmission += (s, e) => heard.Add(e.Value);
                var ends = new BlockingCollection<int>();
                peer.UserEndTransmission += (s, e) => ends.Add(e.Value.ClientID);

                Radium.FriendsService.SetCurrentUser(new CurrentUser(new UserContract { UserID = 1, Username = "alice" }));
                Assert.True(Radium.FriendsService.SetupVoiceCall(new CallNotification { CallID = "call-2", IpAddress = "127.0.0.1", InviteUrl = server.BaseUrl + "/calls/join/CODE2" }));
                Assert.Equal(2, server.Voice.Members("call-2").Length);
                var app = Radium.FriendsService.CurrentVoiceCall.VoiceClient.ClientID;

                // The peer speaks one 40 ms Opus frame every 40 ms, as the app's encoder makes them, pausing once (less than the 1 s that ends a transmission).
                using (var encoder = OpusEncoder.Create(16000, 1, Application.Voip, true))
                    for (int at = 0; at + 1280 <= tone.Length; at += 1280)
                    {
                        var packet = new byte[4000];
                        var n = encoder.Encode(tone.Skip(at).Take(1280).ToArray(), 1280, packet);
                        peer.Transmit(packet.Take(n).ToArray());
                        Thread.Sleep(at == 12 * 1280 ? 400 : 40);
                    }
                peer.EndTransmit();

                // What the peer heard from the app's microphone decodes to the tone.
                using (var decoder = OpusDecoder.Create(16000, 1, 16, 40d, true))
                {
                    var loudest = 0;
                    for (int i = 0; i < 10; i++) { var p = Take(heard); Assert.Equal(app, p.SenderID); loudest = Math.Max(loudest, Peak(decoder.Decode(p.VoiceData, p.VoiceData.Length, out _))); }
                    Assert.True(loudest > 2000, "peer heard " + loudest);
                }

                // What the app played for the peer (speaker-<user id>.wav) holds the tone.
                var speaker = Path.Combine(data, "speaker-2.wav");
                var (played, length) = (new byte[0], 0L);
                for (int i = 0; i < 100 && (played.Length < 44 || played.Length > length); i++, Thread.Sleep(100)) // until the whole tone has played
                    if (File.Exists(speaker)) using (var f = new FileStream(speaker, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)) { length = played.Length; played = new byte[f.Length]; f.ReadExactly(played); }
                Assert.True(Peak(played, 44) > 2000, "speaker peak " + Peak(played, 44));
                var (fadedIn, fadedOut) = Fades(played);
                Assert.Equal(new[] { 13 }, fadedIn.Where(k => k <= 13)); // where it restarts after the pause, not in its first frames
                Assert.Empty(fadedOut);

                // The microphone fell silent after its tone: its transmission ends once, not on every quiet frame.
                Assert.Equal(app, Take(ends));
                Thread.Sleep(500);
                Assert.Empty(ends);

                Assert.True(Radium.FriendsService.HangUpCurrentVoiceCall());
                for (int i = 0; i < 100 && server.Voice.Members("call-2").Length > 1; i++) Thread.Sleep(20);
                Assert.Single(server.Voice.Members("call-2"));
            }
            finally
            {
                Radium.FriendsService.HangUpCurrentVoiceCall();
                Radium.FriendsService.SetCurrentUser(null);
                (ContractSerializer.Model, Constants.SecondaryVoicePorts) = (model, ports);
                Thread.Sleep(100);
                try { Directory.Delete(data, true); } catch (IOException) { }
            }
        }
    }
}
