/*
 * Holds one suggestion that pairs a group with an external community, including the group's member
 * count, the role it maps to and whether the user already belongs. Instances appear in the Twitch
 * and YouTube arrays of SyncedCommunityMembershipResponse. Each property is a plain get/set pair
 * over its private field, with no validation or derived values.
 */
using System;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class SyncedServerMembership {
        /// <summary>
        /// Each backing field is hidden from the debugger, so a watch window lists only the public
        /// properties and the values do not appear twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        Guid groupId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string groupTitle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int groupMemberCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string externalCommunityId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string externalCommunityName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        AccountType externalCommunityType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        GroupRoleTag roleTag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool isMember;

        /// <summary>
        /// Json.NET needs this public parameterless constructor to create an instance before it
        /// fills the public setters, and property names such as GroupID are used as the JSON keys
        /// by default.
        /// </summary>
        public SyncedServerMembership() { }

        /// <summary>
        /// Source of the suggestion
        /// </summary>
        public Guid GroupID {
            get {
                return groupId;
            }
            set {
                groupId = value;
            }
        }

        /// <summary>
        /// Title of the source group
        /// </summary>
        public string GroupTitle {
            get {
                return groupTitle;
            }
            set {
                groupTitle = value;
            }
        }

        /// <summary>
        /// How many users are associated with the specified suggestion
        /// </summary>
        public int GroupMemberCount {
            // No range is enforced, so a count is stored exactly as received, negative or
            // otherwise.
            get {
                return groupMemberCount;
            }
            set {
                groupMemberCount = value;
            }
        }

        /// <summary>
        /// Remote community identifier
        /// </summary>
        public string ExternalCommunityID {
            get {
                return externalCommunityId;
            }
            set {
                externalCommunityId = value;
            }
        }

        /// <summary>
        /// Remote community name
        /// </summary>
        public string ExternalCommunityName {
            get {
                return externalCommunityName;
            }
            set {
                externalCommunityName = value;
            }
        }

        /// <summary>
        /// Remote community type
        /// </summary>
        public AccountType ExternalCommunityType {
            get {
                return externalCommunityType;
            }
            set {
                externalCommunityType = value;
            }
        }

        /// <summary>
        /// Which role it maps to
        /// </summary>
        public GroupRoleTag RoleTag {
            get {
                return roleTag;
            }
            set {
                roleTag = value;
            }
        }

        /// <summary>
        /// Is the user in this community already
        /// </summary>
        public bool IsMember {
            // Without a value in the JSON, this stays at the default of false.
            get {
                return isMember;
            }
            set {
                isMember = value;
            }
        }
    }
}
