/*
 * Holds a renewed access token together with two long values, Expires and RenewAfter, as received.
 * Nothing here relates the two or checks that RenewAfter comes before Expires, and this class does
 * not set their units.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class RenewTokenResponseContract
    {
        /// <summary>
        /// Null until set; the class never produces a token itself.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string token;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long expires;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long renewAfter;

        public string Token
        {
            get
            {
                return this.token;
            }
            set
            {
                this.token = value;
            }
        }

        public long Expires
        {
            get
            {
                return this.expires;
            }
            set
            {
                this.expires = value;
            }
        }

        public long RenewAfter
        {
            get
            {
                return this.renewAfter;
            }
            set
            {
                this.renewAfter = value;
            }
        }
    }
}
