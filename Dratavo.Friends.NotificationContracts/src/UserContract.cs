using System;
using Dratavo.Friends.Enums;
using Dratavo.SocketMessages;
using ProtoBuf;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract to represent basic information about a single user, including 
	/// their online status, and when that change last occurred.
	/// </summary>
	[ProtoContract]
	public class UserContract
	{
		/// <summary>
		/// Gets or sets the ID of the user.
		/// </summary>
		[ProtoMember(1)]
		public Int32 UserID { get; set; }

		/// <summary>
		/// Gets or sets the username of the user.
		/// </summary>
		[ProtoMember(2)]
		public String Username { get; set; }

		/// <summary>
		/// Gets or sets the user's current connection status
		/// </summary>
		[ProtoMember(3)]
		public UserConnectionStatus ConnectionStatus { get; set; }

		/// <summary>
		/// Gets or sets the user's custom status message.
		/// </summary>
		[ProtoMember(4)]
		public String CustomStatusMessage { get; set; }

		/// <summary>
		/// The time and date that the custom status was last changed.
		/// </summary>
		[ProtoMember(5)]
		public DateTime CustomStatusTimestamp { get; set; }

		/// <summary>
		/// Gets or sets the number of confirmed friends this user has.
		/// </summary>
		[ProtoMember(6)]
		public Int32 FriendCount { get; set; }

		/// <summary>
		/// Gets or sets the user's avatar url
		/// </summary>
		[ProtoMember(7)]
		public String AvatarUrl { get; set; }

		/// <summary>
		/// Gets or sets the user's current game ID.
		/// </summary>
		[ProtoMember(8)]
		public Int32 CurrentGameID { get; set; }

		/// <summary>
		/// Gets or sets the game status
		/// </summary>
		[ProtoMember(9)]
		public Int32 CurrentGameState { get; set; }

		/// <summary>
		/// Gets or sets the user's auto-generated game status message.
		/// </summary>
		[ProtoMember(10)]
		public String CurrentGameStatusMessage { get; set; }

		/// <summary>
		/// The time and date that the game status was last changed.
		/// </summary>
		[ProtoMember(11)]
		public DateTime CurrentGameTimestamp { get; set; }
	}
}
