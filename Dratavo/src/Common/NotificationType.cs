namespace Common
{
	/// <summary>The ids local notifications are raised under; a friend's call is GcmNotificationHelper.CallNotificationID.</summary>
	public enum NotificationType
	{
		FriendCall = 9999
	}
}
