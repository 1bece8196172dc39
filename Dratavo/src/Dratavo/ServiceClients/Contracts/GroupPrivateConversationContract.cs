/*
 * Describes one private conversation between the user in UserID and the user in OtherUserID. It
 * records when the conversation was created, last messaged and last read, an unread count, and a
 * block flag for each direction. All nine values are plain settable properties over hidden fields,
 * so nothing keeps them consistent with each other.
 */
using System;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {

    public class GroupPrivateConversationContract {
        
        /// <summary>
        /// Nothing stops userID and otherUserID from holding the same number.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int userID;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int otherUserID;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string otherUsername;
        
        /// <summary>
        /// The three DateTime fields stay at DateTime.MinValue until set, and nothing orders them:
        /// DateRead may fall before or after DateMessaged. UnreadCount is not derived from these
        /// dates.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dateCreated;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dateMessaged;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.DateTime dateRead;
        
        /// <summary>
        /// unreadCount is a signed int with no lower bound, so a negative value is stored as given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int unreadCount;
        
        /// <summary>
        /// The two block flags are independent, so both can be true at once. Setting one never
        /// changes the other or touches OtherUsername.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isBlockedByThem;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isBlockedByMe;
        
        public int UserID {
            get {
                return this.userID;
            }
            set {
                this.userID = value;
            }
        }
        
        public int OtherUserID {
            get {
                return this.otherUserID;
            }
            set {
                this.otherUserID = value;
            }
        }
        
        public string OtherUsername {
            get {
                return this.otherUsername;
            }
            set {
                this.otherUsername = value;
            }
        }
        
        public System.DateTime DateCreated {
            get {
                return this.dateCreated;
            }
            set {
                this.dateCreated = value;
            }
        }
        
        public System.DateTime DateMessaged {
            get {
                return this.dateMessaged;
            }
            set {
                this.dateMessaged = value;
            }
        }
        
        public System.DateTime DateRead {
            get {
                return this.dateRead;
            }
            set {
                this.dateRead = value;
            }
        }
        
        public int UnreadCount {
            get {
                return this.unreadCount;
            }
            set {
                this.unreadCount = value;
            }
        }
        
        public bool IsBlockedByThem {
            get {
                return this.isBlockedByThem;
            }
            set {
                this.isBlockedByThem = value;
            }
        }
        
        public bool IsBlockedByMe {
            get {
                return this.isBlockedByMe;
            }
            set {
                this.isBlockedByMe = value;
            }
        }
    }
}
