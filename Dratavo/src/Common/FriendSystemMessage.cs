using System;
using Android.App;
using Dratavo.ClientService.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Common
{
	[JsonObject (MemberSerialization.OptIn)]
    public class FriendSystemMessage : SystemMessage
    {
        int friendID;
        public FriendSystemMessage() : base()
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="FriendSystemMessage"/> class.
        /// </summary>
        /// <param name="type">Type.</param>
		/// <param name="senderID">Sender I.</param>
        /// <param name="friendID">Friend I.</param>
        /// <param name="timestamp">Timestamp.</param>
        public FriendSystemMessage(SystemMessageType type, int senderID, int friendID, DateTime timestamp) : base()
        {
			this.ClientID = Guid.NewGuid ();
            this.Type = type;
			this.SenderID = senderID;
            this.FriendID = friendID;
            this.Timestamp = timestamp;
        }

        [JsonProperty]
        public int FriendID
        {
            get { return friendID; }
            set { friendID = value; }
        }

        /// <summary>
        /// Formats the voice invitation sent message.
        /// </summary>
        /// <returns>The voice invitation sent message.</returns>
        public string FormatVoiceInvitationSentMessage()
        {
			String output;

			if (this.SenderID == Radium.FriendsService.CurrentUser.UserID) {	// System-initiated
				//Return an empty string
                output = "";
			} else {															// Other user-initiated
				Friend friend = Radium.FriendsService.GetFriendByID (this.FriendID);
				String displayName = friend == null ? AndroidLocalizationHelper.GetStringResourceByName("someoneStart") : friend.DisplayName;

				output = AndroidLocalizationHelper.GetStringResourceByNameFormatted ("friendCallUser", displayName);
			}
               
            return output;
        }

        /// <summary>
        /// Formats the voice invitation declined message.
        /// </summary>
        /// <returns>The voice invitation declined message.</returns>
        public string FormatVoiceInvitationDeclinedMessage()
        {
            String output = "";
            Friend f = Radium.FriendsService.GetFriendByID(this.FriendID);
			if (this.SenderID == Radium.FriendsService.CurrentUser.UserID) {	// System-initiated
				String displayName = f == null ? AndroidLocalizationHelper.GetStringResourceByName("someone") : f.DisplayName;
				output = AndroidLocalizationHelper.GetStringResourceByNameFormatted ("friendCallUserDeclined", displayName);
			} else {	//other user-initiated
				String displayName = f == null ? AndroidLocalizationHelper.GetStringResourceByName("someoneStart") : f.DisplayName;
				output = AndroidLocalizationHelper.GetStringResourceByNameFormatted ("friendCallFriendDeclined", displayName);
			}
			return output;
        }

        /// <summary>
        /// Gets the formatted message.
        /// </summary>
        /// <returns>The formatted message.</returns>
        public override string GetFormattedMessage()
        {
            switch (this.Type)
            {
                case SystemMessageType.VoiceInvitationDeclined:
                    return FormatVoiceInvitationDeclinedMessage();
                case SystemMessageType.VoiceInvitationSent:
                    return FormatVoiceInvitationSentMessage();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Gets the formatted strings.
        /// </summary>
        /// <returns>The formatted strings.</returns>
        public override List<string> GetFormattedStrings()
        {
            List<string> formattedStrings = new List<string>();
            Friend friend = Radium.FriendsService.GetFriendByID(FriendID);
            if (friend != null && GetFormattedMessage().Contains(friend.DisplayName))
            {
                formattedStrings.Add(friend.DisplayName);
            }
            return formattedStrings;
        }

        /// <summary>
        /// Creates the voice invitation sent system message.
        /// </summary>
        /// <returns>Friend system message with proper parameters</returns>
		/// <param name="senderID">Sender I.</param>
        /// <param name="friendID">Friend I.</param>
        public static FriendSystemMessage VoiceInvitationSent(int senderID, int friendID)
        {
			return new FriendSystemMessage(SystemMessageType.VoiceInvitationSent, senderID, friendID, Radium.ServerTime);
        }

        /// <summary>
        /// Creates the voice invitation declined system message.
        /// </summary>
        /// <returns>Friend system message with proper parameters</returns>
		/// <param name="senderID">Sender I.</param>
        /// <param name="friendID">Friend I.</param>
        public static FriendSystemMessage VoiceInvitationDeclined(int senderID, int friendID)
        {
			return new FriendSystemMessage(SystemMessageType.VoiceInvitationDeclined, senderID, friendID, Radium.ServerTime);
        }
    }
}
