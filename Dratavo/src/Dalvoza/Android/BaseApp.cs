/*
 * Starts the app's shared services once and turns incoming direct and group chat messages into
 * user alerts. Initialize uses a lock-guarded flag so that only the first caller brings up crash
 * reporting, configuration, local databases, the messaging service, push registration and the
 * analytics tracker, and subscribes the two message handlers. Each handler resolves the sender or
 * group and filters through ShouldDisplayLocalNotification. It then reads the public static
 * IsInForeground and CurrentActivity fields to choose between an in-app banner from
 * AndroidUtils.SnackTime and a system notification built with GcmNotificationHelper.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Common;
using Android.Preferences;
using Dalvoza.Android.Activities;
using Android.Graphics;
using Android.Gms.Analytics;
using Android.Content;
using Android.Runtime;
using Xamarin;
using Gcm.Client;
using System.Threading.Tasks;
using ModernHttpClient;
using Newtonsoft.Json;

namespace Dalvoza.Android
{
	// Debuggable is set to false to protect Insights as per Xamarin.Insights documentation
	[Application(Debuggable = false, Icon = "@drawable/ic_launcherx", LargeHeap = true)]
	public class BaseApp : Application
	{
		/// <summary>
		/// The current resumed <see cref="Activity"/>.
		/// </summary>
		public static Activity CurrentActivity = null;

		private static bool _subscribedToNewMessages = false;

		public static string DebugTag = "--Dalvoza.Android.Debug--";
		/// <summary>
		/// Passed to GcmClient.Register only when the device has no registration yet.
		/// </summary>
		public static string[] GcmSenderIDs = new string[] { "YOUR_GCM_SENDER_ID" };
		public static string KeyGcmRegistrationID = "GcmRegistrationID";
		public static string KeyNotifications = "Notifications";
		public static string KeyDisplaySplash = "DisplaySplash";
		public static string KeyVersionNumber = "VersionNumber";
		public static int SplashLengthMillis = 5000;
		/// <summary>
		/// Stays null until Initialize has run.
		/// </summary>
		public static Tracker GATracker;
		/// <summary>
		/// Reference point in UTC for GetMillisecondsSinceEpoch.
		/// </summary>
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Starts true, so messages arriving before anything clears it are shown as in-app banners
		/// rather than system notifications.
		/// </summary>
		public static bool IsInForeground = true;
		private static bool IsInitialized = false;
		private static object InitializeLock = new object();

		public BaseApp(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		/// <summary>
		/// We don't want to initialize everything in Application.OnCreate because we can't easily
		/// retrieve OnCreate parameters from the base classes. 
		/// For example, if users session data was created from intents and deep links etc before 
		/// the app ever got initialized, we have no easy way of capturing that and re-connecting later.
		/// </summary>
		public static void Initialize()
		{
			// The flag is read and set inside the same lock, so of two concurrent callers only one
			// proceeds. The second returns at once, even if the first has not finished starting
			// up.
			lock (InitializeLock)
			{
				if (IsInitialized) return;
				IsInitialized = true;
			}

			// Subscribed before Insights.Initialize. When a pending report comes from a startup
			// crash it is purged, and Wait blocks the raising thread until the purge completes.
			Insights.HasPendingCrashReport += (sender, isStartupCrash) =>
			{
				if (isStartupCrash)
				{
					Insights.PurgePendingCrashReports().Wait();
				}
			};

			Insights.Initialize("YOUR_INSIGHTS_API_KEY", Application.Context);

			using (new SimpleTimer("BaseApp->Initialize()"))
			{
				// Captured before any start-up work but stored in Radium.AppStartTime only after
				// every step below has run.
				var startTime = DateTime.UtcNow;

				ConfigurationManager.Initialize();
				ConfigurationManager.StartNewConfigurationCheck();
				GameDatabase.Initialize();
				AvatarDatabase.Initialize();
				EmoticonDatabase.Initialize();

				// Radium.Startup is queued on the thread pool and not awaited, so the push
				// registration and subscriptions below run alongside it.
				Task.Factory.StartNew(() => Radium.Startup());

				try
				{
					GcmClient.CheckDevice(Application.Context);
					GcmClient.CheckManifest(Application.Context);

					// An unregistered device gets a new registration with the sender IDs. In the
					// other two cases the stored registration ID is copied to Radium.DeviceID.
					if (!GcmClient.IsRegistered(Application.Context))
					{
						GcmClient.Register(Application.Context, GcmSenderIDs);
					}
					else if (!GcmClient.IsRegisteredOnServer(Application.Context))
					{
						Radium.DeviceID = GcmClient.GetRegistrationId(Application.Context);
					}
					else
					{
						// Store the device registration, if it hasn't been stored already.
						Radium.DeviceID = GcmClient.GetRegistrationId(Application.Context);
					}
				}
				catch (Exception e)
				{
					// Push setup failures are logged and swallowed so the handler subscriptions
					// and the tracker are still set up.
					MobileLogger.Warn("BaseApp->OnCreate(): Registering with GCM raised an exception.", e);
				}

				// The one-time guard in Initialize keeps these handlers from being attached twice.
				Radium.FriendsService.InstantMessageReceived += HandleInstantMessageReceived;
				Radium.FriendsService.GroupMessageReceived += HandleGroupMessageReceived;

				GATracker = GoogleAnalytics.GetInstance(Application.Context).NewTracker("YOUR_GA_TRACKING_ID");

				Radium.AppStartTime = startTime;
			}
		}

		/// <summary>
		/// Fires on app-wide unhandled exceptions.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void AppDomain_CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			MobileLogger.Error("Main application crash", e.ExceptionObject);
			BugReportHelper.ReportIssue(IssueType.Other, "Automatic Crash Report");
		}

		private static void HandleInstantMessageReceived(object sender, FriendsServiceManager.InstantMessageRecievedEventArgs args)
		{
			var friend = Radium.FriendsService.GetFriendByID(args.Message.SenderID);

			// Messages from senders who are not in the friends list are dropped.
			if (friend == null)
				return;

			if (!ShouldDisplayLocalNotification(friend))
				return;

			var name = friend.DisplayName;
			var message = args.Message.Message;

			if (IsInForeground)
			{

				// Inside a chat screen, a banner appears only when the open conversation is not
				// with this sender. If the screen's ContactID is empty, nothing is shown. If the
				// open contact is not a Friend, for example a group, the banner is shown.
				var chatActivity = CurrentActivity as ChatActivity;
				if (chatActivity != null)
				{
					if (!String.IsNullOrEmpty(chatActivity.ContactID))
					{
						var current = Radium.FriendsService.GetContactByID(chatActivity.ContactID);

						var currentFriend = current as Friend;
						if (currentFriend != null)
						{
							if (currentFriend.UserID != friend.UserID)
							{
								AndroidUtils.SnackTime(chatActivity, name, message, args.Message.SenderID.ToString());
							}
						}
						else
						{
							AndroidUtils.SnackTime(chatActivity, name, message, args.Message.SenderID.ToString());
						}
					}
				}
				else if (CurrentActivity != null)
				{
					// Any other resumed screen always gets the banner. With no current activity
					// nothing is shown.
					AndroidUtils.SnackTime(CurrentActivity, name, message, args.Message.SenderID.ToString());
				}
			}
			else
			{
				// In the background, a local notification keyed by the friend's user ID is built
				// instead.
				var notification = new Notification()
				{
					ContactID = friend.UserID.ToString(),
					Name = friend.DisplayName,
					Message = message,
					AvatarUrl = friend.AvatarUrl,
					AvatarFailedResource = Resource.Drawable.ic_default_avatarx,
					Timestamp = GetMillisecondsSinceEpoch(args.Message.Timestamp),
					Type = Notification.NotificationType.Local,
				};

				List<Notification> notifications;
				// Existing notifications are passed along only when GetNotifications reports some;
				// otherwise null is passed.
				bool currentNotifications = GcmNotificationHelper.GetNotifications(out notifications);

				GcmNotificationHelper.LaunchInstantMessageNotification(Application.Context, notification,
					currentNotifications ? notifications : null);
			}
		}

		private static void HandleGroupMessageReceived(object sender, FriendsServiceManager.GroupMessageReceivedEventArgs args)
		{
			Group group;
			// Messages for a group that cannot be found are dropped.
			if (!Radium.FriendsService.GetGroupByID(args.Message.GroupID, out group)) return;

			if (!ShouldDisplayLocalNotification(group))
				return;

			string senderName;
			// The sender name falls back in order: the friend's display name, then the contact's
			// display name after the group details are loaded, then the name carried on the
			// message.
			var friend = Radium.FriendsService.GetFriendByID(args.Message.SenderID);
			if (friend == null)
			{
				group.LoadDetails(false);
				var contact = Radium.FriendsService.GetContactByID(args.Message.SenderID.ToString());
				senderName = contact == null ? args.Message.SenderName : contact.DisplayName;
			}
			else
			{
				senderName = friend.DisplayName;
			}

			var title = group.Title;
			// For example, sender "Ann" and text "hi" give "Ann: hi", shown under the group title.
			var message = string.Format("{0}: {1}", senderName, args.Message.Message);

			if (IsInForeground)
			{
				var chatActivity = CurrentActivity as ChatActivity;
				if (chatActivity != null)
				{
					if (!String.IsNullOrEmpty(chatActivity.ContactID))
					{
						var current = Radium.FriendsService.GetContactByID(chatActivity.ContactID);

						var currentGroup = current as Group;
						if (currentGroup != null)
						{
							if (currentGroup.GroupID != group.GroupID)
							{
								// Unlike the direct-message path, group banners are wrapped so
								// that a failure is logged rather than thrown into the messaging
								// service.
								try
								{
									AndroidUtils.SnackTime(chatActivity, title, message, args.Message.GroupID.ToString());
								}
								catch (Exception e)
								{
									MobileLogger.Warn("AndroidUtils.SnackTime() failed with an exception.", e);
								}
							}
						}
						else
						{
							try
							{
								AndroidUtils.SnackTime(chatActivity, title, message, args.Message.GroupID.ToString());
							}
							catch (Exception e)
							{
								MobileLogger.Warn("AndroidUtils.SnackTime() failed with an exception.", e);
							}
						}
					}
				}
				else if (CurrentActivity != null)
				{
					try
					{
						AndroidUtils.SnackTime(CurrentActivity, title, message, args.Message.GroupID.ToString());
					}
					catch (Exception e)
					{
						MobileLogger.Warn("AndroidUtils.SnackTime() failed with an exception.", e);
					}
				}
			}
			else
			{
				var notification = new Notification()
				{
					ContactID = group.GroupID.ToString(),
					Name = group.Title,
					Message = message,
					AvatarUrl = group.AvatarUrl,
					AvatarFailedResource = Resource.Drawable.ic_default_groupx,
					Timestamp = GetMillisecondsSinceEpoch(args.Message.Timestamp),
					Type = Notification.NotificationType.Local,
				};

				List<Notification> notifications;
				bool currentNotifications = GcmNotificationHelper.GetNotifications(out notifications);

				GcmNotificationHelper.LaunchGroupMessageNotification(Application.Context, notification,
					currentNotifications ? notifications : null);
			}
		}

		/// <summary>
		/// Checks the contact type and the notification preferences to determine if the user wants to recieve any notifications from this instance.
		/// </summary>
		/// <param name="contact"></param>
		/// <returns></returns>
		private static bool ShouldDisplayLocalNotification(Contact contact)
		{
			var prefManager = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
			// Contacts that are neither a Friend nor a Group fall through to the final false.
			var instantMessage = contact is Friend;
			var groupMessage = contact is Group;

			if (instantMessage)
			{
				// Both settings default to true when unset. With "all" off and "favorites" on,
				// only favourite friends notify; with both off, none do.
				var notifyAll = prefManager.GetBoolean(SettingsActivity.PrefsKeyAllFriends, true);
				var notifyFavorite = prefManager.GetBoolean(SettingsActivity.PrefsKeyFavoriteFriends, true);

				if (notifyAll)
				{
					return true;
				}

				if (notifyFavorite && (contact as Friend).IsFavorite)
				{
					return true;
				}

				return false;
			}

			if (groupMessage)
			{
				var group = contact as Group;
				if (group == null)
				{
					return false;
				}

				// A group set to Disabled never notifies, whatever the app-wide settings say.
				if (group.NotificationPreference == Dratavo.ServiceClients.Contracts.NotificationPreference.Disabled)
				{
					return false;
				}

				// Check to see if the user has disabled messages on the root channel, if so
				// these notifications don't matter even if its set at the individual channel
				// level
				if (group.IsChannel && group.RootGroup != null && group.RootGroup.NotificationPreference == Dratavo.ServiceClients.Contracts.NotificationPreference.Disabled)
				{
					return false;
				}

				// These app-wide group settings are consulted only after the group and
				// root-channel checks have passed.
				var notifyAll = prefManager.GetBoolean(SettingsActivity.PrefsKeyAllGroups, true);
				var notifyFavorite = prefManager.GetBoolean(SettingsActivity.PrefsKeyFavoriteGroups, true);

				if (notifyAll)
				{
					return true;
				}

				if (notifyFavorite && (contact as Group).IsFavorite)
				{
					return true;
				}
			}

			// Also reached by a group that passed the disable checks when "all" is off and either
			// "favorites" is off or the group is not a favourite.
			return false;
		}

		/// <summary>
		/// Converts a <see cref="DateTime"/> to a long representing milliseconds since the Epoch.
		/// </summary>
		/// <param name="currentDateTime"></param>
		/// <returns></returns>  
		private static long GetMillisecondsSinceEpoch(DateTime currentDateTime)
		{
			// The cast truncates any fractional millisecond. For example, one and a half seconds
			// after the epoch gives 1500.
			return (long) (currentDateTime - Epoch).TotalMilliseconds;
		}
	}
}
