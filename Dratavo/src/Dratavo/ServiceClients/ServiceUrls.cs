/*
 * Maps each hub service to a base url read from the current configuration, with several properties
 * sharing one configured value.
 */
using Common;

namespace Dratavo.ServiceClients
{
    /// <summary>
    /// Base urls of the hub's services. By default each one is read, when asked for, from the app's
    /// configuration (ConfigurationManager.CurrentConfiguration.ServiceUrls); a subclass may fix them.
    /// </summary>
    public class ServiceUrls
    {
        /// <summary>
        /// Expression-bodied, so each property read fetches CurrentConfiguration again. Nothing is
        /// cached, and a configuration replaced later is seen on the next read.
        /// </summary>
        static ConfigurationManager.Configuration Config => ConfigurationManager.CurrentConfiguration;

        public virtual string Account => Config.ServiceUrls.Account;
        /// <summary>
        /// Bugs and Feedback both return BugReportingServiceUrl, which sits on the configuration
        /// itself rather than under ServiceUrls.
        /// </summary>
        public virtual string Bugs => Config.BugReportingServiceUrl;
        public virtual string Feedback => Config.BugReportingServiceUrl;
        /// <summary>
        /// CallsAdmin and Calls return the same configured Calls url.
        /// </summary>
        public virtual string CallsAdmin => Config.ServiceUrls.Calls;
        public virtual string Calls => Config.ServiceUrls.Calls;
        public virtual string FriendSuggestions => Config.ServiceUrls.FriendSuggestions;
        public virtual string FriendSync => Config.ServiceUrls.FriendSync;
        public virtual string Friendships => Config.ServiceUrls.Friendships;
        public virtual string Contacts => Config.ServiceUrls.Contacts;
        public virtual string Users => Config.ServiceUrls.Users;
        public virtual string Conversations => Config.ServiceUrls.Conversations;
        public virtual string Giveaways => Config.ServiceUrls.Giveaways;
        /// <summary>
        /// GroupsApi, Groups and PrivateMessages all return the configured Groups url. Overriding
        /// one of them leaves the other two unchanged.
        /// </summary>
        public virtual string GroupsApi => Config.ServiceUrls.Groups;
        public virtual string Groups => Config.ServiceUrls.Groups;
        public virtual string Invitations => Config.ServiceUrls.Invitations;
        public virtual string PrivateMessages => Config.ServiceUrls.Groups;
        public virtual string Servers => Config.ServiceUrls.Servers;
        public virtual string Poll => Config.ServiceUrls.Poll;
        public virtual string Session => Config.ServiceUrls.Session;
        public virtual string LinkedCommunities => Config.ServiceUrls.LinkedCommunities;
        public virtual string LinkedAccounts => Config.ServiceUrls.LinkedAccounts;
        public virtual string Login => Config.ServiceUrls.Login;
        public virtual string Register => Config.ServiceUrls.Register;
        public virtual string Stats => Config.ServiceUrls.Stats;
    }
}
