/*
 * Holds the client-side model objects for groups, the signed-in user, profiles, friend
 * suggestions, search results and push settings. Most are built from service contracts and copy
 * their fields. The action methods go through the static Radium facade and its FriendsService.
 * CurrentUser wraps a UserContract and raises PropertyChanged for its derived properties whenever
 * the contract changes. NotificationSettings turns the server's three-level push preferences into
 * pairs of toggles and back. FindFriendResult works out whether a friend request is possible by
 * combining the local friendship state with the server's answer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dratavo.ClientService.Models;
using Dratavo.ServiceClients;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Common
{
	/// <summary>A member of a group; equal to another member with the same user id.</summary>
	public class GroupMember
	{
		public GroupMember (GroupMemberContract member, Guid groupID)
		{
			UserID = member.UserID;
			Username = member.Username;
			Nickname = member.Nickname;
			Roles = member.Roles;
			GroupID = groupID;
		}

		public int UserID { get; }
		public string Username { get; }
		public string Nickname { get; }
		public int[] Roles { get; }
		public Guid GroupID { get; }
		/// <summary>
		/// Falls back to Username when the nickname is null or empty.
		/// </summary>
		public string DisplayName => string.IsNullOrEmpty (Nickname) ? Username : Nickname;

		public bool Report (UserAbuseReportReason reason, string description) => Radium.ReportUser (UserID, reason, description);

		/// <summary>
		/// Only UserID counts, and GroupID is ignored. The same user taken from two different
		/// groups therefore compares equal, and the hash code agrees with that.
		/// </summary>
		public override bool Equals (object obj) => obj is GroupMember other && other.UserID == UserID;
		public override int GetHashCode () => UserID;
	}

	/// <summary>The signed-in user, as the hub's session described them; kept as JSON under "radium-currentuser".</summary>
	[JsonObject (MemberSerialization.OptIn)]
	public class CurrentUser : INotifyPropertyChanged
	{
		/// <summary>
		/// These are the names raised by Update, and they must match the properties below. Friends
		/// is not in the list because UpdateFriendCount raises it on its own.
		/// </summary>
		static readonly string[] Properties = { "UserID", "Username", "AvatarUrl", "ConnectionStatus", "ConnectionStatusDisplay", "Name", "City", "State", "CountryCode", "AboutMe" };

		/// <summary>
		/// Under OptIn only User is serialized. On reading, the stored "User" value is passed to
		/// this constructor's user parameter.
		/// </summary>
		[JsonConstructor]
		public CurrentUser (UserContract user)
		{
			User = user;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[JsonProperty] public UserContract User { get; private set; }

		public int UserID => User.UserID;
		public string Username => User.Username;
		public string AvatarUrl => User.AvatarUrl;
		public UserConnectionStatus ConnectionStatus => User.ConnectionStatus;
		/// <summary>
		/// Shown text for the status, taken from Radium.GetConnectionStatusDisplay each time it is
		/// read.
		/// </summary>
		public string ConnectionStatusDisplay => Radium.GetConnectionStatusDisplay (ConnectionStatus);
		public string Name => User.Name;
		public string City => User.City;
		public string State => User.State;
		public string CountryCode => User.CountryCode;
		public string AboutMe => User.AboutMe;
		/// <summary>
		/// Builds a new list from FriendsService on every read.
		/// </summary>
		public List<Friend> Friends => Radium.FriendsService.Friends.ToList ();

		public void Update (UserContract user)
		{
			User = user;
			foreach (var name in Properties)
				PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (name));
		}

		/// <summary>
		/// Changes the existing User object in place, then calls Update(User) only to raise the
		/// change events for every listed property.
		/// </summary>
		public void Update (ChangeProfileRequest profile)
		{
			User.Name = profile.Name;
			User.City = profile.City;
			User.State = profile.State;
			User.CountryCode = profile.CountryCode;
			User.AboutMe = profile.AboutMe;
			User.AvatarUrl = profile.AvatarUrl;
			Update (User);
		}

		public void UpdateFriendCount ()
		{
			PropertyChanged?.Invoke (this, new PropertyChangedEventArgs ("Friends"));
		}
	}

	public class Profile
	{
		public Profile (UserProfileNotification profile)
		{
			Username = profile.Username;
			Name = profile.Name;
			// Empty parts are skipped. For example, City "Springfield", an empty State and
			// CountryCode "US" give "Springfield, US".
			Location = string.Join (", ", new[] { profile.City, profile.State, profile.CountryCode }.Where (s => !string.IsNullOrEmpty (s)));
			AboutMe = profile.AboutMe;
			AvatarUrl = profile.AvatarUrl;
			FriendCount = profile.FriendCount;
			LastGameID = profile.LastGameID;
			// Null arrays from the notification become empty arrays, so callers can loop over them
			// without checks.
			MutualFriends = profile.MutualFriends ?? new MutualFriendNotification[0];
			Identities = profile.Identities ?? new FriendHintContract[0];
		}

		public string Username { get; }
		public string Name { get; }
		public string Location { get; }
		public string AboutMe { get; }
		public string AvatarUrl { get; }
		public int FriendCount { get; }
		public int LastGameID { get; }
		public MutualFriendNotification[] MutualFriends { get; }
		public FriendHintContract[] Identities { get; }
	}

	public class FriendSuggestion
	{
		public FriendSuggestion (FriendSuggestionContract suggestion)
		{
			FriendID = suggestion.FriendID;
			Username = suggestion.Username;
			AvatarUrl = suggestion.AvatarUrl;
			FriendCount = suggestion.FriendCount;
		}

		public int FriendID { get; }
		public string Username { get; }
		public string AvatarUrl { get; }
		public int FriendCount { get; }

		public bool DeclineFriendship () => Radium.FriendsService.DeclineFriendshipSuggestion (FriendID);
		public bool RequestFriendship (out ServiceResponse response, string message) => Radium.FriendsService.RequestFriendship (FriendID, Username, out response, message);
	}

	public class NotificationSettings
	{
		public NotificationSettings (PushPreferencesResponse preferences)
		{
			// All turns both toggles on, Favorites turns on only the favorite one, and None turns
			// both off.
			MessagesFromAllFriends = preferences.FriendMessagePushPreference == PushNotificationPreference.All;
			MessagesFromFavoriteFriends = preferences.FriendMessagePushPreference != PushNotificationPreference.None;
			MessagesFromAllGroups = preferences.GroupMessagePushPreference == PushNotificationPreference.All;
			MessagesFromFavoriteGroups = preferences.GroupMessagePushPreference != PushNotificationPreference.None;
			FriendRequests = preferences.FriendRequestPushEnabled;
			Mentions = preferences.MentionsPushEnabled;
		}

		// What the settings screen's toggles (MessagesFrom…) say, as the server takes it.
		public PushNotificationPreference FriendMessagePushPreference => MessagesFromAllFriends ? PushNotificationPreference.All : MessagesFromFavoriteFriends ? PushNotificationPreference.Favorites : PushNotificationPreference.None;
		/// <summary>
		/// Same rule as for friends: All wins over Favorites. For example, all off and favorites on
		/// gives Favorites, while all on gives All whatever the favorites toggle says.
		/// </summary>
		public PushNotificationPreference GroupMessagePushPreference => MessagesFromAllGroups ? PushNotificationPreference.All : MessagesFromFavoriteGroups ? PushNotificationPreference.Favorites : PushNotificationPreference.None;
		public bool MessagesFromAllFriends { get; set; }
		public bool MessagesFromFavoriteFriends { get; set; }
		public bool MessagesFromAllGroups { get; set; }
		public bool MessagesFromFavoriteGroups { get; set; }
		public bool FriendRequests { get; set; }
		public bool Mentions { get; set; }
	}

	public enum FriendshipAvailability { Available, AlreadyFriends, Pending, NotAllowed }

	/// <summary>A user the friend search found; whether a request can be sent follows the current friendship, then the server's answer.</summary>
	public abstract class FindFriendResult
	{
		protected FindFriendResult (FriendSearchContract contract)
		{
			UserID = contract.UserID;
			AvatarUrl = contract.AvatarUrl;
			var friend = Radium.FriendsService.GetFriendByID (UserID);
			// With no friendship, or one declined by either side, the server's Availability
			// decides between Available and NotAllowed. Confirmed gives AlreadyFriends, and any
			// other status gives Pending.
			FriendshipAvailability = friend == null || friend.FriendshipStatus == FriendshipStatus.DeclinedByMe || friend.FriendshipStatus == FriendshipStatus.DeclinedByThem
				? (contract.Availability == FriendshipRequestAvailability.Allowed ? FriendshipAvailability.Available : FriendshipAvailability.NotAllowed)
				: friend.FriendshipStatus == FriendshipStatus.Confirmed ? FriendshipAvailability.AlreadyFriends : FriendshipAvailability.Pending;
		}

		public int UserID { get; }
		public string AvatarUrl { get; }
		public FriendshipAvailability FriendshipAvailability { get; }
		/// <summary>
		/// This is the name or address the request is sent with, and each search kind supplies its
		/// own.
		/// </summary>
		protected abstract string KnownIdentity { get; }

		public bool RequestFriendship (out ServiceResponse response, string message) => Radium.FriendsService.RequestFriendship (UserID, KnownIdentity, out response, message);
	}

	public class EmailFindFriendResult : FindFriendResult
	{
		public EmailFindFriendResult (EmailSearchContract contract) : base (contract) { EmailAddress = contract.EmailAddress; FriendCount = contract.FriendCount; }
		public string EmailAddress { get; }
		public int FriendCount { get; }
		protected override string KnownIdentity => EmailAddress;
	}

	public class UsernameFindFriendResult : FindFriendResult
	{
		public UsernameFindFriendResult (UsernameSearchContract contract) : base (contract) { Username = contract.Username; FriendCount = contract.FriendCount; }
		public string Username { get; }
		public int FriendCount { get; }
		protected override string KnownIdentity => Username;
	}

	public class PlatformFindFriendResult : FindFriendResult
	{
		public PlatformFindFriendResult (PlatformSearchContract contract) : base (contract) { Identity = contract.Identity; FriendCount = contract.FriendCount; }
		public string Identity { get; }
		public int FriendCount { get; }
		protected override string KnownIdentity => Identity;
	}

	public class CharacterFindFriendResult : FindFriendResult
	{
		public CharacterFindFriendResult (CharacterSearchContract contract) : base (contract) { CharacterName = contract.CharacterName; Description = contract.Description; ServerRegion = contract.ServerRegion; }
		public string CharacterName { get; }
		public string Description { get; }
		public string ServerRegion { get; }
		protected override string KnownIdentity => CharacterName;
	}

	public class AvatarGroups
	{
		public int Root;
		public string Name;
		public List<Avatar> Avatars;
	}

	public class Avatar
	{
		public string FullUrl;
	}

	public static class GroupSubTypeExtensions
	{
		/// <summary>
		/// Guild and Stream have their own indicator, and every other subtype shows as a custom
		/// community.
		/// </summary>
		public static StatusIndicatorType Transform (this GroupSubType subType)
		{
			switch (subType) {
			case GroupSubType.Guild: return StatusIndicatorType.GuildCommunity;
			case GroupSubType.Stream: return StatusIndicatorType.StreamerCommunity;
			default: return StatusIndicatorType.CustomCommunity;
			}
		}
	}
}
