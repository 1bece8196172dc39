using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class SyncedCommunityMembershipResponse {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SyncedServerMembership[] twitch;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SyncedServerMembership[] youTube;

        public SyncedCommunityMembershipResponse() { }

        /// <summary>
        /// List of connected Twitch accounts that contain suggestions for the specified group
        /// </summary>
        public SyncedServerMembership[] TwitchSuggestions {
            get {
                return twitch;
            }
            set {
                twitch = value;
            }
        }

        /// <summary>
        /// List of connected YouTube channels that contain suggestions for the specified group
        /// </summary>
        public SyncedServerMembership[] YouTubeSuggestions {
            get {
                return youTube;
            }
            set {
                youTube = value;
            }
        }
    }
}
