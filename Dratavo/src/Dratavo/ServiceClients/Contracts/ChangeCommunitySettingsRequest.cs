using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class ChangeCommunitySettingsRequest {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool syncEmoticons;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool syncEvents;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        SyncedMemberGracePeriodAction gracePeriodAction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int gracePeriodDays;

        public ChangeCommunitySettingsRequest() { }

        /// <summary>
        /// Should member permissions on emoticons be synced automatically
        /// </summary>
        public bool SyncEmoticons {
            get {
                return syncEmoticons;
            }
            set {
                syncEmoticons = value;
            }
        }

        /// <summary>
        /// Should member permissions on calendar events be synced automatically
        /// </summary>
        public bool SyncEvents {
            get {
                return syncEvents;
            }
            set {
                syncEvents = value;
            }
        }

        /// <summary>
        /// What action should be taken when a member's access changes
        /// </summary>
        public SyncedMemberGracePeriodAction GracePeriodAction {
            get {
                return gracePeriodAction;
            }
            set {
                gracePeriodAction = value;
            }
        }

        /// <summary>
        /// How long to wait before performing the action
        /// </summary>
        public int GracePeriodDays {
            get {
                return gracePeriodDays;
            }
            set {
                gracePeriodDays = value;
            }
        }
    }
}
