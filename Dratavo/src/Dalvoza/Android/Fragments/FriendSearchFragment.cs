/*
 * Runs a debounced friend search. Each query change in the SearchView placed in the options menu
 * restarts a timer, and only when the timer fires is the latest text passed to
 * FriendSearchAdapter.Search on the UI thread. NewInstance stores an optional starting query in
 * the arguments, which OnCreateOptionsMenu puts into the expanded search view. Tapping a result
 * opens a chat with a confirmed friend, shows an alert for an unavailable user, or otherwise
 * offers a friendship-request dialog.
 */
using System;
using System.Timers;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;
using Java.Lang.Reflect;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace Dalvoza.Android.Fragments
{
	public class FriendSearchFragment : BaseFragment, MenuItemCompat.IOnActionExpandListener
	{
		/// <summary>
		/// Debounce delay in milliseconds; typing faster than this keeps postponing the search.
		/// </summary>
		private const int SearchWaitTime = 125; // 125ms
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the handler
		/// posts its work to the UI thread.
		/// </summary>
		private System.Timers.Timer _searchWaitTimer;
		private ListView _listView;
		private IMenuItem _searchViewMenuItem;
		private SearchView _searchView;

		/// <summary>
		/// Latest query text, written by the text-change handler and read when the timer fires.
		/// </summary>
		private string _newText;

		public FriendSearchFragment() : base()
		{
		}

		/// <summary>
		/// With the default empty search, OnCreateOptionsMenu skips SetQuery and the view opens
		/// blank.
		/// </summary>
		public static FriendSearchFragment NewInstance(string search = "")
		{
			var f = new FriendSearchFragment();
			f.Arguments = new Bundle();
			f.Arguments.PutString("search", search);
			return f;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			HasOptionsMenu = true;

			// Set up wait timer
			_searchWaitTimer = new System.Timers.Timer();
			_searchWaitTimer.Interval = SearchWaitTime;
			_searchWaitTimer.Elapsed += OnSearchWaitTimerElapsed;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Generate the view for this screen
			View view = inflater.Inflate(Resource.Layout.FragmentFriendSearch, container, false);

			_listView = view.FindViewById<ListView>(Resource.Id.list_view);
			_listView.ItemClick += OnClickListItem;

			_listView.Adapter = new FriendSearchAdapter(Activity);
			_listView.ScrollStateChanged += OnScrollStateChanged;

			return view;
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.groups_list_menu, menu);

			_searchViewMenuItem = menu.FindItem(Resource.Id.action_search);
			_searchView = new SearchView(this.Activity);

			// Always keeps the item in the toolbar, and CollapseActionView lets the SearchView set
			// as its action view expand and collapse.
			MenuItemCompat.SetShowAsAction(_searchViewMenuItem, (int)global::Android.Views.ShowAsAction.Always | (int)global::Android.Views.ShowAsAction.CollapseActionView);
			MenuItemCompat.SetActionView(_searchViewMenuItem, _searchView);

			_searchView.SetIconifiedByDefault(false);
			_searchView.QueryTextChange += OnSearchQueryTextChange;

			var searchTextView = _searchView.FindViewById<EditText>(Resource.Id.search_src_text);
			var searchIconView = _searchView.FindViewById<ImageView>(Resource.Id.search_mag_icon);
			var searchClearView = _searchView.FindViewById<ImageView>(Resource.Id.search_close_btn);

			// Reflection sets TextView's private mCursorDrawableRes field on the search text to 0;
			// if any step throws, the text color and icon changes later in this block are skipped
			// as well, and the error is only logged.
			try
			{
				TextView textViewClazz = new TextView(Activity);
				Java.Lang.Class superClass = textViewClazz.Class;
				Field f = superClass.GetDeclaredField("mCursorDrawableRes");
				f.Accessible = true;
				f.Set(searchTextView, 0);

				searchTextView.SetTextColor(Resources.GetColor(Resource.Color.dark_text_hint));
				searchIconView.SetImageResource(Resource.Drawable.SearchIconWhite);
				searchClearView.SetImageResource(Resource.Drawable.SearchClearWhite);
			}
			catch(Exception ex)
			{
				Common.Radium.LogAndReportError("FriendSearchFragment => OnCreateOptionsMenu() - Exception with custom SearchView", ex);
			}

			// The listener is registered before expanding, so the expansion calls
			// OnMenuItemActionExpand and the search view requests focus.
			MenuItemCompat.SetOnActionExpandListener(_searchViewMenuItem, this);
			MenuItemCompat.ExpandActionView(_searchViewMenuItem);

			string searchTerm = Arguments.GetString("search");
			if(!string.IsNullOrEmpty(searchTerm))
			{
				// Submit is false, so only the text is set; the resulting text change starts the
				// debounce timer just as typing would.
				_searchView.SetQuery(searchTerm, false);
			}
		}

		private void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
		{
			var adapter = _listView.Adapter as FriendSearchAdapter;

			if(adapter != null)
			{
				Common.FindFriendResult friendInfo = adapter[args.Position];
				// A non-null contact means the user is already in the friends list; only a
				// Confirmed friendship opens the chat, and any other status does nothing.
				Common.Friend contact = Common.Radium.FriendsService.GetFriendByID(friendInfo.UserID);

				// The user is already a friend, make a chat window
				if(contact != null)
				{
					// Default to opening chats activity
					if(contact.FriendshipStatus == Dratavo.ServiceClients.Contracts.FriendshipStatus.Confirmed)
					{
						Intent intent = new Intent(Activity, typeof(ChatActivity));
						intent.PutExtra("contactID", contact.UserID.ToString());
						StartActivity(intent);
					}
				}
				else
				{
					// The user doesn't exist or is not searchable
					if(friendInfo != null && friendInfo.FriendshipAvailability != Common.FriendshipAvailability.Available)
					{
						int title = Resource.String.cant_connect_to_internet_title;
						int message = Resource.String.user_not_found_message;
						AndroidUtils.Alert(Activity, title, message);
					}
					else
					{
						RequestFriendshipDialogFragment.NewInstance(friendInfo).Show(FragmentManager, "request");
					}
				}
			}
		}

		private void OnSearchWaitTimerElapsed(object sender, ElapsedEventArgs args)
		{
			// Stop timer
			_searchWaitTimer.Stop();

			// The timer resets itself automatically by default, so it is stopped above to run one
			// search per burst of typing; Activity is null once the fragment is detached.
			if(Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					var adapter = _listView.Adapter as FriendSearchAdapter;

					if(adapter != null)
					{
						AndroidUtils.Debug("FriendSearchFragment => OnSearchWaitTimerElapsed()", false, AndroidUtils.LogType.Info);
						adapter.Search(_newText);
					}
				});
			}
		}

		public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
		}

		private void OnScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs args)
		{
			// Any scroll state change takes focus away from the search field.
			_searchView.ClearFocus();
		}

		private void OnSearchQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs args)
		{
			AndroidUtils.Debug("FriendSearchFragment => OnSearchQueryTextChanged() - Search timer reset", false, AndroidUtils.LogType.Info);

			// Restart the search timer on Query text changes
			_searchWaitTimer.Stop();
			_searchWaitTimer.Start();

			// Track the newest text
			_newText = args.NewText;
			// Leaving Handled false keeps the SearchView's own handling of the change.
			args.Handled = false;
		}

		public bool OnQueryTextSubmit(string query)
		{
			return false;
		}

		/// <summary>
		/// Returning true lets the action view collapse; the expand handler likewise returns true
		/// so expansion proceeds.
		/// </summary>
		public bool OnMenuItemActionCollapse(IMenuItem item)
		{
			return true;
		}

		public bool OnMenuItemActionExpand(IMenuItem item)
		{
			_searchView.RequestFocus();
			return true;
		}
	}
}
