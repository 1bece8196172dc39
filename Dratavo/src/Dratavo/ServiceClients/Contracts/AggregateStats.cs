using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class AggregateStats {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int regionId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        long timestamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        FriendsRegionStats stats;

        public AggregateStats() { }

        /// <summary>
        /// Region that these stats pertain to
        /// </summary>
        public int RegionID {
            get {
                return regionId;
            }
            set {
                regionId = value;
            }
        }

        /// <summary>
        /// When do these statistics refer to
        /// </summary>
        public long Timestamp {
            get {
                return timestamp;
            }
            set {
                timestamp = value;
            }
        }

        /// <summary>
        /// All of the info that goes along with these stats
        /// </summary>
        public FriendsRegionStats Stats {
            get {
                return stats;
            }
            set {
                stats = value;
            }
        }
    }
}
