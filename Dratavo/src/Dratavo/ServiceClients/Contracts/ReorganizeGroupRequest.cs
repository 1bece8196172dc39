/*
 * Wraps the root node of a GroupStructure tree; that root's nested children carry the whole layout
 * being requested.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class ReorganizeGroupRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GroupStructure rootGroup;

        public GroupStructure RootGroup
        {
            get
            {
                return rootGroup;
            }
            set
            {
                rootGroup = value;
            }
        }
    }
}
