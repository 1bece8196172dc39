using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;


namespace Dratavo.ServiceClients
{
	public class ServicesConfiguration
	{
        public bool DisableProxyDetection = true;
        public string UserAgent = null;
        public string ContentType = "application/json";
        public int TimeoutSeconds = 30;
        
        public static Type CustomHttpHandler = null;

        public static IServicesLogProvider LogProvider = null;
        public static IServicesTokenProvider TokenProvider = null;


        public static void DisableCertificateValidation () {
            System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback (delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
                return sslPolicyErrors == SslPolicyErrors.None;
            });
        }


        public static void RefreshToken () {
            if (TokenProvider == null)
                return;

            ServiceAuthentication.Token = TokenProvider.GetToken ();
        }


        public static void LogInfo (string message) {
            if (LogProvider != null)
                LogProvider.Info (message);
        }


        public static void LogError (Exception ex, string message = null) {
            if (LogProvider != null)
                LogProvider.Error (ex, message);
        }

        public static void LogWarning (Exception ex, string message = null) {
            if (LogProvider != null)
                LogProvider.Warn (ex, message);
        }

        public static void LogWarning (string message) {
            if (LogProvider != null)
                LogProvider.Warn (message);
        }


        public static void SetLogProvider (IServicesLogProvider provider) {
            if (LogProvider != null)
                return;

            LogProvider = provider;
        }


        public static void SetDefaultUrls () {
            BaseServices.Urls = new ServiceUrls ();
        }

        class DebugUrls : ServiceUrls
        {
            /// <summary>
            /// Gets the account base.
            /// </summary>
            /// <value>The account base.</value>
            public override string Account { get { return "https://accounts.debug.example"; } }

            /// <summary>
            /// Gets the bugs base.
            /// </summary>
            /// <value>The bugs base.</value>
            public override string Bugs { get { return "https://bugs.debug.example"; } }
            public override string Feedback { get { return "https://bugs.debug.example"; } }

            /// <summary>
            /// Gets the call admin base.
            /// </summary>
            /// <value>The call admin base.</value>
            public override string CallsAdmin { get { return "https://calls.debug.example"; } }

            /// <summary>
            /// Gets the calls base.
            /// </summary>
            /// <value>The calls base.</value>
            public override string Calls { get { return "https://calls.debug.example"; } }


            /// <summary>
            /// Gets the friend suggestions base.
            /// </summary>
            /// <value>The friend suggestions base.</value>
            public override string FriendSuggestions { get { return "https://contacts.debug.example"; } }

            /// <summary>
            /// Gets the friend sync base.
            /// </summary>
            /// <value>The friend sync base.</value>
            public override string FriendSync { get { return "https://contacts.debug.example"; } }

            /// <summary>
            /// Gets the friendships base.
            /// </summary>
            /// <value>The friendships base.</value>
            public override string Friendships { get { return "https://contacts.debug.example"; } }

            public override string Contacts { get { return "https://contacts.debug.example"; } }

            public override string Users { get { return "https://contacts.debug.example"; } }


            /// <summary>
            /// Gets the conversations base.
            /// </summary>
            /// <value>The conversations base.</value>
            public override string Conversations { get { return "https://conversations.debug.example"; } }


            /// <summary>
            /// Gets the giveaways base.
            /// </summary>
            /// <value>The giveaways base.</value>
            public override string Giveaways { get { return "https://giveaways.debug.example"; } }


            /// <summary>
            /// Gets the group API base.
            /// </summary>
            /// <value>The group API base.</value>
            public override string GroupsApi { get { return "https://groups.debug.example"; } }

            /// <summary>
            /// Gets the groups base.
            /// </summary>
            /// <value>The groups base.</value>
            public override string Groups { get { return "https://groups.debug.example"; } }

            /// <summary>
            /// Gets the invitations base.
            /// </summary>
            /// <value>The invitations base.</value>
            public override string Invitations { get { return "https://groups.debug.example"; } }

            /// <summary>
            /// Gets the private messages base.
            /// </summary>
            /// <value>The private messages base.</value>
            public override string PrivateMessages { get { return "https://groups.debug.example"; } }

            /// <summary>
            /// Gets the servers base.
            /// </summary>
            /// <value>The servers base.</value>
            public override string Servers { get { return "https://groups.debug.example"; } }


            /// <summary>
            /// Gets the poll base.
            /// </summary>
            /// <value>The poll base.</value>
            public override string Poll { get { return "https://polls.debug.example"; } }


            /// <summary>
            /// Gets the session base.
            /// </summary>
            /// <value>The session base.</value>
            public override string Session { get { return "https://sessions.debug.example"; } }


            /// <summary>
            /// Gets the linked communities base.
            /// </summary>
            /// <value>The linked communities base.</value>
            public override string LinkedCommunities { get { return "https://sync.debug.example"; } }

            /// <summary>
            /// Gets the linked accounts base.
            /// </summary>
            /// <value>The linked accounts base.</value>
            public override string LinkedAccounts { get { return "https://sync.debug.example"; } }


            /// <summary>
            /// Gets the login base.
            /// </summary>
            /// <value>The login base.</value>
            public override string Login { get { return "https://logins.debug.example"; } }

            /// <summary>
            /// Gets the register base.
            /// </summary>
            /// <value>The register base.</value>
            public override string Register { get { return "https://logins.debug.example"; } }

            /// <summary>
            /// Gets the stats base.
            /// </summary>
            /// <value>The stats base.</value>
            public override string Stats { get { return "https://stats.debug.example"; } }
        }

        class StagingUrls : ServiceUrls
        {
            /// <summary>
            /// Gets the account base.
            /// </summary>
            /// <value>The account base.</value>
            public override string Account { get { return "https://accounts.staging.example"; } }

            /// <summary>
            /// Gets the bugs base.
            /// </summary>
            /// <value>The bugs base.</value>
            public override string Bugs { get { return "https://bugs.staging.example"; } }
            public override string Feedback { get { return "https://bugs.staging.example"; } }

            /// <summary>
            /// Gets the call admin base.
            /// </summary>
            /// <value>The call admin base.</value>
            public override string CallsAdmin { get { return "https://calls.staging.example"; } }

            /// <summary>
            /// Gets the calls base.
            /// </summary>
            /// <value>The calls base.</value>
            public override string Calls { get { return "https://calls.staging.example"; } }

            /// <summary>
            /// Gets the friend suggestions base.
            /// </summary>
            /// <value>The friend suggestions base.</value>
            public override string FriendSuggestions { get { return "https://contacts.staging.example"; } }

            /// <summary>
            /// Gets the friend sync base.
            /// </summary>
            /// <value>The friend sync base.</value>
            public override string FriendSync { get { return "https://contacts.staging.example"; } }

            /// <summary>
            /// Gets the friendships base.
            /// </summary>
            /// <value>The friendships base.</value>
            public override string Friendships { get { return "https://contacts.staging.example"; } }

            public override string Contacts { get { return "https://contacts.staging.example"; } }

            public override string Users { get { return "https://contacts.staging.example"; } }

            /// <summary>
            /// Gets the conversations base.
            /// </summary>
            /// <value>The conversations base.</value>
            public override string Conversations { get { return "https://conversations.staging.example"; } }

            /// <summary>
            /// Gets the giveaways base.
            /// </summary>
            /// <value>The giveaways base.</value>
            public override string Giveaways { get { return "https://giveaways.staging.example"; } }


            /// <summary>
            /// Gets the group API base.
            /// </summary>
            /// <value>The group API base.</value>
            public override string GroupsApi { get { return "https://groups.staging.example"; } }

            /// <summary>
            /// Gets the groups base.
            /// </summary>
            /// <value>The groups base.</value>
            public override string Groups { get { return "https://groups.staging.example"; } }

            /// <summary>
            /// Gets the invitations base.
            /// </summary>
            /// <value>The invitations base.</value>
            public override string Invitations { get { return "https://groups.staging.example"; } }

            /// <summary>
            /// Gets the private messages base.
            /// </summary>
            /// <value>The private messages base.</value>
            public override string PrivateMessages { get { return "https://groups.staging.example"; } }

            /// <summary>
            /// Gets the servers base.
            /// </summary>
            /// <value>The servers base.</value>
            public override string Servers { get { return "https://groups.staging.example"; } }

            /// <summary>
            /// Gets the poll base.
            /// </summary>
            /// <value>The poll base.</value>
            public override string Poll { get { return "https://polls.staging.example"; } }

            /// <summary>
            /// Gets the session base.
            /// </summary>
            /// <value>The session base.</value>
            public override string Session { get { return "https://sessions.staging.example"; } }

            /// <summary>
            /// Gets the linked communities base.
            /// </summary>
            /// <value>The linked communities base.</value>
            public override string LinkedCommunities { get { return "https://sync.staging.example"; } }

            /// <summary>
            /// Gets the linked accounts base.
            /// </summary>
            /// <value>The linked accounts base.</value>
            public override string LinkedAccounts { get { return "https://sync.staging.example"; } }


            /// <summary>
            /// Gets the login base.
            /// </summary>
            /// <value>The login base.</value>
            public override string Login { get { return "https://logins.staging.example"; } }

            /// <summary>
            /// Gets the register base.
            /// </summary>
            /// <value>The register base.</value>
            public override string Register { get { return "https://logins.staging.example"; } }

            /// <summary>
            /// Gets the stats base.
            /// </summary>
            /// <value>The stats base.</value>
            public override string Stats { get { return "https://stats.staging.example"; } }
        }


        class ReleaseUrls : ServiceUrls
        {
            /// <summary>
            /// Gets the account base.
            /// </summary>
            /// <value>The account base.</value>
            public override string Account { get { return "https://accounts-v1.release.example"; } }

            /// <summary>
            /// Gets the bugs base.
            /// </summary>
            /// <value>The bugs base.</value>
            public override string Bugs { get { return "https://bugs-v1.release.example"; } }
            public override string Feedback { get { return "https://bugs-v1.release.example"; } }

            /// <summary>
            /// Gets the call admin base.
            /// </summary>
            /// <value>The call admin base.</value>
            public override string CallsAdmin { get { return "https://calls-v1.release.example"; } }

            /// <summary>
            /// Gets the calls base.
            /// </summary>
            /// <value>The calls base.</value>
            public override string Calls { get { return "https://calls-v1.release.example"; } }


            /// <summary>
            /// Gets the friend suggestions base.
            /// </summary>
            /// <value>The friend suggestions base.</value>
            public override string FriendSuggestions { get { return "https://contacts-v1.release.example"; } }

            /// <summary>
            /// Gets the friend sync base.
            /// </summary>
            /// <value>The friend sync base.</value>
            public override string FriendSync { get { return "https://contacts-v1.release.example"; } }

            /// <summary>
            /// Gets the friendships base.
            /// </summary>
            /// <value>The friendships base.</value>
            public override string Friendships { get { return "https://contacts-v1.release.example"; } }

            public override string Contacts { get { return "https://contacts-v1.release.example"; } }

            public override string Users { get { return "https://contacts-v1.release.example"; } }

            /// <summary>
            /// Gets the conversations base.
            /// </summary>
            /// <value>The conversations base.</value>
            public override string Conversations { get { return "https://conversations-v1.release.example"; } }

            /// <summary>
            /// Gets the giveaways base.
            /// </summary>
            /// <value>The giveaways base.</value>
            public override string Giveaways { get { return "https://giveaways-v1.release.example"; } }


            /// <summary>
            /// Gets the group API base.
            /// </summary>
            /// <value>The group API base.</value>
            public override string GroupsApi { get { return "https://groups-v1.release.example"; } }

            /// <summary>
            /// Gets the groups base.
            /// </summary>
            /// <value>The groups base.</value>
            public override string Groups { get { return "https://groups-v1.release.example"; } }

            /// <summary>
            /// Gets the invitations base.
            /// </summary>
            /// <value>The invitations base.</value>
            public override string Invitations { get { return "https://groups-v1.release.example"; } }

            /// <summary>
            /// Gets the private messages base.
            /// </summary>
            /// <value>The private messages base.</value>
            public override string PrivateMessages { get { return "https://groups-v1.release.example"; } }

            /// <summary>
            /// Gets the servers base.
            /// </summary>
            /// <value>The servers base.</value>
            public override string Servers { get { return "https://groups-v1.release.example"; } }

            /// <summary>
            /// Gets the poll base.
            /// </summary>
            /// <value>The poll base.</value>
            public override string Poll { get { return "https://polls-v1.release.example"; } }

            /// <summary>
            /// Gets the session base.
            /// </summary>
            /// <value>The session base.</value>
            public override string Session { get { return "https://sessions-v1.release.example"; } }

            /// <summary>
            /// Gets the linked communities base.
            /// </summary>
            /// <value>The linked communities base.</value>
            public override string LinkedCommunities { get { return "https://sync-v1.release.example"; } }

            /// <summary>
            /// Gets the linked accounts base.
            /// </summary>
            /// <value>The linked accounts base.</value>
            public override string LinkedAccounts { get { return "https://sync-v1.release.example"; } }

            /// <summary>
            /// Gets the login base.
            /// </summary>
            /// <value>The login base.</value>
            public override string Login { get { return "https://logins-v1.release.example"; } }

            /// <summary>
            /// Gets the register base.
            /// </summary>
            /// <value>The register base.</value>
            public override string Register { get { return "https://logins-v1.release.example"; } }

            /// <summary>
            /// Gets the stats base.
            /// </summary>
            /// <value>The stats base.</value>
            public override string Stats { get { return "https://stats-v1.release.example"; } }
        }
    }
}
