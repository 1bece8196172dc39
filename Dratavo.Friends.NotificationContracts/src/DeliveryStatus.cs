namespace Dratavo.Friends.NotificationContracts
{
	/// <summary>
	/// Indicates the result of an attempt to deliver data to another user or group
	/// </summary>
	public enum DeliveryStatus
	{
		/// <summary>
		/// The recipient is unknown
		/// </summary>
		UnknownUser = 0,

		/// <summary>
		/// Delivery failed due to an error
		/// </summary>
		Error = 1,

		/// <summary>
		/// The sender is not allowed to deliver to the recipient
		/// </summary>
		Forbidden = 2,

		/// <summary>
		/// The recipient is offline
		/// </summary>
		FriendOffline = 3,

		/// <summary>
		/// Delivery was successful
		/// </summary>
		Successful = 4,

		/// <summary>
		/// Delivery failed because the sender has been throttled
		/// </summary>
		Throttled = 5,
	}
}
