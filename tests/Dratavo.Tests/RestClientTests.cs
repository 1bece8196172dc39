/*
 * Tests the REST and WebSocket clients against LocalHttpServer and a raw HttpListener. The REST
 * tests set a base URL and an auth token on a static client, make one call, and then inspect the
 * path, the JSON body and the AuthenticationToken header that the server recorded. The WebSocket
 * test subscribes to the client's static events and collects them in arrival order. It checks a
 * failed connect, a close started by the server and a close started by the client, each of which
 * must give exactly one disconnect event.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Dratavo.ServiceClients;
using Dratavo.ClientService.Models;
using Dratavo.ReportingService.RestClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dratavo.Tests
{
    public class RestClientTests
    {
        [Fact]
        public void UsageProfileIsPostedWithItsBodyAndAuthenticationHeader()
        {
            using (var server = new LocalHttpServer((request, body) => "true"))
            {
                ReportingServiceRestClient.Initialize(server.Url.TrimEnd('/'));
                // The URL and token are static settings, so they apply to the call made through
                // Instance below.
                ReportingServiceRestClient.SetAuthToken(7, "secret");

                var saved = ReportingServiceRestClient.Instance.SaveUsageProfile(new UsageProfile { UserID = 7, ClientVersion = "1.2", Platform = UsageProfilePlatform.Android });

                Assert.True(saved);
                // The method name becomes the request path.
                Assert.Equal("/SaveUsageProfile", server.LastPath);
                Assert.Equal("1.2", (string)JObject.Parse(server.LastBody)["ClientVersion"]);
                // The header holds a JSON object with the user ID and token set above.
                var token = JObject.Parse(server.LastRequest.Headers["AuthenticationToken"]);
                Assert.Equal(7, (int)token["UserID"]);
                Assert.Equal("secret", (string)token["Token"]);
            }
        }

        [Fact]
        public void UserAbuseReportNeedsASignedInUserAndReadsTheReplyBack()
        {
            // Called before this test sets a token, the call throws exactly Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => UserReportingServiceRestClient.Instance.ReportUserAbuse(new UserAbuseReportRequest()));

            // The reply is a JSON Status that the client parses into response.Status.
            using (var server = new LocalHttpServer((request, body) => "{\"Status\":" + (int)UserAbuseReportRequestStatus.Success + "}"))
            {
                UserReportingServiceRestClient.Initialize(server.Url);
                UserReportingServiceRestClient.SetAuthToken(3, "t");

                var response = UserReportingServiceRestClient.Instance.ReportUserAbuse(new UserAbuseReportRequest { ReportedUserID = 9, Reason = UserAbuseReportReason.Threats, ReportDescription = "spam" });

                Assert.Equal(UserAbuseReportRequestStatus.Success, response.Status);
                Assert.Equal("/ReportUserAbuse", server.LastPath);
                var body = JObject.Parse(server.LastBody);
                Assert.Equal(9, (int)body["ReportedUserID"]);
                Assert.Equal((int)UserAbuseReportReason.Threats, (int)body["Reason"]);
                // Only the UserID part of the token header is checked, and only as text.
                Assert.Contains("\"UserID\":3", server.LastRequest.Headers["AuthenticationToken"]);
            }
        }

        [Fact]
        public void WebSocketClientReportsEachMessageOnceAndOneDisconnectPerCloseOrFailedConnect()
        {
            // The handlers may run on other threads; BlockingCollection lets the test take the
            // events in the order they arrived.
            var events = new BlockingCollection<string>();
            EventHandler<EventArgs> up = (s, e) => events.Add("connected");
            EventHandler<WebSocketClient.SocketReceivedDataEventArgs> data = (s, e) => events.Add("data " + e.Message);
            EventHandler<WebSocketClient.SocketDisconnectedEventArgs> gone = (s, e) => events.Add("gone " + e.Reason);
            // The events are static, so the finally block removes the handlers whatever the
            // outcome.
            WebSocketClient.SocketConnected += up; WebSocketClient.SocketReceivedData += data; WebSocketClient.SocketDisconnected += gone;
            // Waits up to 5000 ms for each event and returns "nothing" on time-out, so a missing
            // event fails with a readable value.
            string Next() => events.TryTake(out var e, 5000) ? e : "nothing";
            try
            {
                using (var server = new LocalHttpServer((request, body) => ""))
                {
                    // The listener answers no WebSocket handshake, so the connect fails.
                    WebSocketClient.Connect(server.Url.Replace("http", "ws"));
                    // A failed connect raises one disconnect with reason Unknown and no connected
                    // event.
                    Assert.Equal("gone Unknown", Next());
                }

                string url;
                // Starting and disposing a LocalHttpServer gives a port that was free a moment
                // ago, which the raw listener below takes.
                using (var probe = new LocalHttpServer((request, body) => "")) url = probe.Url; // a port free again
                var listener = new HttpListener();
                listener.Prefixes.Add(url);
                listener.Start();
                Task.Run(async () =>
                {
                    // The first client's message is answered, then the server closes; the second closes itself.
                    var first = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
                    await first.ReceiveAsync(new ArraySegment<byte>(new byte[16]), CancellationToken.None);
                    await first.SendAsync(new ArraySegment<byte>(System.Text.Encoding.UTF8.GetBytes("hi")), WebSocketMessageType.Text, true, CancellationToken.None);
                    await first.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                    var second = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
                    await second.ReceiveAsync(new ArraySegment<byte>(new byte[16]), CancellationToken.None);
                    await second.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                });
                var client = WebSocketClient.Connect(url.Replace("http", "ws"));
                Assert.Equal("connected", Next());
                client.Send("ping");
                // The ping unblocks the server's receive; the server answers "hi" and then closes,
                // which the client reports as ServerInitiated.
                Assert.Equal(new[] { "data hi", "gone ServerInitiated" }, new[] { Next(), Next() });

                client = WebSocketClient.Connect(url.Replace("http", "ws"));
                Assert.Equal("connected", Next());
                client.Disconnect();
                // A disconnect the client starts itself is reported as ClientInitiated.
                Assert.Equal("gone ClientInitiated", Next());
                // No further event arrives within 1000 ms, so each close produced exactly one
                // disconnect. On failure, the message is the extra event.
                Assert.False(events.TryTake(out var extra, 1000), extra);
                listener.Stop();
            }
            finally
            {
                WebSocketClient.SocketConnected -= up; WebSocketClient.SocketReceivedData -= data; WebSocketClient.SocketDisconnected -= gone;
            }
        }
    }
}
