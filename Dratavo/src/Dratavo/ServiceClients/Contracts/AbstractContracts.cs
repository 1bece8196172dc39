/*
 * Defines three plain data classes that carry group notification settings and the results of group
 * calls. Each public property reads and writes its own private field directly, with no checks,
 * copying or shared state, so the order of sets and gets does not change what is returned.
 */
namespace Dratavo.ServiceClients.Contracts
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Pairs a notification preference with a set of filter strings; neither is validated, so
    /// FilterSet may be null or empty.
    /// </summary>
    public class GroupNotificationPreferences
    {

        /// <summary>
        /// Hidden from the debugger so that only the public property shows when an instance is
        /// inspected.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::Dratavo.ServiceClients.Contracts.NotificationPreference _Preference;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private string[] _FilterSet;

        public global::Dratavo.ServiceClients.Contracts.NotificationPreference Preference
        {
            get
            {
                return this._Preference;
            }
            set
            {
                this._Preference = value;
            }
        }

        /// <summary>
        /// The setter keeps the caller's array reference, so later edits to that array are seen
        /// through this property.
        /// </summary>
        public string[] FilterSet
        {
            get
            {
                return this._FilterSet;
            }
            set
            {
                this._FilterSet = value;
            }
        }
    }

    public class GroupInvitationRedeemResponse
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::Dratavo.ServiceClients.Contracts.GroupNotification _Group;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Guid _ChannelID;

        public global::Dratavo.ServiceClients.Contracts.GroupNotification Group
        {
            get
            {
                return this._Group;
            }
            set
            {
                this._Group = value;
            }
        }

        /// <summary>
        /// Guid is a value type, so this is never null, even when it was never set.
        /// </summary>
        public global::System.Guid ChannelID
        {
            get
            {
                return this._ChannelID;
            }
            set
            {
                this._ChannelID = value;
            }
        }

    }

    /// <summary>
    /// Holds the created group alongside per-stream sync results; SyncedStreams stays null unless
    /// it is set.
    /// </summary>
    public class CreateStreamerCommunityGroupResponse
    {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::Dratavo.ServiceClients.Contracts.GroupNotification _Group;

        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::Dratavo.ServiceClients.Contracts.SyncResults[] _SyncedStreams;

        public global::Dratavo.ServiceClients.Contracts.GroupNotification Group
        {
            get
            {
                return this._Group;
            }
            set
            {
                this._Group = value;
            }
        }

        /// <summary>
        /// Shares the caller's array reference in the same way as FilterSet.
        /// </summary>
        public global::Dratavo.ServiceClients.Contracts.SyncResults[] SyncedStreams
        {
            get
            {
                return this._SyncedStreams;
            }
            set
            {
                this._SyncedStreams = value;
            }
        }

    }
}
