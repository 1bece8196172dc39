/*
 * Shows the beta program screen: only the toolbar layout with the activity's label as its title,
 * and nothing added to its content area.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Dalvoza.Android.Activities
{
    /// <summary>The beta program's screen: its title only.</summary>
    [Activity(Label = "@string/BetaProgramTitle", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class BetaActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentViewWithToolbar(Resource.Layout.Toolbar);
        }
    }
}
