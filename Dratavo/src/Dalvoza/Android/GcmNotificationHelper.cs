/*
 * Turns push payload bundles, or ready-made Notification objects, into Android status-bar
 * notifications and keeps shown message notifications in storage. Each Launch method maps the
 * bundle's string extras onto a Notification. LaunchNotification or LaunchInboxNotification then
 * asks CreateNotificationBuilder for the shared icon, ticker, sound, vibration and tap or delete
 * intents, and posts the result through NotificationManager. Instant and group messages are
 * written under BaseApp.KeyNotifications, and GetNotifications reads that list back so the next
 * message can be merged into one inbox-style notification. Posting with an ID that is already
 * shown replaces that notification, so all messages share one slot and friend events share
 * another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Dratavo.ServiceClients.Contracts;
using Java.Lang;

namespace Dalvoza.Android
{
	class GcmNotificationHelper
	{
		/// <summary>
		/// This value is both the Notify ID and the PendingIntent request code, so instant and
		/// group messages replace each other's notification and intents; only this ID gets a delete
		/// intent.
		/// </summary>
		public const int MessageNotificationID = 1234;
		public const int OtherNotificationID = 4321;
		public const int CallNotificationID = 9999;

		public static void LaunchIncomingCallNotification(Context context, Bundle extras)
		{
			var username = string.Empty;
			var notification = new Notification
			{
				Name = context.GetString(Resource.String.incoming_call_title),
				AvatarUrl = extras.GetString("avatarUrl"),
				Timestamp = long.Parse(extras.GetString("timestamp")),
				Type = Notification.NotificationType.Push
			};

			// A friendId takes precedence over a groupID; with neither, ContactID stays unset and
			// the message is formatted with an empty name.
			if (extras.ContainsKey("friendId"))
			{
				notification.ContactID = extras.GetString("friendId");
				notification.AvatarFailedResource = Resource.Drawable.notify_default_avatar;
				username = extras.GetString("username");
			}
			else if (extras.ContainsKey("groupID"))
			{
				notification.ContactID = extras.GetString("groupID");
				username = extras.GetString("groupTitle");
			}

			string accessToken = null;
			if (extras.ContainsKey("accessToken"))
			{
				Common.MobileLogger.Info("GcmNotificationHelper => LaunchIncomingCallNotification - AccessToken received");
				accessToken = extras.GetString("accessToken");
			}

			Common.MobileLogger.Info("GcmNotificationHelper => LaunchIncomingCallNotification - InviteCode: " + extras.GetString("inviteCode"));
			var inviteCode = extras.GetString("inviteCode");

			notification.Message = string.Format(context.GetString(Resource.String.incoming_call_message), username);

			// Priority 1 is NotificationCompat's high priority, above the 0 used for message and
			// friend notifications; the invite code and token go onto the accept action rather
			// than a content intent.
			var builder = CreateNotificationBuilder(context, notification, CallNotificationID, 1, PushNotificationType.IncomingCall, null, inviteCode, accessToken);

			// The builder holds only the common parts, so each caller sets its own title and text.
			builder.SetContentTitle(notification.Name)
				.SetContentText(notification.Message);

			var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			notificationManager.Notify(CallNotificationID, builder.Build());
		}

		public static void LaunchInstantMessageNotification(Context context, Bundle extras, List<Notification> notifications)
		{
			var notification = new Notification
			{
				ContactID = extras.GetString("friendId"),
				Name = extras.GetString("username"),
				Message = extras.GetString("message"),
				AvatarUrl = extras.GetString("avatarUrl"),
				AvatarFailedResource = Resource.Drawable.notify_default_avatar,
				Timestamp = long.Parse(extras.GetString("timestamp")),
				Type = Notification.NotificationType.Push
			};

			LaunchInstantMessageNotification(context, notification, notifications);
		}

		public static void LaunchInstantMessageNotification(Context context, Notification notification, List<Notification> notifications)
		{
			// A non-null list means earlier messages are still stored, and the new one is merged
			// into the inbox view; GcmService passes null when storage held no messages, and the
			// message then shows alone.
			if (notifications != null)
			{
				LaunchInboxNotification(context, notification, notifications, MessageNotificationID, PushNotificationType.InstantMessage, 0);
			}
			else
			{
				LaunchNotification(context, notification, MessageNotificationID, PushNotificationType.InstantMessage);
			}
		}

		public static void LaunchGroupMessageNotification(Context context, Bundle extras, List<Notification> notifications)
		{
			var notification = new Notification
			{
				ContactID = extras.GetString("groupID"),
				Name = extras.GetString("groupTitle"),
				Message = extras.GetString("message"),
				AvatarUrl = extras.GetString("avatarUrl"),
				AvatarFailedResource = Resource.Drawable.notify_default_group_avatar,
				Timestamp = long.Parse(extras.GetString("timestamp")),
				Type = Notification.NotificationType.Push
			};

			LaunchGroupMessageNotification(context, notification, notifications);
		}

		public static void LaunchGroupMessageNotification(Context context, Notification notification, List<Notification> notifications)
		{
			if (notifications != null)
			{
				LaunchInboxNotification(context, notification, notifications, MessageNotificationID, PushNotificationType.GroupMessage, 0);
			}
			else
			{
				LaunchNotification(context, notification, MessageNotificationID, PushNotificationType.GroupMessage);
			}
		}

		public static void LaunchFriendRequestNotification(Context context, Bundle extras)
		{
			var username = extras.GetString("username");
			var notification = new Notification
			{
				ContactID = extras.GetString("friendId"),
				Name = username,
				Message = string.Format(context.GetString(Resource.String.friend_request_message), username),
				AvatarUrl = extras.GetString("avatarUrl"),
				AvatarFailedResource = Resource.Drawable.notify_default_avatar,
				Timestamp = long.Parse(extras.GetString("timestamp")),
				Type = Notification.NotificationType.Push
			};

			// Friend requests and confirmations share OtherNotificationID, so a newer one replaces
			// an older one, and neither is stored.
			LaunchNotification(context, notification, OtherNotificationID, PushNotificationType.FriendRequest);
		}

		public static void LaunchFriendConfirmationNotification(Context context, Bundle extras)
		{
			var username = extras.GetString("username");
			var notification = new Notification()
			{
				ContactID = extras.GetString("friendId"),
				Name = username,
				Message = string.Format(context.GetString(Resource.String.friend_confirmation_message), username),
				AvatarUrl = extras.GetString("avatarUrl"),
				AvatarFailedResource = Resource.Drawable.notify_default_avatar,
				Timestamp = long.Parse(extras.GetString("timestamp")),
				Type = Notification.NotificationType.Push
			};

			LaunchNotification(context, notification, OtherNotificationID, PushNotificationType.FriendConfirmation);
		}

		static void LaunchNotification(Context context, Notification notification, int notificationID, PushNotificationType type, int priority = 0)
		{
			var builder = CreateNotificationBuilder(context, notification, notificationID, priority, type);

			builder.SetContentTitle(notification.Name)
				.SetContentText(notification.Message);

			var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			notificationManager.Notify(notificationID, builder.Build());

			//the notification has been shown now add to list if its an IM or GROUP message
			if (type == PushNotificationType.InstantMessage || type == PushNotificationType.GroupMessage)
			{
				// Storage is overwritten with a one-element list rather than appended to, because
				// this path runs when the caller passed no list; the next message then takes the
				// inbox path.
				var onNotifications = new List<Notification>();
				onNotifications.Add(notification);

				Common.FileManager.WriteKey(BaseApp.KeyNotifications, Newtonsoft.Json.JsonConvert.SerializeObject(onNotifications));
			}
		}

		/// <summary>
		/// The passed list is changed in place: the new notification is appended before display,
		/// and the whole list, including it, is saved afterwards.
		/// </summary>
		static void LaunchInboxNotification(Context context, Notification notification, List<Notification> notifications, int notificationID, PushNotificationType type, int priority)
		{
			// Add the new notification to the collection
			notifications.Add(notification);

			// Key each notification by their ContactID in order to create
			// a collection of Notifications that can be displayed on separate lines
			var collapsedNotifications = notifications
				.OrderByDescending(n => n.Timestamp)
				.GroupBy(n => n.ContactID, (key, g) => g.First());

			// Create the notification style
			var inboxStyle = new NotificationCompat.InboxStyle();
			var message = string.Empty;
			// Sorting before GroupBy makes each contact's newest message the first in its group,
			// and GroupBy keeps first-appearance order, so contacts come newest first; e.g. A at
			// 10, B at 20, A at 30 gives lines for A (30) then B (20) and the text "A, B".
			foreach (var item in collapsedNotifications)
			{
				inboxStyle.AddLine(FormatInboxLine(item));
				message += item.Name + ", ";
			}
			// Drops the trailing ", "; the list always holds at least the new notification, so the
			// string is never empty here.
			message = message.Remove(message.Length - 2, 2);

			// Build the notification
			var builder = CreateNotificationBuilder(context, notification, notificationID, priority, type, notifications);

			// The title counts every stored message, not distinct contacts: three in the example
			// above.
			builder.SetContentTitle(notifications.Count + " new messages")
				.SetContentText(message)
				.SetStyle(inboxStyle);

			var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			notificationManager.Notify(notificationID, builder.Build());

			// This saved list is what GetNotifications returns on the next push, so it grows with
			// each merged message.
			Common.FileManager.WriteKey(BaseApp.KeyNotifications, Newtonsoft.Json.JsonConvert.SerializeObject(notifications));

			// Type only chooses the log text; the posted notification is the same for push and
			// local.
			if (notification.Type == Notification.NotificationType.Push)
			{
				AndroidUtils.Debug("Push notification: " + notification.Message + "\nSent: " + new Java.Util.Date(notification.Timestamp), false, AndroidUtils.LogType.Info);
				AndroidUtils.Debug("Received push notification", true, AndroidUtils.LogType.Info);
			}
			else
			{
				AndroidUtils.Debug("Local notification: " + notification.Message + "\nSent: " + new Java.Util.Date(notification.Timestamp), false, AndroidUtils.LogType.Info);
				AndroidUtils.Debug("Received local notification", true, AndroidUtils.LogType.Info);
			}
		}

		static NotificationCompat.Builder CreateNotificationBuilder(Context context, Notification notification, int notificationID, int priority, PushNotificationType type, List<Notification> notifications = null, string inviteCode = null, string accessToken = null)
		{
			// Sound and vibration switches are read from here, and both count as on when never
			// set.
			var preferences = PreferenceManager.GetDefaultSharedPreferences(context);

			// Common components of a notification
			var builder = new NotificationCompat.Builder(context)
				.SetTicker(FormatTickerLine(notification))
				.SetDefaults((int)NotificationDefaults.Lights)
				.SetPriority(priority)
				.SetSmallIcon(Resource.Drawable.flame_notification)
				.SetLargeIcon(GetLargeIcon(context, notification))
				.SetWhen(notification.Timestamp)
				.SetAutoCancel(true);

			// Set delete intent
			if (notificationID == MessageNotificationID)
			{
				// Only message notifications report their dismissal, through
				// NotificationDismissedBroadcastReceiver.
				builder.SetDeleteIntent(CreateOnDeleteIntent(context, notificationID));
			}

			// Create the content intent
			if (type == PushNotificationType.IncomingCall)
			{
				// Calls get only an accept action and no content intent, so tapping the
				// notification body starts no activity.
				CreateCallNotificationActions(context, notification, builder, notificationID, inviteCode, accessToken);
			}
			else
			{
				builder.SetContentIntent(CreateLaunchIntent(context, notification, notificationID, type, notifications));
			}

			// Apply user preferences for notification sound, vibration, etc...
			if (preferences.GetBoolean(Activities.SettingsActivity.PrefsKeySoundEnabled, true))
			{
				// Points at the raw notification_incoming resource through an android.resource URI
				// built from the package name.
				builder.SetSound(global::Android.Net.Uri.Parse("android.resource://" + context.PackageName + "/" + Resource.Raw.notification_incoming));
			}
			if (preferences.GetBoolean(Activities.SettingsActivity.PrefsKeyVibrationEnabled, true))
			{
				// SetDefaults replaces the earlier Lights-only value, so both flags are passed;
				// with vibration off, only Lights remains.
				builder.SetDefaults((int)(NotificationDefaults.Vibrate | NotificationDefaults.Lights));
			}
			return builder;
		}

		static void CreateCallNotificationActions(Context context, Notification notification, NotificationCompat.Builder builder, int notificationID, string inviteCode, string accessToken)
		{
			var acceptIntent = new Intent(context, typeof(IncomingCallBroadcastReceiver));
			// The notification ID travels under the BaseApp.KeyNotifications key, as in the delete
			// intent.
			acceptIntent.PutExtra(BaseApp.KeyNotifications, notificationID);
			acceptIntent.PutExtra("contactID", notification.ContactID);
			acceptIntent.PutExtra("inviteCode", inviteCode);

			// The token extra is left out when empty, so the receiver sees it as absent rather
			// than blank.
			if (!string.IsNullOrEmpty(accessToken))
			{
				acceptIntent.PutExtra("accessToken", accessToken);
			}

			// UpdateCurrent with the fixed call ID overwrites the extras of an earlier accept
			// intent, so the newest invite code is the one delivered.
			var accept = PendingIntent.GetBroadcast(context.ApplicationContext, notificationID, acceptIntent, PendingIntentFlags.UpdateCurrent);

			builder.AddAction(Resource.Drawable.ic_call_white_24dp, context.GetString(Resource.String.incoming_call_accept), accept);
		}

		static PendingIntent CreateLaunchIntent(Context context, Notification notification, int notificationID, PushNotificationType type, List<Notification> notifications = null)
		{
			var intent = new Intent();
			switch (type)
			{
				case PushNotificationType.InstantMessage:
				case PushNotificationType.GroupMessage:
					// Counts distinct ContactIDs in the list, which already holds the new
					// notification; e.g. two messages both from A open A's chat directly, while
					// messages from A and B open MainActivity.
					if (notifications != null)
					{
						var collapsedNotifications = notifications
							.GroupBy(n => n.ContactID, (key, g) => g.First());

						if (collapsedNotifications.Count() == 1)
						{
							SetChatActivityIntent(context, notification, intent);
						}
						else
						{
							SetMainActivityIntent(context, intent);
						}
					}
					else
					{
						SetChatActivityIntent(context, notification, intent);
					}
					break;
				// A confirmed friend opens that friend's chat; friend requests and any other type
				// fall to MainActivity.
				case PushNotificationType.FriendConfirmation:
					SetChatActivityIntent(context, notification, intent);
					break;
				default:
					SetMainActivityIntent(context, intent);
					break;
			}

			// UpdateCurrent with the shared request code makes the latest target and extras
			// replace those of any earlier message intent.
			return PendingIntent.GetActivity(context, notificationID, intent, PendingIntentFlags.UpdateCurrent);
		}

		static void SetMainActivityIntent(Context context, Intent intent)
		{
			intent.SetClass(context, typeof(Activities.MainActivity));
		}

		static void SetChatActivityIntent(Context context, Notification notification, Intent intent)
		{
			intent.SetClass(context, typeof(Activities.ChatActivity));
			// ClearTop brings an existing ChatActivity in the task back to the top instead of
			// stacking another one above it.
			intent.AddFlags(ActivityFlags.ClearTop);
			intent.PutExtra("contactID", notification.ContactID);
			intent.PutExtra("fromNotification", true);
		}

		static PendingIntent CreateOnDeleteIntent(Context context, int notificationID)
		{
			var intent = new Intent(context, typeof(NotificationDismissedBroadcastReceiver));
			intent.PutExtra(BaseApp.KeyNotifications, notificationID);
			// Flags 0 keeps the extras of an existing PendingIntent with the same request code;
			// its only extra is that same ID.
			return PendingIntent.GetBroadcast(context.ApplicationContext, notificationID, intent, 0);
		}

		static SpannableString FormatInboxLine(Notification notification)
		{
			var line = new SpannableString(notification.Name + " " + notification.Message);
			// Bolds exactly the characters of the name; Name must be non-null, or Length throws.
			line.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, notification.Name.Length, SpanTypes.ExclusiveExclusive);

			return line;
		}


		static string FormatTickerLine(Notification notification)
		{
			return notification.Name + " - " + notification.Message;
		}

		static Bitmap GetLargeIcon(Context context, Notification notification)
		{
			try
			{
				// Picasso's Get loads synchronously and refuses to run on the main thread, so
				// callers must be on a worker thread, as GcmService's delayed task is. Blank URLs
				// are passed as null rather than as text, and both sides are resized to the width
				// dimension, giving a square icon.
				return Squareup.Picasso.Picasso.With(context)
					.Load(string.IsNullOrWhiteSpace(notification.AvatarUrl) ? null : notification.AvatarUrl)
					.NoFade()
					.Error(notification.AvatarFailedResource)
					.ResizeDimen(Resource.Dimension.notification_large_icon_width, Resource.Dimension.notification_large_icon_width)
					.Get();
			}
			catch (System.Exception ex)
			{
				// Any failure, including a call from the main thread, falls back to the bundled
				// flame drawable.
				Common.Radium.LogAndReportError("GcmNotificationHelper => GetLargeIcon() threw an exception.Using default flame icon.", ex);
				return BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.flame);
			}
		}

		public static bool GetNotifications(out List<Notification> notifications)
		{
			// Returns true only when storage held a non-empty list; an empty list returns false
			// with that empty list, and any read or parse exception returns false with null.
			bool success = false;
			try
			{
				notifications = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Notification>>(Common.FileManager.ReadKey(BaseApp.KeyNotifications));

				// verify that notifications are available
				if (notifications != null && notifications.Count > 0)
					success = true;
			}
			catch (System.Exception ex)
			{
				Common.Radium.LogAndReportError("GcmNotificationHelper => GetNotifications() threw an exception.Unable to DeserializeObject.", ex);
				notifications = null;
			}

			return success;
		}
	}
}
