/*
 * Carries the answer to a join as three settable properties over hidden backing fields: a status,
 * a server time and an encrypted session key, with no logic between them.
 */
using System;
using ProtoBuf;
using Dratavo.ServiceClients.Contracts;

namespace Dratavo.ServiceClients.Contracts
{
    public class JoinResponse
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private Dratavo.ServiceClients.Contracts.JoinStatus status;

        /// <summary>
        /// The assigned DateTime is stored unchanged, including its Kind, and no time zone
        /// conversion happens here. When unset, it stays at DateTime's default value.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.DateTime serverTime;

        /// <summary>
        /// The key array is stored and returned by reference, never copied, and is null until set.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private byte[] encryptedSessionKey;

        public Dratavo.ServiceClients.Contracts.JoinStatus Status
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

        public System.DateTime ServerTime
        {
            get
            {
                return serverTime;
            }
            set
            {
                serverTime = value;
            }
        }

        public byte[] EncryptedSessionKey
        {
            get
            {
                return encryptedSessionKey;
            }
            set
            {
                encryptedSessionKey = value;
            }
        }
    }
}
