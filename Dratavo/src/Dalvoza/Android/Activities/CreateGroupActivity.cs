/*
 * Hosts a CreateGroupFragment as the single fragment under the toolbar; the base class adds it
 * only when the screen is first created.
 */
using Android.App;
using Android.Content.PM;
using Dalvoza.Android.Fragments;
using SupportFragment = Android.Support.V4.App.Fragment;

namespace Dalvoza.Android.Activities
{
    [Activity(Label = "Create Group", Icon = "@drawable/ic_launcherx", Theme = "@style/Theme.Dratavo", ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(MainActivity))]
    public class CreateGroupActivity : FragmentHostActivity
    {
        protected override SupportFragment CreateFragment()
        {
            return new CreateGroupFragment();
        }
    }
}
