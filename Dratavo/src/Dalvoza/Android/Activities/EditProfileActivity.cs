/*
 * Shows the profile editing screen: it sets the toolbar layout as the action bar and places an
 * EditProfileFragment in the activity_content container.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Dalvoza.Android.Fragments;

namespace Dalvoza.Android.Activities
{
    [Activity(Label = "Edit Profile", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize)]
    public class EditProfileActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Toolbar);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            // The fragment is added only on a fresh start. After recreation the fragment manager
            // restores the existing fragment, and adding it again would stack a second copy.
            if (bundle == null)
            {
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.activity_content, new EditProfileFragment());
                transaction.Commit();
            }
        }
    }
}
