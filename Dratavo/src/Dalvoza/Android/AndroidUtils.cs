using System;
using Android.App;
using Android.Content;
using Android.Support.Design.Widget;
using Common;
using Dalvoza.Android.Activities;

namespace Dalvoza.Android
{
    /// <summary>
    /// Small screen helpers shared by the activities and fragments: alerts, the in-app message banner,
    /// debug logging and density conversion.
    /// </summary>
    public static class AndroidUtils
    {
        public enum LogType { Info }

        /// <summary>Shows a one-button alert; onOk runs when the user presses OK.</summary>
        public static void Alert(Context context, int title, int message, EventHandler<DialogClickEventArgs> onOk = null)
        {
            Alert(context, context.GetString(title), context.GetString(message), onOk);
        }

        public static void Alert(Context context, string title, string message, EventHandler<DialogClickEventArgs> onOk = null)
        {
            new AlertDialog.Builder(context)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton(Resource.String.ok, onOk ?? delegate { })
                .SetCancelable(false)
                .Show();
        }

        /// <summary>Writes a debug line; with log set it also goes to the app's log.</summary>
        public static void Debug(string message, bool log = false, LogType type = LogType.Info)
        {
            System.Diagnostics.Debug.WriteLine(BaseApp.DebugTag + " " + type + ": " + message);
            if (log)
                MobileLogger.Info(message);
        }

        public static int GetPixelsFromDP(int dp)
        {
            return (int)(dp * Application.Context.Resources.DisplayMetrics.Density + 0.5f);
        }

        /// <summary>
        /// The in-app banner for a message that arrives while the app is open: "title: message" on a
        /// snackbar whose action opens the chat with contactID.
        /// </summary>
        public static void SnackTime(Activity activity, string title, string message, string contactID)
        {
            activity.RunOnUiThread(() =>
            {
                var view = (activity as BaseActivity)?.ParentLayout ?? activity.FindViewById(global::Android.Resource.Id.Content);
                if (view == null)
                    return;

                Snackbar.Make(view, title + ": " + message, Snackbar.LengthLong)
                    .SetAction(Resource.String.snack_open, v =>
                    {
                        var intent = new Intent(activity, typeof(ChatActivity));
                        intent.PutExtra("contactID", contactID);
                        activity.StartActivity(intent);
                    })
                    .Show();
            });
        }
    }
}
