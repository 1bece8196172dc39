/*
 * Holds the criteria for one search of a group's banned members: the group, an optional member
 * name, a free-text query and optional paging. Values pass straight through their properties with
 * no checks or defaults applied.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class SearchBannedUsersRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid groupID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string username;
        /// <summary>
        /// Nullable so a caller can leave paging out: null means not set, which a plain int would
        /// have to show as zero and could not tell apart from an explicit page zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? pageNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? pageSize;
        /// <summary>
        /// Separate from username; both may be set or left null, and nothing here checks which.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string query;

        public System.Guid GroupID
        {
            get
            {
                return this.groupID;
            }
            set
            {
                this.groupID = value;
            }
        }

        public string Username
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
            }
        }

        public int? PageNumber
        {
            get
            {
                return this.pageNumber;
            }
            set
            {
                this.pageNumber = value;
            }
        }

        public int? PageSize
        {
            get
            {
                return this.pageSize;
            }
            set
            {
                this.pageSize = value;
            }
        }

        public string Query
        {
            get
            {
                return this.query;
            }
            set
            {
                this.query = value;
            }
        }
    }
}
