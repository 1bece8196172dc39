using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class PremiumMemberSearchResponse {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        long active;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        long inactive;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ExternalCommunityMemberContract[] results;

        public PremiumMemberSearchResponse() { }

        /// <summary>
        /// Total number of active subscribers to the community
        /// </summary>
        public long Active {
            get {
                return active;
            }
            set {
                active = value;
            }
        }

        /// <summary>
        /// Total number of inactive subscribers to the community
        /// </summary>
        public long Inactive {
            get {
                return inactive;
            }
            set {
                inactive = value;
            }
        }

        /// <summary>
        /// All of the recommended members who match the provided search criteria
        /// </summary>
        public ExternalCommunityMemberContract[] Results {
            get {
                return results;
            }
            set {
                results = value;
            }
        }
    }
}
