using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;

namespace Dalvoza.Android.Activities
{
    /// <summary>The beta program's screen: its title only.</summary>
    [Activity(Label = "@string/BetaProgramTitle", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class BetaActivity : BaseActivity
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
