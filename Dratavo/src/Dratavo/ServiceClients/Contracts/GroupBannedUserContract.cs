/*
 * Carries one record about a member's ban from a group: which group, which member, who asked for
 * the ban, when the status was recorded, the stated reason and whether the ban is in force. Every
 * property is a plain pass-through to a private field with no checks, so nulls, empty strings and
 * zero ids are kept exactly as set. The fields are hidden from debugger variable windows, so a
 * debugger shows each value once, through its property.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class GroupBannedUserContract
    {
        /// <summary>
        /// Stays Guid.Empty until set, as with any Guid field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid groupID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string groupTitle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int userID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string username;
        /// <summary>
        /// Zero until set, like userID, so the class cannot tell an unset id from a real zero.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int requestorUserID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string requestorUsername;
        /// <summary>
        /// Raw long as received or set; nothing here converts it or fixes its unit.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long statusTimestamp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string reason;
        /// <summary>
        /// Independent of the other fields, so a record can carry a requestor and reason while this
        /// is false; no property ties them together.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isBanned;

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

        public string GroupTitle
        {
            get
            {
                return this.groupTitle;
            }
            set
            {
                this.groupTitle = value;
            }
        }

        public int UserID
        {
            get
            {
                return this.userID;
            }
            set
            {
                this.userID = value;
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

        public int RequestorUserID
        {
            get
            {
                return this.requestorUserID;
            }
            set
            {
                this.requestorUserID = value;
            }
        }

        public string RequestorUsername
        {
            get
            {
                return this.requestorUsername;
            }
            set
            {
                this.requestorUsername = value;
            }
        }

        public long StatusTimestamp
        {
            get
            {
                return this.statusTimestamp;
            }
            set
            {
                this.statusTimestamp = value;
            }
        }

        public string Reason
        {
            get
            {
                return this.reason;
            }
            set
            {
                this.reason = value;
            }
        }

        public bool IsBanned
        {
            get
            {
                return this.isBanned;
            }
            set
            {
                this.isBanned = value;
            }
        }
    }
}
