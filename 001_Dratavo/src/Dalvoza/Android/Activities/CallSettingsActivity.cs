using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;

namespace Dalvoza.Android.Activities
{
    /// <summary>The call settings' screen: its title only.</summary>
    [Activity(Label = "Call Settings", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class CallSettingsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Toolbar);

            SetSupportActionBar(FindViewById<Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
        }
    }
}
