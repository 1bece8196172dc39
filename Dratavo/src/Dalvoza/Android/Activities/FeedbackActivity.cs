/*
 * Hosts a FeedbackFragment as the single fragment under the toolbar; the base class adds it only
 * when the screen is first created.
 */
using Android.App;
using Android.Content.PM;
using Dalvoza.Android.Fragments;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace Dalvoza.Android.Activities
{
    [Activity(Label = "@string/SendFeedback", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class FeedbackActivity : FragmentHostActivity
    {
        protected override SupportFragment CreateFragment()
        {
            return new FeedbackFragment();
        }
    }
}
