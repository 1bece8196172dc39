/*
 * Shows the contact list from Common.Radium.FriendsService in the ContextMenuListView inherited
 * from ContactsFragment. A header above the list links to friend requests and friend suggestions
 * and shows their counts. OnResume shows a loading indicator until contacts have loaded, resumes
 * the adapter, refreshes the header and subscribes to Radium.StateUpdated. OnPause pauses the
 * adapter and unsubscribes, so state events are handled only while the fragment is resumed. State
 * events and pull-to-refresh both return to the UI thread before touching views, and
 * ShowPlaceholderOrList chooses between the list and the empty placeholder.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Fragments
{
	public class FriendsListFragment : ContactsFragment
	{
		public FriendsListFragment() : base()
		{
		}

		private SwipeRefreshLayout _swipeRefreshLayout;
		private LinearLayout _loadingIndicator;
		private View _helperPlaceholder;
		/// <summary>
		/// Adding a header view makes the ListView wrap its adapter in a HeaderViewListAdapter, so
		/// the FriendsListAdapter is reached through WrappedAdapter; any other adapter yields null.
		/// </summary>
		private FriendsListAdapter Adapter
		{
			get
			{
				var headerAdapter = ContextMenuListView.Adapter as global::Android.Widget.HeaderViewListAdapter;
				return (headerAdapter != null) ? headerAdapter.WrappedAdapter as FriendsListAdapter : null;
			}
		}

		// Friend retrieval stuff
		private View _friendSuggestions;
		private TextView _friendSuggestionCount;

		private View _friendRequests;
		private TextView _friendRequestCount;

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			HasOptionsMenu = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.FragmentFriendsList, container, false);

			_swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
			_swipeRefreshLayout.SetColorSchemeResources(Resource.Color.loading_bar);
			_swipeRefreshLayout.Refresh += OnRefresh;

			_helperPlaceholder = view.FindViewById(Resource.Id.helper_placeholder);

			_loadingIndicator = view.FindViewById<LinearLayout>(Resource.Id.loading_indicator);
			_loadingIndicator.Visibility = ViewStates.Gone;

			// The loading spinner is tinted only if the indicator's first child is a ProgressBar.
			var loader = _loadingIndicator.GetChildAt(0) as ProgressBar;
			if(loader != null)
			{
				loader.IndeterminateDrawable.SetColorFilter(Resources.GetColor(Resource.Color.loading_bar),
					global::Android.Graphics.PorterDuff.Mode.SrcIn);
			}

			View header = inflater.Inflate(Resource.Layout.HelperItemFriendListHeader, null, false);

			_friendSuggestions = header.FindViewById(Resource.Id.friend_suggestions);
			_friendSuggestions.Click += OnClickFriendSuggestions;
			_friendSuggestionCount = header.FindViewById<TextView>(Resource.Id.friend_suggestion_count);

			_friendRequests = header.FindViewById(Resource.Id.friend_requests);
			_friendRequests.Click += OnClickFriendRequests;
			_friendRequestCount = header.FindViewById<TextView>(Resource.Id.friend_request_count);

			ContextMenuListView = view.FindViewById<ListView>(Resource.Id.list_view);
			// The header is added before the adapter is assigned, which older Android versions
			// require for AddHeaderView.
			ContextMenuListView.AddHeaderView(header);
			ContextMenuListView.Adapter = new FriendsListAdapter(Activity);

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			// The indicator shows only while there are no contacts and loading has not finished;
			// in every other case it is hidden.
			if(Common.Radium.FriendsService.ContactsByAlpha.Count == 0 && !Common.Radium.FriendsService.ContactsHaveLoaded)
			{
				_loadingIndicator.Visibility = ViewStates.Visible;
			}
			else if(_loadingIndicator.Visibility == ViewStates.Visible)
			{
				_loadingIndicator.Visibility = ViewStates.Gone;
			}

			if(Adapter != null)
			{
				Adapter.Resume();
			}

			SetUpTopItems();
			// friends confirmed while another screen was on top
			if(Common.Radium.FriendsService.ContactsHaveLoaded)
			{
				ShowPlaceholderOrList(_swipeRefreshLayout, _helperPlaceholder);
			}
			// Subscribing on each resume is balanced by the unsubscribe in OnPause, so handlers
			// never stack up across resumes.
			Common.Radium.StateUpdated += OnRadiumStateUpdated;
		}

		public override void OnPause()
		{
			base.OnPause();

			if(Adapter != null)
			{
				Adapter.Pause();
			}

			Common.Radium.StateUpdated -= OnRadiumStateUpdated;
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.single_list_search, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch(item.ItemId)
			{
				case Resource.Id.action_search:
					Intent intent = new Intent(Activity, typeof(FriendSearchActivity));
					this.Activity.StartActivity(intent);
					return true;

				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		private void OnClickFriendRequests(object sender, EventArgs eventArgs)
		{
			Activity.StartActivity(new Intent(Activity, typeof(FriendRequestsActivity)));
		}

		private void OnClickFriendSuggestions(object sender, EventArgs eventArgs)
		{
			Activity.StartActivity(new Intent(Activity, typeof(FriendSuggestionsActivity)));
		}

		/// <summary>
		/// ContactsUpdated counts only once contacts have loaded, and it refreshes the header and
		/// the list. GetContactsCompleted refreshes the list but not the header, and
		/// FriendSuggestionsUpdated refreshes only the header. A ContactsUpdated event before
		/// loading finishes changes nothing.
		/// </summary>
		private void OnRadiumStateUpdated(object sender, Common.Radium.StateUpdatedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
			{
				bool updated = e.State == Common.Radium.States.ContactsUpdated && Common.Radium.FriendsService.ContactsHaveLoaded;
				if(updated)
				{
					SetUpTopItems();
				}
				if(updated || e.State == Common.Radium.States.GetContactsCompleted)
				{
					// Contacts are loaded, hide the loading bar
					if(_loadingIndicator.Visibility == ViewStates.Visible)
					{
						_loadingIndicator.Visibility = ViewStates.Gone;
					}

					ShowPlaceholderOrList(_swipeRefreshLayout, _helperPlaceholder);
				}
				else if(e.State == Common.Radium.States.FriendSuggestionsUpdated)
				{
					SetUpTopItems();
				}
			});
		}

		/// <summary>
		/// Pull-to-refresh reloads contacts on a background task; Activity is read once into a
		/// local, and a detached fragment skips the UI step entirely.
		/// </summary>
		private void OnRefresh(object sender, EventArgs args)
		{
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				// Invoke contact list get
				bool success = Common.Radium.FriendsService.GetContacts();

				var activity = Activity;
				if(activity == null)
				{
					return;
				}

				activity.RunOnUiThread(() =>
				{
					// The failure alert needs the fragment to still be added, but the refresh
					// spinner is stopped either way.
					if(!success && IsAdded)
					{
						AndroidUtils.Alert(activity, Resource.String.cant_connect_to_internet_title, Resource.String.cant_connect_to_internet_message);
					}

					_swipeRefreshLayout.Refreshing = false;
				});
			});
		}

		/// <summary>
		/// Each header row is shown only for a non-empty list; for example, 3 pending requests make
		/// the requests row visible with the text "3", while a null or empty list hides it.
		/// </summary>
		private void SetUpTopItems()
		{
			if(Common.Radium.FriendsService.FriendRequests != null && Common.Radium.FriendsService.FriendRequests.Count > 0)
			{
				_friendRequests.Visibility = ViewStates.Visible;
				_friendRequestCount.Text = Common.Radium.FriendsService.FriendRequests.Count.ToString();
			}
			else
			{
				_friendRequests.Visibility = ViewStates.Gone;
			}

			if(Common.Radium.FriendsService.FriendSuggestionsByAlpha != null && Common.Radium.FriendsService.FriendSuggestionsByAlpha.Count > 0)
			{
				_friendSuggestions.Visibility = ViewStates.Visible;
				_friendSuggestionCount.Text = Common.Radium.FriendsService.FriendSuggestionsByAlpha.Count.ToString();
			}
			else
			{
				_friendSuggestions.Visibility = ViewStates.Gone;
			}
		}
	}
}
