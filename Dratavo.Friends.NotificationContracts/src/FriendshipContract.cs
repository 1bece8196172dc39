using System;
using Dratavo.Friends.Enums;
using ProtoBuf;

namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Contract to represent the friendship request and response process 
	/// between two users, including their online status, and the time that 
	/// the online status state originally changed.
	/// </summary>
	[ProtoContract]
	public class FriendshipContract
	{
		/// <summary>
		/// Gets or sets the status of the friendship
		/// </summary>
		[ProtoMember(1)]
		public FriendshipStatus Status { get; set; }

		/// <summary>
		/// Gets or sets the ID of the other user in this friendship.
		/// </summary>
		[ProtoMember(2)]
		public Int32 OtherUserID { get; set; }

		/// <summary>
		/// Gets or sets the username of the other user in this friendship.
		/// </summary>
		[ProtoMember(3)]
		public String OtherUsername { get; set; }

		/// <summary>
		/// Gets or sets the nickname of the other user in this friendship.
		/// </summary>
		[ProtoMember(4)]
		public string OtherUserNickname { get; set; }

		/// <summary>
		/// Gets or sets the region ID of the other user in this friendship.
		/// </summary>
		[ProtoMember(5)]
		public Int32 OtherUserRegionID { get; set; }

		/// <summary>
		/// Gets or sets the current connectivity status of the other user.
		/// </summary>
		[ProtoMember(6)]
		public UserConnectionStatus OtherUserConnectionStatus { get; set; }

		/// <summary>
		/// Gets or sets the optional message attached to an invitation
		/// </summary>
		[ProtoMember(7)]
		public String InvitationMessage { get; set; }

		/// <summary>
		/// Gets or sets the friendship favorite flag
		/// </summary>
		[ProtoMember(8)]
		public bool IsFavorite { get; set; }

		/// <summary>
		/// Gets or sets the other user's custom status
		/// </summary>
		[ProtoMember(9)]
		public string OtherUserStatusMessage { get; set; }

		/// <summary>
		/// Gets or sets the other user's current gameid
		/// </summary>
		[ProtoMember(10)]
		public Int32 OtherUserGameID { get; set; }

		/// <summary>
		/// Gets or sets the other user's current game status
		/// </summary>
		[ProtoMember(11)]
		public string OtherUserGameStatusMessage { get; set; }

		/// <summary>
		/// Gets or sets the other user's game state
		/// </summary>
		[ProtoMember(12)]
		public Int32 OtherUserGameState { get; set; }

		/// <summary>
		/// Gets or sets the game status changed timestamp
		/// </summary>
		[ProtoMember(13)]
		public DateTime OtherUserGameTimestamp { get; set; }

		/// <summary>
		/// Gets or sets the user's avatar url
		/// </summary>
		[ProtoMember(14)]
		public String OtherUserAvatarUrl { get; set; }

		/// <summary>
		/// Gets or sets the date the friendship was confirmed
		/// </summary>
		[ProtoMember(15)]
		public DateTime DateConfirmed { get; set; }
	}
}
