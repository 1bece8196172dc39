// Stands in for the app's servers as one program on 127.0.0.1: starts them, serves the configuration JSON pointing at itself (also as the app's configuration check asks for it), the CDN files and image upload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dratavo.StubServer
{
    public sealed class StubServer : IDisposable
    {
        public State State { get; } = new State();
        public Notifications Notifications { get; }
        /// <summary>http://127.0.0.1:PORT, without a trailing slash.</summary>
        public string BaseUrl { get; private set; }
        public int Port => new Uri(BaseUrl).Port;
        public string ConfigurationJson => Configuration(BaseUrl);
        readonly WebApplication app;

        StubServer(int port)
        {
            Notifications = new Notifications(State);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole().SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseKestrel(o => o.Listen(IPAddress.Loopback, port));
            app = builder.Build();
            app.UseWebSockets();
            app.Use(async (ctx, next) =>
            {
                bool fail; lock (State.Lock) fail = State.Failing.Any(p => ctx.Request.Path.Value.StartsWith(p, StringComparison.OrdinalIgnoreCase));
                if (fail) ctx.Response.StatusCode = 500; else await next();
            });
            app.Map("/notifications", Notifications.Accept);
            app.MapGet("/push/{deviceID}", (HttpContext ctx, string deviceID) => Notifications.Poll(ctx, deviceID));
            app.MapGet("/configuration.json", ctx => Http.Text(ctx, Configuration(ctx.Request.Scheme + "://" + ctx.Request.Host), "application/json"));
            MapCdn();
            LoginService.Map(app, State);
            Hub.Map(app, State);
        }

        /// <summary>Starts the stand-in on 127.0.0.1 at the port (0: any free port) and returns once it listens.</summary>
        public static StubServer Start(int port = 0, int voicePort = 0)
        {
            var s = new StubServer(port);
            s.Voice = new VoiceServer(s.State, voicePort); // TCP+UDP on 127.0.0.1:voicePort (0: a free port); the app dials Constants.SecondaryVoicePorts
            s.app.StartAsync().GetAwaiter().GetResult();
            s.BaseUrl = s.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
            return s;
        }

        public VoiceServer Voice { get; private set; }
        public void Dispose() { app.StopAsync().Wait(5000); ((IDisposable)app).Dispose(); Voice.Dispose(); }

        /// <summary>Usage: Dratavo.StubServer [--urls http://127.0.0.1:PORT | --port PORT | PORT]</summary>
        public static void Main(string[] args)
        {
            int port = 0;
            for (int i = 0; i < args.Length; i++)
            {
                var a = i + 1 < args.Length && args[i].StartsWith("--") ? args[++i] : args[i];
                if (Uri.TryCreate(a.Split(';')[0], UriKind.Absolute, out var u)) port = u.Port; else if (int.TryParse(a, out var p)) port = p;
            }
            using var s = Start(port, 6112); // the app's first voice port (Constants.SecondaryVoicePorts)
            Console.WriteLine("Stand-in server listening on " + s.BaseUrl + " (configuration: " + s.BaseUrl + "/configuration.json, voice: 127.0.0.1:" + s.Voice.Port + ")");
            s.app.WaitForShutdownAsync().Wait();
        }

        /// <summary>The app's configuration JSON (ConfigurationManager.Configuration) with every service URL under this base URL.</summary>
        public static string Configuration(string baseUrl)
        {
            var b = baseUrl.TrimEnd('/');
            var urls = new[] { "Account", "Calls", "Contacts", "Conversations", "FriendSuggestions", "FriendSync", "Friendships", "Giveaways", "Groups", "Invitations",
                "LinkedAccounts", "LinkedCommunities", "Login", "Poll", "Register", "Servers", "Stats", "Session", "Users" }.ToDictionary(n => n, n => b + "/" + n.ToLowerInvariant());
            urls["Notifications"] = "ws" + b.Substring(b.IndexOf(':')) + "/notifications";
            return JsonConvert.SerializeObject(new
            {
                Version = 1, AvatarDatabaseUrl = b + "/cdn/avatars.json", AvatarWhitelistUrl = b + "/cdn/avatar-whitelist.json", GameDatabaseUrl = b + "/cdn/gamelookups.json",
                GameDatabaseIconPartialUrl = b + "/cdn/games/{0}/icon.png", VoiceSessionMemberMaxCount = 50, ClientServiceUrl = b + "/client/", FriendsServiceUrl = b + "/friends",
                VoiceServiceUrl = b + "/voice", EmoticonPackagesPartialUrl = b + "/cdn/emoticons/{0}/{1}/{2}.png", APIVersion = "7.0.0.0", EmoticonPackagesUrl = b + "/cdn/emoticons.json",
                BugReportingServiceUrl = b + "/reporting/", UserReportingServiceUrl = b + "/userreporting/", Translations = new object[0],
                IsAndroidBetaProgramActive = false, IsIOSBetaProgramActive = false, CurrentAndroidVersion = "1.0.0.0", CurrentIOSVersion = "1.0.0.0",
                GameDatabaseV2AgeUrl = b + "/cdn/gamelookups-age.txt", GameDatabaseV2Url = b + "/cdn/gamelookups.json", ImageUploadUrl = b + "/images",
                MessageYoutubeRegex = "(?:https?:\\/\\/)?(?:www\\.)?(?:youtu\\.be\\/|youtube\\.com\\/(?:embed\\/|v\\/|watch\\?v\\=|watch\\?.+\\&v\\=))([\\w\\-]{11})(?:\\S+)?",
                MessageImgurRegEx = "http(s)?:\\/\\/((m\\.)|((www)\\.)|((i)\\.))?imgur\\.com\\/(a\\/)?(gallery\\/)?([a-zA-Z0-9&,]+)+(?:(\\.jpg)|(\\.gif)|(\\.gifv)|(\\.png))?",
                MessageDratavoImageRegEx = "(" + Regex.Escape(b + "/images/").Replace("/", "\\/") + "[A-Fa-f0-9]{8}(?:-[A-Fa-f0-9]{4}){3}-[A-Fa-f0-9]{12}\\/[A-Za-z0-9_\\-\\.]+)",
                IsMentioningActive = true, CanCreateServers = false, ReconnectionPingHost = b + "/cdn/ping.txt", ReconnectionPingString = "stand-in-pong",
                MinimumVersionStringIOS = "0.0.0", MinimumVersionStringAndroid = "0.0.0", PingCheckTimeoutMilliseconds = 7000, PingCheckIntervalMilliseconds = 3000,
                FeatureStates = new Dictionary<string, bool> { { "Mentions", true }, { "Servers", false } }, CanCreateServersUserIDs = new int[0], ServiceUrls = urls
            }, Formatting.Indented);
        }

        static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="); // a 1x1 transparent PNG

        /// <summary>The avatar groups of cdn/avatars.json, each avatar's FullUrl under the asked base URL.</summary>
        static JArray Avatars(HttpContext ctx)
        {
            var groups = JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cdn", "avatars.json")));
            foreach (var u in groups.SelectTokens("$..FullUrl").Cast<JValue>()) u.Value = Http.Base(ctx) + u.Value;
            return groups;
        }

        void MapCdn()
        {
            app.MapGet("/cdn/ping.txt", ctx => Http.Text(ctx, "stand-in-pong"));
            app.MapGet("/Mobile/configuration-version.txt", ctx => Http.Text(ctx, (string)JObject.Parse(ConfigurationJson)["Version"]));
            app.MapGet("/Mobile/configuration.json", ctx => Http.Text(ctx, ConfigurationJson, "application/json"));
            app.MapGet("/Mobile/configuration-checksum.txt", ctx => Http.Text(ctx, Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(ConfigurationJson))).ToLowerInvariant()));
            app.MapGet("/cdn/avatars.json", ctx => Http.Json(ctx, Avatars(ctx)));
            app.MapGet("/cdn/emoticons.json", ctx => Http.Text(ctx, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cdn", "emoticons.json")), "application/json"));
            app.MapGet("/cdn/avatar-whitelist.json", ctx => { lock (State.Lock) return Http.Json(ctx, State.Users.Values.Select(u => u.AvatarUrl).Concat(Avatars(ctx).SelectTokens("$..FullUrl").Select(u => (string)u)).ToList()); });
            app.MapGet("/cdn/avatars/{**path}", () => Results.Bytes(Blank, "image/png"));
            app.MapGet("/cdn/emoticons/{**path}", () => Results.Bytes(Blank, "image/png"));
            app.MapGet("/cdn/gamelookups-age.txt", ctx => Http.Text(ctx, State.Games.Count.ToString()));
            app.MapGet("/cdn/gamelookups.json", ctx => { lock (State.Lock) return Http.Json(ctx, new { Data = State.Games.Select(g => new { ID = g.Key, Name = g.Value }).ToList(), Timestamp = (long)State.Games.Count }); });
            app.MapPost("/images/upload", async ctx =>
            {
                if (State.UserOf(ctx.Request.Headers["X-Auth-Token"]) == null) { ctx.Response.StatusCode = 401; return; }
                var file = (await ctx.Request.ReadFormAsync()).Files.FirstOrDefault();
                if (file == null) { ctx.Response.StatusCode = 400; return; }
                var ms = new MemoryStream(); await file.CopyToAsync(ms);
                var id = Guid.NewGuid().ToString(); var name = Regex.Replace(file.FileName ?? "image", "[^A-Za-z0-9_.-]", "_");
                lock (State.Lock) State.Images[id] = (file.ContentType ?? "application/octet-stream", ms.ToArray());
                await Http.Json(ctx, new { ID = id, url = Http.Base(ctx) + "/images/" + id + "/" + name });
            });
            app.MapGet("/images/{id}/{name}", (HttpContext ctx, string id) =>
            {
                (string Type, byte[] Data) img; bool found; lock (State.Lock) found = State.Images.TryGetValue(id, out img);
                return found ? Results.Bytes(img.Data, img.Type) : Results.NotFound();
            });
        }
    }

    /// <summary>Reading and writing JSON the way the app's Newtonsoft-based clients do.</summary>
    public static class Http
    {
        public static string Base(HttpContext ctx) => ctx.Request.Scheme + "://" + ctx.Request.Host;
        public static Task Text(HttpContext ctx, string text, string type = "text/plain") { ctx.Response.ContentType = type; return ctx.Response.WriteAsync(text); }
        public static Task Json(HttpContext ctx, object body, int status = 200) { ctx.Response.StatusCode = status; return Text(ctx, JsonConvert.SerializeObject(body), "application/json"); }
        public static async Task<JToken> Body(HttpContext ctx)
        {
            var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
        }
    }
}
