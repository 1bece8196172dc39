/*
 * Holds a Guid access token and its expiry as a long. DateExpires is stored as a raw number with
 * no unit or conversion, and nothing here compares it to the clock or rejects an expired token.
 */
using System;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class TemporaryAccessTokenContract {
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid accessToken;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long dateExpires;
        
        public Guid AccessToken {
            get {
                return this.accessToken;
            }
            set {
                this.accessToken = value;
            }
        }
        
        public long DateExpires {
            get {
                return this.dateExpires;
            }
            set {
                this.dateExpires = value;
            }
        }
    }
}
