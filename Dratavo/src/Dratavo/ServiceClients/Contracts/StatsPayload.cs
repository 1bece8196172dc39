/*
 * Packs one host's statistics for a region: two integer IDs, two names and a string of statistics.
 * Each property reads and writes its hidden field directly, with no checks or derived values.
 */
using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    public class StatsPayload
    {
        /// <summary>
        /// The region and host type IDs are plain ints that default to zero. No lookup or range
        /// check happens here, so negative or unknown IDs are kept as given.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int regionID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int hostTypeID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hostTypeName;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string hostName;

        /// <summary>
        /// The statistics are kept as text. Nothing in this class parses or validates the string as
        /// JSON, so a malformed, empty or null value passes through unchanged.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string statsJson;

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

        public string StatsJson
        {
            get
            {
                return statsJson;
            }
            set
            {
                statsJson = value;
            }
        }
    }
}
