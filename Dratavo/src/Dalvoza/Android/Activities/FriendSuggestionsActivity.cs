/*
 * Shows friend suggestions: it sets up the toolbar with an up button, names MainActivity as the
 * parent activity, and places a FriendSuggestionsListFragment in the activity_content container.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Dalvoza.Android.Fragments;

namespace Dalvoza.Android.Activities
{
    [Activity(Label = "@string/friendSuggestionsTitle", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class FriendSuggestionsActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Toolbar);

            // Setup toolbar
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            // Shows the up arrow and makes the home button clickable; the ParentActivity attribute
            // names MainActivity as the up target.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);

            // A null bundle means a fresh start; on recreation the restored fragment is reused
            // instead of adding a duplicate.
            if (bundle == null)
            {
                var friends = new FriendSuggestionsListFragment();
                var transaction = SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.activity_content, friends);
                transaction.Commit();
            }
        }
    }
}
