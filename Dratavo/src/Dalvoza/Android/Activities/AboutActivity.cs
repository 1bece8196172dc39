/*
 * Shows the app's name and the client version as one text line, added in code into the
 * activity_content area under the toolbar when the screen is created.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;

namespace Dalvoza.Android.Activities
{
    /// <summary>The app's name and version.</summary>
    [Activity(Label = "@string/AboutTitle", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class AboutActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.Toolbar);

            // The name and version are joined by a single space; for example, a name "App" and
            // version "1.2" give "App 1.2".
            var version = new TextView(this) { Text = GetString(Resource.String.applicationName) + " " + Radium.ClientVersion };
            FindViewById<ViewGroup>(Resource.Id.activity_content).AddView(version);
        }
    }
}
