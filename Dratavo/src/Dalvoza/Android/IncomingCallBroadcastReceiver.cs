using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Common;
using static Common.Radium;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Fragments;

namespace Dalvoza.Android
{
	[BroadcastReceiver]
	internal class IncomingCallBroadcastReceiver : BroadcastReceiver
	{
		public IncomingCallBroadcastReceiver() { }

		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Extras == null)
			{
				return;
			}

			//check if our notification
			int notificationKey = intent.Extras.GetInt(BaseApp.KeyNotifications);
			if (notificationKey != (int)NotificationType.FriendCall)
			{
				return;
			}

			//dismiss the notification
			NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
			notificationManager.Cancel(notificationKey);

			//launch VoiceService and a voice call

			//read extras and prepare for launching the service
			string contactID = intent.Extras.GetString("contactID");
			string inviteCode = intent.Extras.GetString("inviteCode");
			string accessToken = intent.Extras.ContainsKey("accessToken") ? intent.Extras.GetString("accessToken") : null;

			Contact contact = FriendsService.GetContactByID(contactID);
			if (contact == null)
			{
				MobileLogger.Warn("IncomingCallBroadcastReceiver => contact not found");
				return;
			}

			//create intent inheriting extras and our target (VoiceService)
			Intent serviceIntent = new Intent(context, typeof(VoiceService));
			serviceIntent.PutExtra(VoiceService.InviteCodeIntentKey, inviteCode);
			serviceIntent.PutExtra(VoiceService.VoiceServiceIntentKey, (int)VoiceService.VoiceServiceLaunchReason.InviteCode);

			//determine whether group or friend
			if (contact is Friend)
			{
				MobileLogger.Info("Launching VoiceService and CallActivity from friend call notification");

				//add friend extra
				serviceIntent.PutExtra(VoiceService.FriendIdIntentKey, contactID);
			}
			else if (contact is Group)
			{
				MobileLogger.Info("Launching VoiceService and CallActivity from group call notification");

				//add group extra
				serviceIntent.PutExtra(VoiceService.GroupIdIntentKey, contactID);
			}

			//start service
			context.StartService(serviceIntent);

			//start voice activity
			context.StartActivity(new Intent(context, typeof(CallActivity)).AddFlags(ActivityFlags.NewTask));
		}
	}
}
