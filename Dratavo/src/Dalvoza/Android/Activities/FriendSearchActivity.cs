/*
 * Hosts the friend search fragment, seeded with the "search" extra; a missing extra becomes an
 * empty string, so the fragment never receives null.
 */
using Android.App;
using Android.Content.PM;
using Dalvoza.Android.Fragments;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace Dalvoza.Android.Activities
{
    [Activity(Label = "Find Friends", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class FriendSearchActivity : FragmentHostActivity
    {
        protected override SupportFragment CreateFragment()
        {
            return FriendSearchFragment.NewInstance(Intent.GetStringExtra("search") ?? string.Empty);
        }
    }
}
