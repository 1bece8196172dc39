/*
 * Checks how OpenGraphDeserializer turns a link into a GraphObject. A whitelisted page served by
 * LocalHttpServer is parsed for its og: tags, and a link to an image is returned as an image
 * without a fetch. Read turns the callback-based call into a blocking one.
 */
using System.Threading;
using Dratavo.OpenGraph;
using Xunit;

namespace Dratavo.Tests
{
    public class OpenGraphTests
    {
        private static GraphObject Read(string url)
        {
            GraphObject result = null;
            using (var done = new ManualResetEventSlim())
            {
                // The callback stores the object and sets the event that Read waits on.
                OpenGraphDeserializer.CreateOpenGraphObject(url, o => !o.HasPropertiesFilled, o => { result = o; done.Set(); });
                // Fails the test if no result arrives within 10000 ms.
                Assert.True(done.Wait(10000));
            }
            return result;
        }

        [Fact]
        public void ReadsTheOpenGraphTagsOfAWhitelistedPage()
        {
            const string page = "<html><head><meta property=\"og:title\" content=\"Patch notes\" />" +
                "<meta property=\"og:type\" content=\"article\" /><meta property=\"og:image\" content=\"//cdn.test/p.png\" /></head></html>";
            using (var server = new LocalHttpServer((request, body) => page))
            {
                // WhitelistLinks is static, so the loopback host stays whitelisted for later tests
                // as well.
                OpenGraphWhiteList.WhitelistLinks.Add("127.0.0.1");
                var graph = Read(server.Url + "news");

                Assert.Equal("Patch notes", graph.Title);
                Assert.Equal("article", graph.Type);
                // The protocol-relative image URL comes back with http: added in front.
                Assert.Equal(new[] { "http://cdn.test/p.png" }, graph.ImageUrls);
            }
        }

        [Fact]
        public void AnImageLinkComesBackAsAnImageWithoutAFetch()
        {
            // The link still has to be whitelisted even though no fetch happens.
            OpenGraphWhiteList.WhitelistLinks.Add("127.0.0.1");
            // Nothing listens on port 9: a fetch would fail and complete with null.
            var graph = Read("http://127.0.0.1:9/shot.png");

            Assert.Equal(new[] { "http://127.0.0.1:9/shot.png" }, graph.ImageUrls);
        }
    }
}
