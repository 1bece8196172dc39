/*
 * Hosts a profile screen for the user whose ID arrives in the "userID" intent extra. It picks the
 * friend-suggestion fragment when a "suggestion" extra is present and the plain profile fragment
 * otherwise. The activity finishes when the ID extra is missing, and again whenever a dialog that
 * reports to it is dismissed.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;

using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

using Common;
using Dalvoza.Android.Fragments;

namespace Dalvoza.Android.Activities
{
	[Activity( Icon = "@drawable/ic_launcherx",
	           Label = "",
	           Theme = "@style/Theme.Dratavo",
	           ParentActivity = typeof( MainActivity),
	           ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait) ]
	public class ProfileActivity 
		: 
		BaseActivity,
		IDialogInterfaceOnDismissListener
	{
		public ProfileActivity()
		{
		}

		protected override void OnCreate( Bundle bundle )
		{
			base.OnCreate( bundle );

			SetContentView( Resource.Layout.ProfileActivity );

			// Without a user ID nothing else is set up; the activity closes right after inflating
			// its layout.
			if( !Intent.HasExtra( "userID" ) )
			{
				Finish();
				return;
			}

			global::Android.Support.V7.Widget.Toolbar toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>( Resource.Id.ProfileToolbar );

			SetSupportActionBar( toolbar );
			this.SupportActionBar.SetDisplayHomeAsUpEnabled( true );
			this.SupportActionBar.SetHomeButtonEnabled( true );
			
			global::Android.Support.V4.App.Fragment fragment;

			int userId = Intent.GetIntExtra( "userID", 0 );

			if( Intent.HasExtra( "suggestion" ) )
			{
				fragment = FriendSuggestionProfileFragment.NewInstance( userId );
			}
			else
			{
				fragment = ProfileFragment.NewInstance( userId );
			}

			// The fragment is added only on a fresh start. On recreation the fragment manager
			// restores the earlier one, and adding again would put a second copy in the container.
			if( bundle == null )
			{
				SupportFragmentManager.BeginTransaction().Add( Resource.Id.FragmentContainer, fragment ).Commit();
			}
		}

		/// <summary>
		/// Any dialog given this activity as its dismiss listener closes the whole profile screen
		/// when dismissed.
		/// </summary>
		public void OnDismiss( IDialogInterface dialog )
		{
			Finish();
		}

	}
}
