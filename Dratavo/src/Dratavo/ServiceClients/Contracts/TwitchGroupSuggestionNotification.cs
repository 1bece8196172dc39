/*
 * Carries one suggested group as four settable values: a group Guid, two strings and a
 * GroupRoleTag. Each value sits in a private field behind a plain property, with no checks in
 * either direction. The DebuggerBrowsable attributes hide the fields, so a debugger shows each
 * value once, through its property.
 */
using System;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class TwitchGroupSuggestionNotification {
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid groupID;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string streamID;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string twitchName;
        
        /// <summary>
        /// role holds the default GroupRoleTag value until a setter runs; nothing here chooses or
        /// checks it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GroupRoleTag role;
        
        public Guid GroupID {
            get {
                return this.groupID;
            }
            set {
                this.groupID = value;
            }
        }
        
        public string StreamID {
            get {
                return this.streamID;
            }
            set {
                this.streamID = value;
            }
        }
        
        public string TwitchName {
            get {
                return this.twitchName;
            }
            set {
                this.twitchName = value;
            }
        }
        
        public GroupRoleTag Role {
            get {
                return this.role;
            }
            set {
                this.role = value;
            }
        }
    }
}
