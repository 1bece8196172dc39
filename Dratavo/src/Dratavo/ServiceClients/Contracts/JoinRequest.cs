/*
 * Holds the values a client sends to join a session as a mutable set of eight fields, each exposed
 * through a property whose getter and setter read and write the backing field with no checks. The
 * class neither validates nor derives anything. Every field is hidden from the debugger, which
 * shows the properties instead. Values left unset keep their defaults: zero for the integers, null
 * for the strings and the key array, and the zero member for the status enum.
 */
using ProtoBuf;
using Dratavo.ServiceClients.Contracts;

namespace Dratavo.ServiceClients.Contracts
{
    public class JoinRequest
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int userID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string machineKey;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string sessionID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dratavo.ServiceClients.Contracts.UserConnectionStatus status;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string clientVersion;

        /// <summary>
        /// Holds the array reference itself, and the setter does not copy it. Bytes the caller
        /// changes after assigning the array therefore show up here too, and null stays null.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] publicKey;

        /// <summary>
        /// Both cipher values are plain integers with no range checks. Nothing in this class ties a
        /// given number to an algorithm or a size, so whatever the caller sets is kept as is,
        /// including zero when unset.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int cipherAlgorithm;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int cipherStrength;

        public int UserID
        {
            get
            {
                return userID;
            }
            set
            {
                userID = value;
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

        public Dratavo.ServiceClients.Contracts.UserConnectionStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public string ClientVersion
        {
            get
            {
                return clientVersion;
            }
            set
            {
                clientVersion = value;
            }
        }

        public byte[] PublicKey
        {
            get
            {
                return publicKey;
            }
            set
            {
                publicKey = value;
            }
        }

        public int CipherAlgorithm
        {
            get
            {
                return cipherAlgorithm;
            }
            set
            {
                cipherAlgorithm = value;
            }
        }

        public int CipherStrength
        {
            get
            {
                return cipherStrength;
            }
            set
            {
                cipherStrength = value;
            }
        }
    }
}
