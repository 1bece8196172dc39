/*
 * Describes one host's status within a region: region and host IDs, a name, a host type ID, slug
 * and name, a status code, a timestamp and a nested stats object. StatsPayload keeps its
 * statistics as a JSON string, while this class holds them as a typed object. Both classes have
 * RegionID, HostTypeID, HostTypeName and HostName. All properties are plain pass-throughs to
 * hidden fields.
 */
using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    public class HostStats
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int regionID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int hostID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hostName;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int hostTypeID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hostTypeSlug;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hostTypeName;

        /// <summary>
        /// A raw int with no enum or mapping in this class. Any value is stored as given, including
        /// zero when unset.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int hostStatus;

        /// <summary>
        /// A long with no unit or time conversion in this class.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long timestamp;

        /// <summary>
        /// Holds a reference to the nested object, which is null until set. The getter returns that
        /// same instance, so changes made through it change this object's stats.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private FriendsHostStats stats;

        public int RegionID
        {
            get
            {
                return regionID;
            }
            set
            {
                regionID = value;
            }
        }

        public int HostID
        {
            get
            {
                return hostID;
            }
            set
            {
                hostID = value;
            }
        }

        public string HostName
        {
            get
            {
                return hostName;
            }
            set
            {
                hostName = value;
            }
        }

        public int HostTypeID
        {
            get
            {
                return hostTypeID;
            }
            set
            {
                hostTypeID = value;
            }
        }

        public string HostTypeSlug
        {
            get
            {
                return hostTypeSlug;
            }
            set
            {
                hostTypeSlug = value;
            }
        }

        public string HostTypeName
        {
            get
            {
                return hostTypeName;
            }
            set
            {
                hostTypeName = value;
            }
        }

        public int HostStatus
        {
            get
            {
                return hostStatus;
            }
            set
            {
                hostStatus = value;
            }
        }

        public long Timestamp
        {
            get
            {
                return timestamp;
            }
            set
            {
                timestamp = value;
            }
        }

        public FriendsHostStats Stats
        {
            get
            {
                return stats;
            }
            set
            {
                stats = value;
            }
        }
    }
}
