using System;
using ProtoBuf;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;

namespace Dratavo.Friends.NotificationContracts
{
	[ProtoContract]
	public class FriendSuggestionContract
	{
		[ProtoMember(1)]
		public Int32 FriendID { get; set; }

		[ProtoMember(2)]
		public String Username { get; set; }

		[ProtoMember(3)]
		public String AvatarUrl { get; set; }

		[ProtoMember(4)]
		public Int32 FriendCount { get; set; }

		/// <summary>
		/// Type of suggestion
		/// </summary>
		[ProtoMember(5)]
		public FriendSuggestionType Type { get; set; }

		/// <summary>
		/// Game ID. Only used for game friend suggestions.
		/// </summary>
		[ProtoMember(6)]
		public Int32 GameID { get; set; }

		/// <summary>
		/// Platform. Only used for game friend suggestions
		/// </summary>
		[ProtoMember(7)]
		public FriendPlatform Platform { get; set; }
	}

	[ProtoContract]
	public class FriendSuggestionNotification : Contract<FriendSuggestionNotification>
	{
		[ProtoMember(1)]
		public FriendSuggestionContract[] Suggestions { get; set; }
	}

}
