/*
 * Receives GCM callbacks. Registration changes update Radium's device ID and send the tokens when
 * Radium is connected. Each message is checked, delayed briefly, then turned into a notification
 * through GcmNotificationHelper according to its numeric type. A static lock serializes the read,
 * merge and write of stored notifications, so two messages arriving together don't overwrite each
 * other's list.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Gcm.Client;
using Android.Media;

namespace Dalvoza.Android
{
	using Dratavo.ServiceClients.Contracts;

	[Service]
	public class GcmService : GcmServiceBase
	{
		/// <summary>
		/// The lock is static so that it covers every service instance handling messages.
		/// </summary>
		private static readonly object notificationLock = new object();

		public GcmService()
			: base(BaseApp.GcmSenderIDs)
		{ }

		protected override void OnRegistered(Context context, string registrationId)
		{
			Common.MobileLogger.Info("GcmService->OnRegistered: Device ID is " + registrationId + ", Radium is connected: " + Common.Radium.IsConnected);

			// The ID is always kept, but tokens go to the server only if Radium is connected at
			// this moment.
			Common.Radium.DeviceID = registrationId;
			if (Common.Radium.IsConnected)
			{
				Common.Radium.FriendsService.UpdateDeviceTokens();
			}
		}

		protected override void OnUnRegistered(Context context, string registrationId)
		{
			Common.MobileLogger.Info("GcmService->OnRegistered: Device ID has been unregistered " + registrationId + ", Radium is connected: " + Common.Radium.IsConnected);

			// Clearing the ID to null is sent to the server in the same way when Radium is
			// connected.
			Common.Radium.DeviceID = null;
			if (Common.Radium.IsConnected)
			{
				Common.Radium.FriendsService.UpdateDeviceTokens();
			}
		}

		protected override void OnMessage(Context context, Intent intent)
		{
			// The timer ends when this block exits, before the delayed work runs, so it times only
			// the checks.
			using (new Common.SimpleTimer("GcmService->OnMessage()"))
			{
				if (intent.Extras == null)
				{
					Common.MobileLogger.Warn("GcmService->OnMessage(): Push notification extras is null.");
					return;
				}

				if (!intent.Extras.ContainsKey("type"))
				{
					Common.MobileLogger.Warn("GcmService->OnMessage(): Push notification did not contain a type value.", intent.Extras.ToString());
					return;
				}

				// We add a small delay here to allow Radium to update since notifications typically get received before Radium connects
				System.Threading.Tasks.Task.Delay(150).ContinueWith((t) =>
				{
					// The lock covers reading the stored notifications and relaunching, which
					// rewrites them; without it, a second message could read the list before the
					// first one saves.
					lock (notificationLock)
					{
						int type;
						// On a malformed type, the warning is logged but processing continues with
						// type 0.
						if (!int.TryParse(intent.Extras.GetString("type"), out type))
						{
							Common.MobileLogger.Warn("GcmService->OnMessage(): Malformed notification payload", intent.Extras);
						}

						var pushType = type;
						List<Notification> notifications;
						// When nothing usable is stored, null is passed, so the message shows
						// alone and starts a new stored list.
						var success = GcmNotificationHelper.GetNotifications(out notifications);

						switch ((PushNotificationType)pushType)
						{
							case PushNotificationType.InstantMessage:
								Common.MobileLogger.Info("GcmService => Received instant message");
								GcmNotificationHelper.LaunchInstantMessageNotification(context, intent.Extras, (success) ? notifications : null);
								break;

							case PushNotificationType.GroupMessage:
								Common.MobileLogger.Info("GcmService => Received group message");
								GcmNotificationHelper.LaunchGroupMessageNotification(context, intent.Extras, (success) ? notifications : null);
								break;

							case PushNotificationType.FriendRequest:
								Common.MobileLogger.Info("GcmService => Received friend request");
								GcmNotificationHelper.LaunchFriendRequestNotification(context, intent.Extras);
								break;

							case PushNotificationType.FriendConfirmation:
								Common.MobileLogger.Info("GcmService => Received friend confirmation");
								GcmNotificationHelper.LaunchFriendConfirmationNotification(context, intent.Extras);
								break;

							// Calls are only logged; no call notification is posted from here.
							case PushNotificationType.IncomingCall:
								Common.MobileLogger.Info("GcmService => Received incoming call");
								// not supported
								break;
						}
					}
				});
			}
		}

		protected override bool OnRecoverableError(Context context, string errorId)
		{
			Common.MobileLogger.Warn("GcmService->OnRecoverableError: A recoverable GCM error occurred. Error ID: " + errorId);
			// Returns true for every error ID.
			return true;
		}

		protected override void OnError(Context context, string errorId)
		{
			Common.MobileLogger.Warn("GcmService->OnError: A unrecoverable GCM error occurred. Error ID: " + errorId);
		}
	}
}
