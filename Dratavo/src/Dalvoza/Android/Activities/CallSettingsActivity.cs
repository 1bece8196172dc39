/*
 * Turns push to talk on or off with one checkbox, whose state is read from
 * Radium.ShouldUsePushToTalk and written straight back to it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Common;

namespace Dalvoza.Android.Activities
{
    /// <summary>The call settings' screen: whether calls send only while the push-to-talk button is held.</summary>
    [Activity(Label = "Call Settings", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class CallSettingsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.CallSettings);

            var pushToTalk = FindViewById<CheckBox>(Resource.Id.push_to_talk);
            pushToTalk.Checked = Radium.ShouldUsePushToTalk;
            // A Click fires only on a user tap, and by then Checked already holds the toggled
            // state, so the new value is saved at once.
            pushToTalk.Click += (sender, args) => Radium.ShouldUsePushToTalk = pushToTalk.Checked;
        }
    }
}
