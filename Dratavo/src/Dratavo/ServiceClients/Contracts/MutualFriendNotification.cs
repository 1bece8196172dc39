/*
 * Pairs one user ID with an array of other user IDs and keeps both exactly as given. Nothing
 * checks for duplicates, for order, or for the user's own ID appearing in the array.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class MutualFriendNotification {
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int userID;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] mutualUserIDs;
        
        public int UserID {
            get {
                return this.userID;
            }
            set {
                this.userID = value;
            }
        }
        
        public int[] MutualUserIDs {
            get {
                return this.mutualUserIDs;
            }
            set {
                this.mutualUserIDs = value;
            }
        }
    }
}
