/*
 * Runs when a notification is dismissed. Missing extras are ignored; otherwise, if the id stored
 * under BaseApp.KeyNotifications equals the message notification id, that saved key is cleared.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Dalvoza.Android
{
    [BroadcastReceiver]
    class NotificationDismissedBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            Bundle extras = intent.Extras;
            if (extras == null)
            {
                return;
            }

            int notificationId = extras.GetInt(BaseApp.KeyNotifications);
            if (notificationId == GcmNotificationHelper.MessageNotificationID)
            {
                Common.FileManager.WriteKey(BaseApp.KeyNotifications, null);
            }
        }
    }
}
