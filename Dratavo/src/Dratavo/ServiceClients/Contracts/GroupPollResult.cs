/*
 * Reports the outcome of one poll in a group: its identity, title, roles, timing, vote and option
 * counts, and the winning options. All nine properties simply get and set hidden fields, and none
 * of them is computed. Nothing keeps the counts consistent with each other or with the list of
 * winners.
 */
using System;
using ProtoBuf;

namespace Dratavo.ServiceClients.Contracts
{
    public class GroupPollResult
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Guid groupID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int pollID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string title;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] requiredRoles;

        /// <summary>
        /// This duration is a long, while the create request holds the same duration as an int. A
        /// request value widens into this field without loss. Going back the other way needs an
        /// explicit cast, which can overflow above int.MaxValue.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long durationMinutes;

        /// <summary>
        /// A raw long with no conversion in this class. Nothing here sets how the number maps to a
        /// point in time.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private long dateEnded;

        /// <summary>
        /// Both totals are independent ints with no check. TotalVotes may be zero while
        /// WinningOptions still holds entries, and TotalOptions need not match any list length.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int totalVotes;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int totalOptions;

        /// <summary>
        /// A string array, so several winners can be listed, for example two tied options. It is
        /// null until set and stored by reference.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string[] winningOptions;

        public System.Guid GroupID
        {
            get
            {
                return groupID;
            }
            set
            {
                groupID = value;
            }
        }

        public int PollID
        {
            get
            {
                return pollID;
            }
            set
            {
                pollID = value;
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public int[] RequiredRoles
        {
            get
            {
                return requiredRoles;
            }
            set
            {
                requiredRoles = value;
            }
        }

        public long DurationMinutes
        {
            get
            {
                return durationMinutes;
            }
            set
            {
                durationMinutes = value;
            }
        }

        public long DateEnded
        {
            get
            {
                return dateEnded;
            }
            set
            {
                dateEnded = value;
            }
        }

        public int TotalVotes
        {
            get
            {
                return totalVotes;
            }
            set
            {
                totalVotes = value;
            }
        }

        public int TotalOptions
        {
            get
            {
                return totalOptions;
            }
            set
            {
                totalOptions = value;
            }
        }

        public string[] WinningOptions
        {
            get
            {
                return winningOptions;
            }
            set
            {
                winningOptions = value;
            }
        }
    }
}
