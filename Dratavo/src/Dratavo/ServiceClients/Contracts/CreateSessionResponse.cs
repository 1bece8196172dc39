/*
 * Holds what comes back after a session is created: a session ID, a machine key and a user object,
 * each behind a plain property with no checks. SessionID and MachineKey are strings, like the
 * fields of the same names in JoinRequest.
 */
using ProtoBuf;
using Dratavo.ServiceClients.Contracts;

namespace Dratavo.ServiceClients.Contracts
{
    public class CreateSessionResponse
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string sessionID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string machineKey;

        /// <summary>
        /// Holds a reference to the user object. Assigning it shares that object rather than
        /// copying it, and it is null until set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private UserContract user;

        public string SessionID
        {
            get
            {
                return sessionID;
            }
            set
            {
                sessionID = value;
            }
        }

        public string MachineKey
        {
            get
            {
                return machineKey;
            }
            set
            {
                machineKey = value;
            }
        }

        public UserContract User
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
            }
        }
    }
}
