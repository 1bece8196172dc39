/*
 * Carries a user's client settings as four opaque strings, one global plus desktop, web and
 * mobile, along with the user ID and an update stamp. Every value passes through a plain property
 * to a hidden field. No string is parsed, validated or merged with another.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class UserClientSettingsNotification {
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int userID;
        
        /// <summary>
        /// dateUpdated is a bare long with no unit attached, unlike the DateTime fields used for
        /// conversations, so callers must convert it themselves.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private long dateUpdated;
        
        /// <summary>
        /// Each settings string is null until set and can be set on its own. Nothing here falls
        /// back from a null platform string to globalSettings.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string globalSettings;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string desktopSettings;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string webSettings;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mobileSettings;
        
        public int UserID {
            get {
                return this.userID;
            }
            set {
                this.userID = value;
            }
        }
        
        public long DateUpdated {
            get {
                return this.dateUpdated;
            }
            set {
                this.dateUpdated = value;
            }
        }
        
        public string GlobalSettings {
            get {
                return this.globalSettings;
            }
            set {
                this.globalSettings = value;
            }
        }
        
        public string DesktopSettings {
            get {
                return this.desktopSettings;
            }
            set {
                this.desktopSettings = value;
            }
        }
        
        public string WebSettings {
            get {
                return this.webSettings;
            }
            set {
                this.webSettings = value;
            }
        }
        
        public string MobileSettings {
            get {
                return this.mobileSettings;
            }
            set {
                this.mobileSettings = value;
            }
        }
    }
}
