/*
 * Carries a new account's name, password, email and newsletter choice for registration. Every
 * property stores its value as given, with no format or length checks, so this class itself
 * validates no email or password.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts
{
    public class RegisterRequest
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string username;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string password;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string email;
        /// <summary>
        /// Defaults to false, so a request built without setting Newsletter carries false for it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool newsletter;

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

        public bool Newsletter
        {
            get
            {
                return this.newsletter;
            }
            set
            {
                this.newsletter = value;
            }
        }
    }
}
