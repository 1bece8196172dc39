// Stands in for the client login/registration service (JSON POSTs to {ClientServiceUrl}{Action}) and the reporting services (usage profile, user abuse, issue reports).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Dratavo.StubServer
{
    public static class LoginService
    {
        public static void Map(WebApplication app, State s)
        {
            app.MapPost("/client/{action}", async (HttpContext ctx, string action) =>
            {
                var b = await Http.Body(ctx) as JObject ?? new JObject();
                object reply;
                lock (s.Lock) reply = Handle(s, action.ToLowerInvariant(), b);
                if (reply == null) ctx.Response.StatusCode = 404; else await Http.Json(ctx, reply);
            });
            app.MapPost("/reporting/SaveUsageProfile", async ctx =>
            {
                var u = Reporter(s, ctx); var b = await Http.Body(ctx);
                if (u == null) { ctx.Response.StatusCode = 401; return; }
                lock (s.Lock) s.UsageProfiles.Add((u.ID, b.ToString()));
                await Http.Json(ctx, (int?)b["UserID"] == u.ID);
            });
            app.MapPost("/userreporting/ReportUserAbuse", async ctx =>
            {
                var u = Reporter(s, ctx); var b = await Http.Body(ctx);
                if (u == null) { ctx.Response.StatusCode = 401; return; }
                var reported = (int?)b["ReportedUserID"] ?? 0; bool ok;
                lock (s.Lock) { ok = reported != u.ID && s.Users.ContainsKey(reported); if (ok) s.AbuseReports.Add((u.ID, b.ToString())); }
                await Http.Json(ctx, new { Status = ok ? "Success" : "Error" });
            });
            app.MapPost("/reporting/ReportIssue", async ctx =>
            {
                var b = await Http.Body(ctx);
                lock (s.Lock) s.IssueReports.Add(((int?)b["UserID"] ?? 0, b.ToString()));
            });
        }

        /// <summary>The reporting clients' AuthenticationToken header: JSON {UserID, Token, ApiKey} of a signed-in user.</summary>
        static User Reporter(State s, HttpContext ctx)
        {
            try
            {
                var t = JObject.Parse(ctx.Request.Headers["AuthenticationToken"].ToString());
                var u = s.UserOf((string)t["Token"]);
                return u != null && u.ID == (int)t["UserID"] ? u : null;
            }
            catch (Exception) { return null; }
        }

        static object Session(State s, User u)
        {
            var token = Guid.NewGuid().ToString("N");
            s.Tokens[token] = u.ID;
            return new { UserID = u.ID, Token = token, u.Username, EmailAddress = u.Email, DateCreated = DateTime.UtcNow };
        }

        /// <summary>The actions LoginServiceManager posts: Login, Register, CheckUsername, Logout (statuses by LoginStatus/RegisterStatus name).</summary>
        static object Handle(State s, string action, JObject b)
        {
            string name = (string)b["Username"] ?? "", password = (string)b["Password"] ?? "", email = (string)b["Email"] ?? "";
            string nameStatus = !ValidName(name) ? "InvalidUsername" : s.FindUser(name) != null ? "UsernameInUse" : "Success";
            switch (action)
            {
                case "login":
                {
                    var u = s.FindUser(name);
                    var status = u == null ? "UnknownUsername" : u.Password != password ? "InvalidPassword" : "Success";
                    return new { Status = status, Session = status == "Success" ? Session(s, u) : null };
                }
                case "register":
                {
                    string status = nameStatus != "Success" ? nameStatus : password.Length < 6 ? "InvalidPassword"
                        : !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? "GeneralError"
                        : s.Users.Values.Any(x => string.Equals(x.Email, email, StringComparison.OrdinalIgnoreCase)) ? "EmailInUse" : "Success";
                    var u = status == "Success" ? s.AddUser(name, password, email) : null;
                    return new { Status = status, UserID = u?.ID ?? 0 };
                }
                case "checkusername": return new { Status = nameStatus };
                case "logout":
                    var known = s.UserOf((string)b["Token"]);
                    if (known != null && known.ID == (int?)b["UserID"]) s.Tokens.Remove((string)b["Token"]);
                    return new { Status = known != null ? "Success" : "UnknownUsername" };
                default: return null;
            }
        }

        static bool ValidName(string name) => Regex.IsMatch(name ?? "", "^[A-Za-z0-9_]{3,20}$");
    }
}
