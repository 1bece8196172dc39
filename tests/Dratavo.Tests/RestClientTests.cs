using System;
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
                ReportingServiceRestClient.SetAuthToken(7, "secret");

                var saved = ReportingServiceRestClient.Instance.SaveUsageProfile(new UsageProfile { UserID = 7, ClientVersion = "1.2", Platform = UsageProfilePlatform.Android });

                Assert.True(saved);
                Assert.Equal("/SaveUsageProfile", server.LastPath);
                Assert.Equal("1.2", (string)JObject.Parse(server.LastBody)["ClientVersion"]);
                var token = JObject.Parse(server.LastRequest.Headers["AuthenticationToken"]);
                Assert.Equal(7, (int)token["UserID"]);
                Assert.Equal("secret", (string)token["Token"]);
            }
        }

        [Fact]
        public void UserAbuseReportNeedsASignedInUserAndReadsTheReplyBack()
        {
            Assert.Throws<Exception>(() => UserReportingServiceRestClient.Instance.ReportUserAbuse(new UserAbuseReportRequest()));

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
                Assert.Contains("\"UserID\":3", server.LastRequest.Headers["AuthenticationToken"]);
            }
        }
    }
}
