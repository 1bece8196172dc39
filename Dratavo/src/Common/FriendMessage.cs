/*
 * Builds a friend-to-friend chat message in one of two ways. It can be made locally, with a fresh
 * client ID and the current server time. It can also be made from a conversation notification from
 * the service, whose string IDs are parsed and whose body becomes a localized placeholder when the
 * message is deleted. Only members opted in for JSON are serialized, which here adds the
 * recipient's ID to what InstantMessage contributes.
 */
using System;
using Dratavo.ClientService.Models;
using Dratavo.ServiceClients.Contracts;
using Dalvoza.Android;
using Newtonsoft.Json;

namespace Common
{
	[JsonObject (MemberSerialization.OptIn)]
	public class FriendMessage : InstantMessage
    {
        int recipientID;
        public FriendMessage() : base()
        {
        }

        /// <summary>
        /// Constructor for when we manually create the message
        /// </summary>
        /// <param name="senderID"></param>
        /// <param name="recipientID"></param>
        /// <param name="message"></param>
        public FriendMessage(int senderID, int recipientID, String message) : base()
        {
            this.SenderID = senderID;
            this.RecipientID = recipientID;
            this.Message = message;
            // ServerID is left unset here; only the notification constructor fills it.
            this.ClientID = Guid.NewGuid();
            this.Timestamp = Radium.ServerTime;
        }

        /// <summary>
        /// Constructor when given WCF contract
        /// </summary>
        /// <param name="contract"></param>
        public FriendMessage(ConversationMessageNotification contract) : base()
        {
            // A null or empty ID becomes Guid.Empty, while a non-empty string that is not a valid
            // Guid makes the Guid constructor throw FormatException.
            this.ClientID = string.IsNullOrEmpty(contract.ClientID) ? Guid.Empty : new Guid(contract.ClientID);
            this.ServerID = string.IsNullOrEmpty(contract.ServerID) ? Guid.Empty : new Guid(contract.ServerID);
            this.RecipientID = contract.RecipientID;
            this.Message = contract.Body;
            this.Timestamp = DateExtensions.FromEpochMilliconds(contract.Timestamp);

            this.SenderID = contract.SenderID;
            this.SenderName = contract.SenderName;
            this.DeletedUsername = contract.DeletedUsername;
            this.IsDeleted = contract.IsDeleted;
            this.DeletedUserID = contract.DeletedUserID.ToString ();
            this.DeletedTimestamp = DateExtensions.FromEpochMilliconds (contract.DeletedTimestamp);
            // This check must follow the Body and IsDeleted assignments above, because for a
            // deleted message it overwrites the received body with the localized deletedMessage
            // string.
            if (IsDeleted) {
                Message = Android.App.Application.Context.GetString(Resource.String.deletedMessage);
            }
        }

        /// <summary>
        /// Recipient's ID.
        /// </summary>
        /// <value>The recipient I.</value>
		[JsonProperty]
        public int RecipientID {
            get { return recipientID; }
            set { recipientID = value; }
        }
    }
}
