using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Dalvoza.Android.Activities
{
    /// <summary>The call settings' screen: its title only.</summary>
    [Activity(Label = "Call Settings", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class CallSettingsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.Toolbar);
        }
    }
}
