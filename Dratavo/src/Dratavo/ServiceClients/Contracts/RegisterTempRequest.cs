/*
 * Carries only the name chosen for a temporary account, stored as given with no checks; unlike a
 * full registration it holds no password or email.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class RegisterTempRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string username;

        public string Username
        {
            get
            {
                return this.username;
            }
            set
            {
                this.username = value;
            }
        }
    }
}
