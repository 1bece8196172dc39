/*
 * Shows the notifications list inside a pull-to-refresh layout and opens ProfileActivity for a
 * tapped row. OnResume and OnPause pair the adapter's Resume and Pause with the fragment's own
 * Radium.StateUpdated subscription, which only hides the loading indicator on
 * GetContactsCompleted. A pull refresh calls FriendsService.GetContacts on a worker task. It then
 * stops the spinner on the UI thread and alerts when the call returned false.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Dalvoza.Android.Activities;
using SwipeRefreshLayout = Android.Support.V4.Widget.SwipeRefreshLayout;

using Common;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Fragments
{
	public class NotificationsListFragment : BaseFragment, SwipeRefreshLayout.IOnRefreshListener
	{
		SwipeRefreshLayout _swipeRefreshLayout;
		ListView           _listView;
		LinearLayout       _loadingIndicator;

		public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
		{
			View view = inflater.Inflate( Resource.Layout.NotificationsListFragment, container, false );
			
			_swipeRefreshLayout = view.FindViewById<global::Android.Support.V4.Widget.SwipeRefreshLayout>( Resource.Id.RefreshLayout );
			_swipeRefreshLayout.SetOnRefreshListener( this );
			_swipeRefreshLayout.SetColorSchemeResources( Resource.Color.theme_accent_2 );

			_listView        = view.FindViewById<ListView>( Resource.Id.listView );
			_listView.ItemClick += OnClickListItem;
			// The adapter holds the host activity for its UI-thread calls. It holds no data until
			// OnResume calls its Resume.
			_listView.Adapter = new NotificationsListAdapter( Activity );
			
			_loadingIndicator = view.FindViewById<LinearLayout>( Resource.Id.loading_indicator );
			// Hidden at first; OnResume decides whether to show it.
			_loadingIndicator.Visibility = ViewStates.Gone;

			ProgressBar progressBarView = _loadingIndicator.GetChildAt(0) as ProgressBar;
			if( progressBarView != null )
			{
				// Tints the first child only when it is a ProgressBar. SrcIn replaces the
				// spinner's colours with the accent colour.
				progressBarView.IndeterminateDrawable.SetColorFilter( Resources.GetColor( Resource.Color.theme_accent_2 ), PorterDuff.Mode.SrcIn );
			}

			RegisterForContextMenu( _listView );

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			// Shown only when there are no contacts and none have loaded. A count of 0 with
			// contacts already loaded hides it instead.
			if( Radium.FriendsService.ContactsByAlpha.Count == 0 && !Radium.FriendsService.ContactsHaveLoaded )
			{
				_loadingIndicator.Visibility = ViewStates.Visible;
			}
			else if( _loadingIndicator.Visibility == ViewStates.Visible )
			{
				_loadingIndicator.Visibility = ViewStates.Gone;
			}

			NotificationsListAdapter adapter = _listView.Adapter as NotificationsListAdapter;
			if( adapter != null )
			{
				adapter.Resume();
			}

			// This is paired with the removal in OnPause, as is the adapter's subscription made
			// through Resume.
			Radium.StateUpdated += OnRadiumStateUpdated;
		}
		
		
		public override void OnPause()
		{
			base.OnPause();

			NotificationsListAdapter adapter = _listView.Adapter as NotificationsListAdapter;
			if( adapter != null )
			{
				adapter.Pause();
			}

			Radium.StateUpdated -= OnRadiumStateUpdated;
		}

		private void OnRadiumStateUpdated( object sender, Radium.StateUpdatedEventArgs args )
		{
			Activity.RunOnUiThread( () =>
			                        {
				                        var state = args.State;
				                        switch( state )
				                        {
					                        case Radium.States.GetContactsCompleted:
							                        if (_loadingIndicator.Visibility == ViewStates.Visible)
							                        {
								                        _loadingIndicator.Visibility = ViewStates.Gone;
							                        }
						                        break;
					                        default:
						                        // Every state except GetContactsCompleted leaves the
						                        // view untouched.
						                        return;
				                        }
			                        } );
		}

		
		public void OnRefresh()
		{
			// The activity is read once, on the UI thread, and the worker's callback posts back
			// through that same reference.
			var activity = Activity;
			System.Threading.Tasks.Task.Factory.StartNew( 
				() =>
					{
						bool success = Radium.FriendsService.GetContacts();

						activity.RunOnUiThread( () =>
						                        {
							                        // The alert is skipped once the fragment is no
							                        // longer added. The spinner is reset in every case
							                        // so it stops after a failure too.
							                        if( !success && IsAdded )
							                        {
								                        AndroidUtils.Alert( activity, Resource.String.profile_contacts_title
								                        ,  Resource.String.profile_contacts_failed_to_load, null );
							                        }

							                        _swipeRefreshLayout.Refreshing = false;
						                        } );
					} );
		}


		private void OnClickListItem( object sender, AdapterView.ItemClickEventArgs args )
		{
			NotificationsListAdapter adapter = _listView.Adapter as NotificationsListAdapter;

			if (adapter == null)
			{
				return;
			}

			// The indexer returns null only for a negative position, and that case opens nothing.
			Friend friend = adapter[args.Position];
			if (friend == null)
			{
				return;
			}

			Intent intent = new Intent(Activity, typeof(ProfileActivity));
			// Only "userID" is passed, without "suggestion", so ProfileActivity shows the plain
			// profile fragment.
			intent.PutExtra("userID", friend.UserID);
			StartActivity(intent);

		}
	}
}
