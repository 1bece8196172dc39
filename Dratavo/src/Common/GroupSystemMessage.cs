/*
 * Produces the localized system lines shown in a group conversation for call events and for
 * members being added or removed. The constructor seeds DisplayNames with an empty entry for each
 * listed member, and for the sender unless the sender is the current user. It then fills those
 * entries from the friend list or, failing that, from the group's member list. GetFormattedMessage
 * refreshes the names and picks a formatter by Type, and GetFormattedStrings searches that same
 * text for the names it contains so they can be emphasized.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.App;
using Dratavo.Logging;
using Newtonsoft.Json;

namespace Common
{
	[JsonObject (MemberSerialization.OptIn)]
	public class GroupSystemMessage : SystemMessage
	{
		Guid groupID;
		/// <summary>
		/// Keyed by user ID; an empty value means no name was found, which GetDisplayNameOrDefault
		/// treats as a cue to use its fallback.
		/// </summary>
		ConcurrentDictionary<int,string> displayNames;
		List<int> memberIDs;

		public GroupSystemMessage () : base ()
		{
		}

		public GroupSystemMessage (SystemMessageType type, int senderID, Guid groupID, DateTime timestamp, List<int> memberIDs)
		{
			this.ClientID = Guid.NewGuid ();
			this.Type = type;
			this.SenderID = senderID;
			this.GroupID = groupID;
			this.Timestamp = timestamp;
			MemberIDs = memberIDs;

			//manually add members and sender
			this.DisplayNames = new ConcurrentDictionary<int, string> ();
			if (memberIDs != null) {
				foreach (int id in memberIDs) {
					this.DisplayNames.TryAdd (id, "");
				}
			}
			// The current user is left out because GetDisplayNameOrDefault answers for that ID
			// from CurrentUser.Username without reading the dictionary.
			if(SenderID != Radium.FriendsService.CurrentUser.UserID) {
				this.DisplayNames.TryAdd (SenderID, "");
			}

			UpdateDisplayNames ();
		}

		[JsonProperty]
		public Guid GroupID {
			get { return groupID; }
			set { groupID = value; }
		}

        public ConcurrentDictionary<int, string> DisplayNames
		{
			get { return displayNames;}
			set { displayNames = value; }
		}

		public List<int> MemberIDs 
		{
			get { return memberIDs;  }
			set { memberIDs = value;  }
		}

		/// <summary>
		/// Gets the group member.
		/// </summary>
		/// <returns>The member.</returns>
		/// <param name="userID">User ID.</param>
		public GroupMember GetMember (int userID)
		{
			// The as-cast yields null when the contact is missing or is not a Group, and then no
			// member is returned.
			Group group = Radium.FriendsService.GetContactByID (GroupID.ToString ()) as Group;
			return group == null ? null : group.GetMemberByID (userID);
		}

		/// <summary>
		/// Updates the display names.  This method performs various lookups to make sure all the display names are current.
		/// It also allows us to change the UserName (used as a fallback) later and have all the display messages updated without rebuilding them.
		/// </summary>
		void UpdateDisplayNames()
		{
			Friend f = null;
			GroupMember gm = null;
			// Keys is a snapshot of the ConcurrentDictionary, so writing entries inside the loop
			// does not disturb enumeration. A friend's name wins over the group member's, and an
			// ID found in neither keeps its previous value, which starts out empty.
			foreach(int s in DisplayNames.Keys) {
				f = Radium.FriendsService.GetFriendByID (s);
				if (f != null) {
					DisplayNames[s] = f.DisplayName;
				} else {
					gm = GetMember (s);
					if (gm != null) {
						DisplayNames [s] = gm.DisplayName;
					}
				}
			}
		}

		/// <summary>
		/// Returns CurrentUser's username, if that's the userID.. else returns the display name or default
		/// </summary>
		/// <returns>The display name or default.</returns>
		/// <param name="userID">User I.</param>
		/// <param name="defaultName">Default name.</param>
		string GetDisplayNameOrDefault(int userID, string defaultName){
			
			// The indexer throws KeyNotFoundException for any other user ID that was not seeded as
			// a key, so only the sender or listed members can be passed here.
			return userID == Radium.FriendsService.CurrentUser.UserID ? Radium.FriendsService.CurrentUser.Username :
				String.IsNullOrEmpty(DisplayNames[userID]) ? defaultName : DisplayNames[userID];
		}

		public string FormatVoiceInvitationSentMessage ()
		{
			string output;

			// Nothing is shown when the current user sent the invitation; otherwise groupCallUser
			// is filled with the sender's name or the someoneStart fallback.
			if (this.SenderID == Radium.FriendsService.CurrentUser.UserID) {	// System-initiated
                output = "";
			} else {															// Other user-initiated
				output = AndroidLocalizationHelper.GetStringResourceByNameFormatted ("groupCallUser",
					GetDisplayNameOrDefault (SenderID, AndroidLocalizationHelper.GetStringResourceByName("someoneStart")));
				
			}
			return output;
		}

		public string FormatVoiceInvitationDeclinedMessage ()
		{
			string output = "";
			// Only a decline by the current user produces text; declines by others return an empty
			// string.
			if (this.SenderID == Radium.FriendsService.CurrentUser.UserID) {	// System-initiated
                output = AndroidLocalizationHelper.GetStringResourceByName("groupCallUserDecline");
			}
			return output;
		}

		public string FormatUserJoinedCallMessage ()
		{
			string outputMessage = AndroidLocalizationHelper.GetStringResourceByNameFormatted ("groupCallJoined", 
				this.GetDisplayNameOrDefault(this.SenderID, AndroidLocalizationHelper.GetStringResourceByName("someoneStart")));

			return outputMessage;
		}

		public string FormatUserLeftCallMessage ()
		{
			string outputMessage = AndroidLocalizationHelper.GetStringResourceByNameFormatted ("groupCallLeft",
				this.GetDisplayNameOrDefault(this.SenderID, AndroidLocalizationHelper.GetStringResourceByName("someoneStart")));

			return outputMessage;
		}

		public string FormatUsersActionMessage(string action, string preposition)
		{
			List<string> memberDisplayNames = new List<string>();
			foreach(int memberID in this.MemberIDs)
			{
				memberDisplayNames.Add(this.GetDisplayNameOrDefault(memberID, AndroidLocalizationHelper.GetStringResourceByName("someone")));
			}

			string middleString = "";

			// A lone member who is also the sender is formatted with groupLeft and returns early,
			// before the prefix is built.
			if(this.MemberIDs.Count == 1 && this.MemberIDs[0] == this.SenderID)
			{
				return AndroidLocalizationHelper.GetStringResourceByNameFormatted("groupLeft", memberDisplayNames[0]);
			}

			if (this.SenderID == Radium.FriendsService.CurrentUser.UserID)
			{	// System-initiated
				middleString = String.Format("{0} {1} ", AndroidLocalizationHelper.GetStringResourceByName("youStart"), action);
			}
			else
			{	// Other user-initiated
				middleString = String.Format("{0} {1} ", this.GetDisplayNameOrDefault(this.SenderID, AndroidLocalizationHelper.GetStringResourceByName("someoneStart")), action);
			}

			// Need to add either a space, a comma, a comma and an "and", or an "and" depending on position and whether there are more
			for(int i = 0; i < memberDisplayNames.Count; i++)
			{
				string name = memberDisplayNames[i];
				if (i == memberDisplayNames.Count - 1)
				{
					if(memberDisplayNames.Count > 1)
						middleString += AndroidLocalizationHelper.GetStringResourceByName("and") + " ";
					
					break;
				}

				middleString += String.Format("{0}{1} ", name, memberDisplayNames.Count > 2 ? "," : "");
			}

			// The last name, or the someone fallback for an empty list, is appended with the
			// preposition P and the group string G, so the three-name example ends as "S X A, B,
			// and C P G."
			string outputMessage = middleString + String.Format("{0} {1} {2}.", memberDisplayNames.Count == 0 ? AndroidLocalizationHelper.GetStringResourceByName("someone") : memberDisplayNames[memberDisplayNames.Count - 1], preposition, AndroidLocalizationHelper.GetStringResourceByName("group"));


			return outputMessage;

		}

		public override string GetFormattedMessage ()
		{
			// Update before we get the formatted message, for good measure
			UpdateDisplayNames();

			// Call events read only the sender's name, while UsersAdded and UsersRemoved pass a
			// localized verb and preposition to FormatUsersActionMessage.
			switch (this.Type) {
			case SystemMessageType.VoiceInvitationDeclined:
				return FormatVoiceInvitationDeclinedMessage ();
			case SystemMessageType.VoiceInvitationSent:
				return FormatVoiceInvitationSentMessage ();
			case SystemMessageType.UserJoinedCall:
				return FormatUserJoinedCallMessage ();
			case SystemMessageType.UserLeftCall:
				return FormatUserLeftCallMessage ();
			case SystemMessageType.UsersAdded:
			{
				return FormatUsersActionMessage(AndroidLocalizationHelper.GetStringResourceByName("added"), AndroidLocalizationHelper.GetStringResourceByName("to"));
			}
			case SystemMessageType.UsersRemoved:
			{
				return FormatUsersActionMessage(AndroidLocalizationHelper.GetStringResourceByName("removed"), AndroidLocalizationHelper.GetStringResourceByName("from"));
			}
			default:
				return "";
			}
		}

		/// <summary>
		/// Gets the user names displayed in the message, for punching them in bold.
		/// </summary>
		/// <returns>The user names.</returns>
		public override List<string> GetFormattedStrings()
		{
			List<string> formattedStrings = new List<string> ();

			string message = this.GetFormattedMessage ();

			// A name counts if it occurs anywhere in the message as a substring, so it also
			// matches when it appears inside other text.
			foreach(string n in DisplayNames.Values) {
				if (!String.IsNullOrEmpty (n) && message.Contains (n)) {
					formattedStrings.Add (n);
				}
			}
			return formattedStrings;
		}

		/// <summary>
		/// The call-event factories pass no member list, so DisplayNames holds at most the sender.
		/// </summary>
		public static GroupSystemMessage VoiceInvitationSent(int senderID, Guid groupID)
		{
			return new GroupSystemMessage (SystemMessageType.VoiceInvitationSent, senderID, groupID, Radium.ServerTime, null);
		}

		public static GroupSystemMessage VoiceInvitationDeclined(int userID, Guid groupID)
		{
			return new GroupSystemMessage (SystemMessageType.VoiceInvitationDeclined, userID, groupID, Radium.ServerTime, null);
		}

		public static GroupSystemMessage UserJoinedCall(int userID, Guid groupID)
		{
			return new GroupSystemMessage (SystemMessageType.UserJoinedCall, userID, groupID, Radium.ServerTime, null);
		}

		public static GroupSystemMessage UserLeftCall(int userID, Guid groupID)
		{
			return new GroupSystemMessage (SystemMessageType.UserLeftCall, userID, groupID, Radium.ServerTime, null);
		}

		public static GroupSystemMessage UsersAdded(int userID, Guid groupID, List<int> memberIDs)
		{
			return new GroupSystemMessage (SystemMessageType.UsersAdded, userID, groupID, Radium.ServerTime, memberIDs);
		}

		public static GroupSystemMessage UsersRemoved(int userID, Guid groupID, List<int> memberIDs)
		{
			return new GroupSystemMessage (SystemMessageType.UsersRemoved, userID, groupID, Radium.ServerTime, memberIDs);
		}
	}
}
