/*
 * Carries a name and password for sign-in. Both properties store whatever is assigned, including
 * null or empty, and the fields are hidden from debugger variable windows while the properties
 * stay visible.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class LoginRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string username;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string password;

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
