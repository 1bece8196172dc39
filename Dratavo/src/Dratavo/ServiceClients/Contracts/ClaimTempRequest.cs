/*
 * Carries what is needed to turn a temporary account into a full one: the token identifying the
 * temporary account plus the email and password to attach. The values pass through their
 * properties unchanged.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class ClaimTempRequest
    {
        /// <summary>
        /// Identifies the temporary account by token rather than by name, unlike the registration
        /// request.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string tempAccountToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string email;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string password;

        public string TempAccountToken
        {
            get
            {
                return this.tempAccountToken;
            }
            set
            {
                this.tempAccountToken = value;
            }
        }

        public string Email
        {
            get
            {
                return this.email;
            }
            set
            {
                this.email = value;
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }
    }
}
