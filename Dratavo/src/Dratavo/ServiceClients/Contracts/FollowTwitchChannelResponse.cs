using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class FollowTwitchChannelResponse {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string[] success;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string[] failed;

        public FollowTwitchChannelResponse() { }

        /// <summary>
        /// All accounts that we successfully attempted to follow
        /// </summary>
        public string[] SuccessfulAccounts {
            get {
                return success;
            }
            set {
                success = value;
            }
        }

        /// <summary>
        /// Any accounts that we failed to follow
        /// </summary>
        public string[] UnsuccessfulAccounts {
            get {
                return failed;
            }
            set {
                failed = value;
            }
        }
    }
}
