/*
 * Holds one friendship as a contact. The constructor and Update copy the other user's fields from
 * a FriendshipContract. Confirm, Decline and nickname changes call the friends service and change
 * local state only after it reports success, then refresh the contact lists. The conversation ID
 * pairs both user IDs with the smaller first.
 */
using System;
using System.Collections.Generic;
using Dratavo.ClientService.Models;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Common
{
	/// <summary>A friendship (confirmed, or a request either way) with the other user's state.</summary>
	public class Friend : Contact
	{
		public Friend ()
		{
		}

		public Friend (FriendshipContract friendship)
		{
			Update (friendship);
		}

		public int UserID { get; set; }
		public string Username { get; set; }
		public string Nickname { get; set; }
		public FriendshipStatus FriendshipStatus { get; set; }
		public DateTime DateConfirmed { get; set; }
		public UserConnectionStatus ConnectionStatus { get; set; }
		public DateTime StatusTimestamp { get; set; }
		public int GameID { get; set; }

		public override string ID => UserID.ToString ();
		/// <summary>
		/// A null or empty nickname falls back to the username.
		/// </summary>
		public override string DisplayName => string.IsNullOrEmpty (Nickname) ? Username : Nickname;
		[JsonIgnore] public string ConnectionStatusDisplay => Radium.GetConnectionStatusDisplay (ConnectionStatus);
		[JsonIgnore] public string GameName => GameDatabase.Instance.Games.TryGetValue (GameID, out var game) ? game.Name : null;
		/// <summary>
		/// No icon URL for a GameID of 0 or below; otherwise the ID is formatted into the
		/// configured URL pattern.
		/// </summary>
		[JsonIgnore] public string GameIconUrl => GameID > 0 ? string.Format (ConfigurationManager.CurrentConfiguration.GameDatabaseIconPartialUrl, GameID) : null;

		public override string ConversationId ()
		{
			var me = Radium.FriendsService.CurrentUser.UserID;
			// Ordering gives both sides the same ID: users 42 and 7 produce "7:42" whichever of
			// them is signed in.
			return Math.Min (me, UserID) + ":" + Math.Max (me, UserID);
		}

		public void Update (FriendshipContract friendship)
		{
			UserID = friendship.OtherUserID;
			Username = friendship.OtherUsername;
			Nickname = friendship.OtherUserNickname;
			AvatarUrl = friendship.OtherUserAvatarUrl;
			FriendshipStatus = friendship.Status;
			ConnectionStatus = friendship.OtherUserConnectionStatus;
			StatusTimestamp = friendship.OtherUserStatusTimestamp;
			GameID = friendship.OtherUserGameID;
			DateConfirmed = friendship.DateConfirmed;
			UpdateIsFavorite (friendship.IsFavorite);
			// Recency and DateRead only move forward, so an older contract cannot roll back a
			// newer local message or read mark. UnreadCount is taken as sent.
			if (friendship.DateMessaged > Recency)
				Recency = friendship.DateMessaged;
			if (friendship.DateRead > DateRead)
				DateRead = friendship.DateRead;
			UnreadCount = friendship.UnreadCount;
			// An empty property name tells listeners that every property may have changed.
			OnPropertyChanged ("");
		}

		/// <summary>The friend's current game, when the game database knows it (no other game lists are kept).</summary>
		public List<GameDatabase.Game> CommonGames ()
		{
			var games = new List<GameDatabase.Game> ();
			if (GameDatabase.Instance.Games.TryGetValue (GameID, out var game))
				games.Add (game);
			return games;
		}

		public bool Confirm () => ChangeStatus (Radium.FriendsService.ConfirmFriendship (UserID), FriendshipStatus.Confirmed);
		public bool Decline () => ChangeStatus (Radium.FriendsService.DeclineFriendship (UserID), FriendshipStatus.DeclinedByMe);
		public bool Remove () => Radium.FriendsService.RemoveFriend (this);
		public bool Report (UserAbuseReportReason reason, string description) => Radium.ReportUser (UserID, reason, description);

		public bool UpdateNickname (string nickname)
		{
			if (!Radium.FriendsService.RenameFriend (UserID, nickname))
				return false;
			Nickname = nickname;
			OnPropertyChanged ("DisplayName");
			Radium.FriendsService.OnContactsUpdated ();
			return true;
		}

		bool ChangeStatus (bool success, FriendshipStatus status)
		{
			if (success) {
				FriendshipStatus = status;
				// Only a confirmation stamps DateConfirmed, with server time; a decline leaves it
				// as it was.
				if (status == FriendshipStatus.Confirmed)
					DateConfirmed = Radium.ServerTime;
				OnPropertyChanged ("FriendshipStatus");
				Radium.FriendsService.OnContactsUpdated ();
			}
			return success;
		}
	}
}
