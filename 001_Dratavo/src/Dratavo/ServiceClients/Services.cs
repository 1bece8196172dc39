using Dratavo.ServiceClients.Cerium;
using Dratavo.ServiceClients.Directory;
using Dratavo.ServiceClients.Domains;
using Dratavo.ServiceClients.Emoticons;
using Dratavo.ServiceClients.Events;
using Dratavo.ServiceClients.Feeds;
using Dratavo.ServiceClients.Files;
using Dratavo.ServiceClients.Forums;
using Dratavo.ServiceClients.Friends;
using Dratavo.ServiceClients.Friends.Roles;
using Dratavo.ServiceClients.Identity;
using Dratavo.ServiceClients.Invitations;
using Dratavo.ServiceClients.Logging;
using Dratavo.ServiceClients.MinecraftDistribution;
using Dratavo.ServiceClients.Notifications;
using Dratavo.ServiceClients.Releases;
using Dratavo.ServiceClients.Reporting;
using Dratavo.ServiceClients.Search;
using Dratavo.ServiceClients.SocialGraph;
using Dratavo.ServiceClients.Staff;
using Dratavo.ServiceClients.Statistics;
using Dratavo.ServiceClients.Voice;
using Dratavo.ServiceClients.Voice.Me;
using Dratavo.ServiceClients.Voice.Seen;
using Dratavo.ServiceClients.Voice.Server;
using Dratavo.ServiceClients.Voice.Server.Bots;
using Dratavo.ServiceClients.Voice.Server.Messages;
using Dratavo.ServiceClients.Voice.Server.Moderation;
using Dratavo.ServiceClients.Voice.Server.Roles;
using Dratavo.ServiceClients.Web;
using Dratavo.ServiceClients.Web.Domains;

namespace Dratavo.ServiceClients {
    /// <summary>
    /// Main service provider class, implements all base clients
    /// </summary>
    public class Services : BaseServices {
        private Services() {
        }

        public static Services Instance {
            get {
                return Nested.instance;
            }
        }

        class Nested {
            internal static readonly Services instance = new Services();
        }
    }
}
