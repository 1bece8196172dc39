/*
 * Builds display strings from Android string resources. Count phrases pick a zero, one or plural
 * resource, and section characters group contacts or group members in sorted lists.
 */
using Android.App;
using Android.Content.Res;
using Common;

namespace Dalvoza.Android {
	class StringsUtils {
		public StringsUtils() {
		}

		public static string GetFriendCountString(int count)
		{
			var countString = GetCountString(
				count,
				Resource.String.zeroFriends,
				Resource.String.oneFriend,
				Resource.String.pluralFriends
			);

			return countString;
		}

		public static string GetGroupMemberCountString(int count)
		{
			var countString = GetCountString(
				count,
				Resource.String.zeroMembers,
				Resource.String.oneMember,
				Resource.String.pluralMembers
			);

			return countString;
		}

		public static string GetMutualFriendsCountString(int count)
		{
			var countString = GetCountString(
				count,
				Resource.String.zeroMutualFriends,
				Resource.String.oneMutualFriend,
				Resource.String.pluralMutualFriends
			);
			return countString;
		}

		static string GetCountString(
			int count,
			int zeroResource,
			int oneResource,
			int pluralResource
		)
		{
			// Only the plural resource is formatted with the count: 0 gives the zero text, 1 the
			// one text, and 5 the plural text with 5 filled in. Negative counts also land in the
			// plural branch.
			if (count == 0)
				return Application.Context.GetString(zeroResource);
			else if (count == 1)
				return Application.Context.GetString(oneResource);
			else
				return string.Format(Application.Context.GetString(pluralResource), count);
		}

		public static string GetSortedSectionCharacter(Contact contact)
		{
			// Uses the first character of a friend's display name, or otherwise of a group's
			// title. Any failure, such as an empty name or a contact that is neither type, yields
			// an empty string.
			try
			{
				char firstLetter;
				if (contact is Friend)
					firstLetter = (contact as Friend).DisplayName[0];
				else
					firstLetter = (contact as Group).Title[0];

				return GetSortedCharacter(firstLetter);
			}
			catch (System.Exception)
			{
				return "";
			}
		}

		public static string GetSortedSectionCharacter(GroupMember member)
		{
			// This overload has no catch, so an empty display name makes the indexer throw.
			var sortedCharacter = GetSortedCharacter(member.DisplayName[0]);

			return sortedCharacter;
		}

		static string GetSortedCharacter(char c)
		{
			// Digits collapse into one "#" section, and any other character becomes its upper-case
			// form: '7' gives "#", 'b' gives "B".
			var sortedCharacter = (c >= '0' && c <= '9') ? "#" : c.ToString().ToUpper();

			return sortedCharacter;
		}
	}
}
