/*
 * Carries the two values for signing in through an existing web session: a numeric site id and a
 * session id string. Both pass straight through, and an unset siteID reads as zero.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class LoginWithNetworkSessionRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int siteID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sessionID;

        public int SiteID
        {
            get
            {
                return this.siteID;
            }
            set
            {
                this.siteID = value;
            }
        }

        public string SessionID
        {
            get
            {
                return this.sessionID;
            }
            set
            {
                this.sessionID = value;
            }
        }
    }
}
