/*
 * Holds a group's giveaway settings as a plain mutable object. Each public property reads or
 * writes one private backing field directly, with no validation, conversion or copying, so callers
 * share any arrays or dictionary they assign. Members can be set in any order, and nothing checks
 * them against each other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    
    public class GroupGiveawaySettingsNotification {
        
        /// <summary>
        /// Hiding each backing field from debugger windows stops every value from showing twice,
        /// once as the field and once through its property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Guid GroupIDField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] RequiredRolesField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<int, int> RoleBonusesField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ResponseWindowSecondsField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int SharingBonusField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dratavo.ServiceClients.Contracts.GroupMemberContract[] IgnoredMembersField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool AutoEnterActiveUsersField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] AutoEnterRolesField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] AutoClaimRolesField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int RollsBeforeWinnerField;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool AllowRepeatWinnersField;
        
        /// <summary>
        /// Leaves every field at its language default until a caller assigns it: GroupID is
        /// Guid.Empty, the arrays and RoleBonuses are null, the ints are 0 and the bools are false.
        /// </summary>
        public GroupGiveawaySettingsNotification() {
        }
        
        public System.Guid GroupID {
            get {
                return this.GroupIDField;
            }
            set {
                this.GroupIDField = value;
            }
        }
        
        public int[] RequiredRoles {
            get {
                // Returns the stored array reference itself. Changing an element through one
                // holder is therefore seen by every other holder of this object.
                return this.RequiredRolesField;
            }
            set {
                this.RequiredRolesField = value;
            }
        }
        
        /// <summary>
        /// Assigning replaces the whole dictionary reference. Keys stay unique because Dictionary
        /// rejects duplicate adds, and readers must handle null when the property was never set.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, int> RoleBonuses {
            get {
                return this.RoleBonusesField;
            }
            set {
                this.RoleBonusesField = value;
            }
        }
        
        /// <summary>
        /// Accepts any int, including zero or negative values, because nothing here checks the
        /// range.
        /// </summary>
        public int ResponseWindowSeconds {
            get {
                return this.ResponseWindowSecondsField;
            }
            set {
                this.ResponseWindowSecondsField = value;
            }
        }
        
        public int SharingBonus {
            get {
                return this.SharingBonusField;
            }
            set {
                this.SharingBonusField = value;
            }
        }
        
        public Dratavo.ServiceClients.Contracts.GroupMemberContract[] IgnoredMembers {
            get {
                // Like the int arrays, this returns the shared array instance, which is null until
                // it is set.
                return this.IgnoredMembersField;
            }
            set {
                this.IgnoredMembersField = value;
            }
        }
        
        public bool AutoEnterActiveUsers {
            get {
                return this.AutoEnterActiveUsersField;
            }
            set {
                this.AutoEnterActiveUsersField = value;
            }
        }
        
        public int[] AutoEnterRoles {
            get {
                return this.AutoEnterRolesField;
            }
            set {
                this.AutoEnterRolesField = value;
            }
        }
        
        public int[] AutoClaimRoles {
            get {
                return this.AutoClaimRolesField;
            }
            set {
                this.AutoClaimRolesField = value;
            }
        }
        
        /// <summary>
        /// Stored as given with no lower bound, so a caller reading 0 cannot tell an explicit
        /// setting from the default.
        /// </summary>
        public int RollsBeforeWinner {
            get {
                return this.RollsBeforeWinnerField;
            }
            set {
                this.RollsBeforeWinnerField = value;
            }
        }
        
        public bool AllowRepeatWinners {
            get {
                return this.AllowRepeatWinnersField;
            }
            set {
                this.AllowRepeatWinnersField = value;
            }
        }
    }
}
