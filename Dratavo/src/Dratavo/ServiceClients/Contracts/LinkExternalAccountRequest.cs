using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class LinkExternalAccountRequest {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string redirectSuccess;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string redirectFailure;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool? forceVerify;

        public LinkExternalAccountRequest() { }

        /// <summary>
        /// Url to redirect to when the account was linked successfully
        /// </summary>
        public string SuccessRedirectUrl {
            get {
                return redirectSuccess;
            }
            set {
                redirectSuccess = value;
            }
        }

        /// <summary>
        /// Url to redirect to when linking the account failed
        /// </summary>
        public string FailureRedirectUrl {
            get {
                return redirectFailure;
            }
            set {
                redirectFailure = value;
            }
        }

        /// <summary>
        /// Should we force the user to go through Twitch's confirmation screen
        /// </summary>
        public bool? ForceVerify {
            get {
                return forceVerify;
            }
            set {
                forceVerify = value;
            }
        }
    }
}
