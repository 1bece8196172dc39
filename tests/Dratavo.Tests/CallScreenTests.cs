/*
 * Tests calls on the device's screens, where the other participants are voice clients connected to
 * the stub server's voice port and act through authenticated REST posts to the hub. The
 * constructor points the secondary voice ports at this test's stub voice server. Dispose hangs up
 * the device's current call, runs the base disposal and restores the ports captured when the
 * instance was built. Rest, Voice and InCall are the shared tools: act as another user, join that
 * user's voice stream, and wait until the server counts the expected members.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Android.App;
using Common;
using Dratavo.Device;
using Dratavo.StubServer;
using Dratavo.Voice.Client;
using Dratavo.Voice.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Group = Common.Group;
using Opus = Dratavo.Voice.Core.Audio.Opus;
using R = Dalvoza.Android.Resource;

namespace Dratavo.Tests
{
    /// <summary>Calls on the device's screens; the others in the call are voice clients that act by hub REST calls, against a fresh stand-in server per test.</summary>
    [Collection("ContractSerializer")]
    public sealed class CallScreenTests : ScreenSession, IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so this captures the ports in
        /// effect before the constructor replaces them; Dispose puts them back.
        /// </summary>
        readonly int[] ports = Constants.SecondaryVoicePorts;

        public CallScreenTests() => Constants.SecondaryVoicePorts = new[] { server.Voice.Port };
        /// <summary>
        /// The device call is hung up before base.Dispose, while the base session is still in
        /// place, and only then are the shared ports restored.
        /// </summary>
        public new void Dispose() { Radium.FriendsService.HangUpCurrentVoiceCall(); base.Dispose(); Constants.SecondaryVoicePorts = ports; }

        static string S(int id) => Application.Context.GetString(id);

        /// <summary>A hub REST call made by another user.</summary>
        JToken Rest(User u, string path, object body = null)
        {
            // The token map is shared with the server, hence the lock; mapping "token-<id>" to the
            // user makes the header set below authenticate the request as u.
            lock (St.Lock) St.Tokens["token-" + u.ID] = u.ID;
            using var http = new HttpClient();
            // A null body is sent as an empty JSON object, not as no content.
            var req = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + path) { Content = new StringContent(JsonConvert.SerializeObject(body ?? new { }), Encoding.UTF8, "application/json") };
            req.Headers.Add("AuthenticationToken", "token-" + u.ID);
            // The send is synchronous and EnsureSuccessStatusCode throws on a non-success status,
            // failing the test; an empty response body yields null instead of a parse error.
            var text = http.Send(req).EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            return text.Length == 0 ? null : JToken.Parse(text);
        }

        /// <summary>
        /// Joins the call named by the REST response's CallID as user u; the out value is
        /// discarded.
        /// </summary>
        VoiceClient Voice(JToken call, User u) => VoiceClient.Connect(Constants.SecondaryVoicePorts,
            new VoiceConnectionInfo { IPAddress = IPAddress.Loopback, InstanceID = (string)call["CallID"], UserID = u.ID, DisplayName = u.Username }, false, "7.0", out _);

        /// <summary>
        /// Polls the stub voice server until exactly the given number of clients are in that call.
        /// </summary>
        void InCall(JToken call, int members) => Holds(() => server.Voice.Members((string)call["CallID"]).Length == members, members + " in the call");

        [Fact]
        public void MemberJoinsTheGroupsCallByItsLinkAndAWrongLinkClosesTheCallScreen()
        {
            User alice = User("alice"), bob = User("bob");
            var g = St.AddGroup("Raiders", bob.ID, new[] { alice.ID });
            SignIn("alice");
            // Bob starts the group's call; the response supplies the CallID, InviteCode and
            // InviteUrl used below.
            var call = Rest(bob, "/calls/calls/conversations/" + g.ID);
            using var voice = Voice(call, bob);
            // Waits until the device's copy of the group carries the call's invite code before the
            // link is opened.
            Holds(() => Radium.FriendsService.GetContactByID(g.ID.ToString()) is Group x && x.VoiceSessionCode == (string)call["InviteCode"], "the group's voice code");

            Run("open " + call["InviteUrl"]);
            Sees("CallActivity");
            // Two members: bob's voice client and the device after opening the link.
            InCall(call, 2);
            Run("tap call_hang_up");

            // A link with an unknown code must bring up the not-found alert and leave the device
            // on the main screen.
            Run("tab 4", "row list_view 2", "type password http://invite.example/NOSUCHCALL", "tap alertno");
            Holds(() => Alert == S(R.String.CallNotFound_Message), "the alert");
            Sees("MainActivity");
        }

        [Fact]
        public void FriendAddedToACallHearsBothOthersAndSeesWhoIsStillInvited()
        {
            User alice = User("alice"), bob = User("bob"), carol = User("carol"), dave = User("dave"), erin = User("erin");
            St.MakeFriends(alice.ID, bob.ID); St.MakeFriends(bob.ID, carol.ID); St.MakeFriends(bob.ID, dave.ID); St.MakeFriends(alice.ID, dave.ID); St.MakeFriends(alice.ID, erin.ID);
            SignIn("alice");
            // The call starts on bob and carol's conversation; alice and dave are then added as
            // members, and only alice answers, so three are in the call.
            var call = Rest(bob, "/calls/calls/conversations/" + State.FriendConversationID(bob.ID, carol.ID));
            using var b = Voice(call, bob);
            using var c = Voice(call, carol);
            Rest(bob, "/calls/calls/" + call["CallID"] + "/members/" + alice.ID);
            Rest(bob, "/calls/calls/" + call["CallID"] + "/members/" + dave.ID);
            Sees("IncomingCallActivity");
            Run("tap call_accept");
            Sees("CallActivity");
            InCall(call, 3);

            var tone = VoiceTests.Tone(0.6);
            // 16 kHz mono frames of 1280 samples (80 ms each); the loop stops when less than a
            // full frame remains, so any partial tail is dropped, and both clients send the same
            // packet.
            using (var encoder = Opus.OpusEncoder.Create(16000, 1, Opus.Application.Voip, true))
                for (int at = 0; at + 1280 <= tone.Length; at += 1280, Thread.Sleep(40))
                {
                    var packet = new byte[4000];
                    var n = encoder.Encode(tone.Skip(at).Take(1280).ToArray(), 1280, packet);
                    b.Transmit(packet.Take(n).ToArray());
                    c.Transmit(packet.Take(n).ToArray());
                }
            // Reads the device's recording of one speaker; the share flags let it open the file
            // while the app may still have it open, and a missing file counts as silence so Holds
            // keeps polling.
            int Heard(User u)
            {
                var f = Path.Combine(data, "speaker-" + u.ID + ".wav");
                if (!File.Exists(f)) return 0;
                using var s = new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
                var pcm = new byte[s.Length]; s.ReadExactly(pcm);
                // 44 bytes are skipped as the WAV header before the peak is taken.
                return VoiceTests.Peak(pcm, 44);
            }
            Holds(() => Heard(bob) > 2000 && Heard(carol) > 2000, "bob and carol heard");

            // dave shows as invited, and is left out of the add list, until he declines (gone) or joins (a member)
            var invited = string.Format(S(R.String.call_pending_member), "dave");
            Holds(() => Row("list_view", invited), "dave invited");
            Run("tap call_add_friend");
            Sees("GroupAddFriendActivity");
            Holds(() => Row("list_view", "erin") && !Row("list_view", "dave"), "dave left out");
            Run("back");
            // Dave declines by invite code, which removes his invited row.
            Rest(dave, "/calls/calls/" + call["InviteCode"] + "/decline");
            Holds(() => !Row("list_view", "dave"), "dave gone");
            Run("tap call_add_friend");
            Holds(() => Row("list_view", "dave"), "dave offered");
            Run("row list_view " + Array.FindIndex(phone.Rows("list_view"), r => r.Contains("dave")), "menu Done");
            Sees("CallActivity");
            Holds(() => Row("list_view", invited), "dave invited again");
            // Dave's client joining turns his row from invited to a plain member row.
            using var d = Voice(call, dave);
            Holds(() => Row("list_view", "dave") && !Row("list_view", invited), "dave a member");
        }

        [Fact]
        public void DecliningAFriendsCallSaysTheUserDeclinedIt()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            SignIn("alice");
            // SendInvitation makes the device ring with the incoming call screen.
            Rest(bob, "/calls/calls/conversations/" + State.FriendConversationID(alice.ID, bob.ID), new { SendInvitation = true });
            Sees("IncomingCallActivity");
            Run("tap call_decline", "tab 2");
            Holds(() => phone.Rows("list_view")?.Any(r => r.Contains("bob")) == true, "bob's row");
            Run("row list_view " + Array.FindIndex(phone.Rows("list_view"), r => r.Contains("bob")));
            Sees("ChatActivity");
            Holds(() => phone.Rows("list")?.Any(r => r.Contains("You declined bob's call.")) == true, "the decline");
        }

        [Fact]
        public void PushToTalkFromCallSettingsSendsOnlyWhileHeld()
        {
            User alice = User("alice"), bob = User("bob");
            St.MakeFriends(alice.ID, bob.ID);
            // The simulated microphone is fed a tone before sign-in, so there is always sound to
            // send once talking is allowed.
            VoiceTests.Mic(data, VoiceTests.Tone(20));
            SignIn("alice");
            Run("tab 4", "row list_view 4");
            Run("row list " + Array.FindIndex(phone.Rows("list"), r => r.Contains("Call settings")));
            Sees("CallSettingsActivity");
            Run("tap push_to_talk", "back", "back");
            Assert.True(Radium.ShouldUsePushToTalk);

            var call = Rest(bob, "/calls/calls/conversations/" + State.FriendConversationID(alice.ID, bob.ID), new { SendInvitation = true });
            using var b = Voice(call, bob);
            // Both queues collect events raised by bob's voice client, which the test then takes
            // from with timeouts.
            var (heard, ended) = (new BlockingCollection<TransmitNotification>(), new BlockingCollection<int>());
            b.VoiceTranmission += (s, e) => heard.Add(e.Value);
            b.UserEndTransmission += (s, e) => ended.Add(e.Value.ClientID);
            Sees("IncomingCallActivity");
            Run("tap call_accept");
            Sees("CallActivity");
            InCall(call, 2);
            // With push-to-talk on and the button not held, half a second must pass with nothing
            // heard.
            Thread.Sleep(500);
            Assert.Empty(heard);

            Run("tap call_push_to_talk"); // held
            Assert.True(heard.TryTake(out _, 5000), "nothing sent while held");
            Run("tap call_push_to_talk"); // released
            Assert.True(ended.TryTake(out _, 5000), "no end when released");
            // Drains what arrived while held so the final check sees only packets sent after
            // release.
            while (heard.TryTake(out _)) { }
            Thread.Sleep(500);
            Assert.Empty(heard);
        }
    }
}
