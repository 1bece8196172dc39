/*
 * Wraps an array of TwitchGroupSuggestionNotification items. The array is stored and returned by
 * reference, stays null until set, and none of its items are checked here.
 */
using System.Diagnostics;

namespace Dratavo.ServiceClients.Contracts {
    public class GroupSuggestionsNotification {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TwitchGroupSuggestionNotification[] twitchSuggestions;
        
        public TwitchGroupSuggestionNotification[] TwitchSuggestions {
            get {
                return this.twitchSuggestions;
            }
            set {
                this.twitchSuggestions = value;
            }
        }
    }
}
