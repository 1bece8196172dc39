/*
 * Hosts the registration screen. It inflates the activity layout and makes the toolbar the action
 * bar with an up button; the up button leads to the login activity. On a fresh start it adds a new
 * RegisterFragment into the registerFragment container.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Views;
using Dalvoza.Android.Fragments;
using Android.Content.Res;

namespace Dalvoza.Android.Activities
{
	[Activity(Icon = "@drawable/ic_launcherx", Label = "@string/register", Theme = "@style/Theme.Dratavo", ParentActivity = typeof(LoginActivity), ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
	public class RegisterActivity : BaseActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.ActivityRegister);

			var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.SetHomeButtonEnabled(true);

			// When the activity is rebuilt from saved state, the fragment manager restores the
			// fragment itself, so adding it again here would stack a second copy.
			if (bundle != null)
				return;

			var registerFragment = RegisterFragment.NewInstance();
			var transaction = SupportFragmentManager.BeginTransaction();
			transaction.Add(Resource.Id.registerFragment, registerFragment);
			transaction.Commit();
		}
	}
}
