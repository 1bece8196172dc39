/*
 * Describes one node of a group tree: a group's Guid plus its child nodes in an array, so nesting
 * instances builds a whole ordered hierarchy.
 */
using System;
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class GroupStructure
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Guid groupID;

        /// <summary>
        /// Array position carries the child order; stays null until set, so tree walkers should
        /// expect null as well as empty.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GroupStructure[] orderedChildren;

        public Guid GroupID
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

        public GroupStructure[] OrderedChildren
        {
            get
            {
                return orderedChildren;
            }
            set
            {
                orderedChildren = value;
            }
        }
    }
}
