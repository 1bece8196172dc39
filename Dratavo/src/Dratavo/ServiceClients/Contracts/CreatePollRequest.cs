/*
 * Describes a poll to be created: a title, numbered options, a display type, roles, a duration in
 * minutes and two flags. Each property passes straight to its hidden field without checks. Empty
 * titles, zero or negative durations and empty option sets all pass through unchanged. The
 * collections are null until assigned.
 */
using System.Collections.Generic;
using ProtoBuf;
using Dratavo.ServiceClients.Contracts;


namespace Dratavo.ServiceClients.Contracts
{
    public class CreatePollRequest
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string title;

        /// <summary>
        /// Because the options are keyed by int, each option number can appear only once. Add
        /// throws on an existing key, while the indexer replaces that key's text. A Dictionary does
        /// not promise to enumerate in key order.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<int, string> options;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dratavo.ServiceClients.Contracts.GroupPollDisplayType displayType;

        /// <summary>
        /// The roles array is stored by reference, and a null array and an empty one stay distinct
        /// here.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int[] requiredRoles;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int durationMinutes;

        /// <summary>
        /// Both flags default to false when not set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool allowMultiSelect;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool isPublic;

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

        public System.Collections.Generic.Dictionary<int, string> Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }

        public Dratavo.ServiceClients.Contracts.GroupPollDisplayType DisplayType
        {
            get
            {
                return displayType;
            }
            set
            {
                displayType = value;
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

        public int DurationMinutes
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

        public bool AllowMultiSelect
        {
            get
            {
                return allowMultiSelect;
            }
            set
            {
                allowMultiSelect = value;
            }
        }

        public bool IsPublic
        {
            get
            {
                return isPublic;
            }
            set
            {
                isPublic = value;
            }
        }
    }
}
