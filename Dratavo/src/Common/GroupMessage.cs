/*
 * Builds a group chat message, either locally with a new client ID and the server time, or from a
 * conversation notification whose ContactID supplies the group's Guid. As with friend messages, a
 * deleted message gets the localized placeholder as its body.
 */
using System;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;
using Dalvoza.Android;

namespace Common
{
	[JsonObject (MemberSerialization.OptIn)]
    public class GroupMessage : InstantMessage
    {
		Guid groupID;
        public GroupMessage () : base()
        {
        }

		public GroupMessage(int senderID, Guid groupID, String message) : base()
		{
			this.SenderID = senderID;
			this.GroupID = groupID;
			this.Message = message;
			this.ClientID = Guid.NewGuid ();
			this.Timestamp = Radium.ServerTime;
		}

        public GroupMessage(Dratavo.ServiceClients.Contracts.ConversationMessageNotification contract) : base()
        {
            this.ClientID = string.IsNullOrEmpty(contract.ClientID) ? Guid.Empty : new Guid(contract.ClientID);
            this.ServerID = string.IsNullOrEmpty(contract.ServerID) ? Guid.Empty : new Guid(contract.ServerID);
            // ContactID carries the group ID here. A null or empty value maps to Guid.Empty, while
            // malformed text throws FormatException in the Guid constructor.
            this.GroupID = string.IsNullOrEmpty(contract.ContactID) ? Guid.Empty : new Guid(contract.ContactID);
            this.Timestamp = DateExtensions.FromEpochMilliconds(contract.Timestamp);
            this.SenderID = contract.SenderID;
            this.Message = contract.Body;
            this.SenderName = contract.SenderName;
            this.DeletedUsername = contract.DeletedUsername;
            this.IsDeleted = contract.IsDeleted;
            this.DeletedUserID = contract.DeletedUserID.ToString ();
            this.DeletedTimestamp = DateExtensions.FromEpochMilliconds (contract.DeletedTimestamp);
            // This runs after Message is set from Body, so the placeholder replaces the body of a
            // deleted message.
            if (IsDeleted) {
                Message = Android.App.Application.Context.GetString(Resource.String.deletedMessage); 
            }
        }

		[JsonProperty]
		public Guid GroupID {
			get { return groupID; }
			set { groupID = value; }
		}
    }
}
