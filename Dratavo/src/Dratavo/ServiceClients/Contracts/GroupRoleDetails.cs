/*
 * Holds a group role notification and a two-level permission map; the setters store the given
 * references as they are, so callers share any dictionaries they pass in and may get null back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class GroupRoleDetails
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GroupRoleNotification role;

        /// <summary>
        /// Outer key is a Guid; the inner map holds one GroupPermissionState for each
        /// GroupPermissions value it contains.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<Guid, Dictionary<GroupPermissions, GroupPermissionState>> permissions;

        public GroupRoleNotification Role
        {
            get
            {
                return role;
            }
            set
            {
                role = value;
            }
        }

        public Dictionary<Guid, Dictionary<GroupPermissions, GroupPermissionState>> Permissions
        {
            get
            {
                return permissions;
            }
            set
            {
                permissions = value;
            }
        }
    }
}
