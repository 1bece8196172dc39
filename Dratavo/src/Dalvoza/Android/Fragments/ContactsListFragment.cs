/*
 * Shows the contact list with pull-to-refresh, a loading indicator, and a toolbar search that
 * filters the list in place through ContactsListAdapter. OnCreateView wires the views.
 * OnCreateOptionsMenu builds and styles the SearchView and makes this fragment its expand/collapse
 * listener. Expanding the search reveals a "search all" button that hands the current query to
 * FriendSearchActivity. Between OnResume and OnPause the fragment listens to StateUpdated; on
 * contact updates it hides the loading indicator and rechecks whether the helper placeholder or
 * the list should show. The adapter is resumed and paused together with the fragment.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Content.Res;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Interop;
using static Common.Radium;
using Common;
using SearchView = Android.Support.V7.Widget.SearchView;

namespace Dalvoza.Android.Fragments
{
    public class ContactsListFragment : ContactsFragment, MenuItemCompat.IOnActionExpandListener
    {
        SwipeRefreshLayout _swipeRefreshLayout;
        LinearLayout _loadingIndicator;

        SearchView _searchView;
        IMenuItem _searchViewMenuItem;

        View _searchAllContainer;
        Button _searchAll;
        View _divider;

        View _helperPlaceholder;

        /// <summary>
        /// The public parameterless constructor lets the fragment manager recreate this fragment.
        /// </summary>
        public ContactsListFragment()
        {
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Informs FragmentManager that tis fragment has option menu items
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.ContactsList, container, false);
            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swiperefresh);
            _swipeRefreshLayout.SetColorSchemeResources(Resource.Color.APP_COLOR_NC_ACCENT);
            _swipeRefreshLayout.Refresh += OnRefresh;

            // Setup the list view
            ContextMenuListView = view.FindViewById<ListView>(Resource.Id.contact_list);
            // Every handler below checks the adapter type with a pattern match, so each one does
            // nothing if the list holds some other adapter.
            ContextMenuListView.Adapter = new Adapters.ContactsListAdapter(Activity);
            ContextMenuListView.ScrollStateChanged += OnListViewScrollStateChanged;

            _helperPlaceholder = view.FindViewById(Resource.Id.helper_placeholder);
            _searchAllContainer = view.FindViewById(Resource.Id.search_all_container);
            _searchAll = view.FindViewById<Button>(Resource.Id.search_all);
            _searchAll.Click += OnClickSearchAll;
            _divider = view.FindViewById(Resource.Id.divider);

            _loadingIndicator = view.FindViewById<LinearLayout>(Resource.Id.loading);
            // Starts hidden; OnResume decides whether it shows.
            _loadingIndicator.Visibility = ViewStates.Gone;
            // The first child is tinted only if it is a ProgressBar, so a different child skips
            // the tint instead of failing.
            if (_loadingIndicator.GetChildAt(0) is ProgressBar progressBar)
            {
                progressBar.IndeterminateDrawable.SetColorFilter(Resources.GetColor(Resource.Color.APP_COLOR_NC_ACCENT), PorterDuff.Mode.SrcIn);
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The indicator shows only while no contacts exist and none have loaded yet. For
            // example, a count of 0 with ContactsHaveLoaded true means the list is simply empty,
            // so the indicator stays hidden and the placeholder check takes over.
            if (FriendsService.ContactsByAlpha.Count == 0 && !FriendsService.ContactsHaveLoaded)
            {
                _loadingIndicator.Visibility = ViewStates.Visible;
            }
            else if (_loadingIndicator.Visibility == ViewStates.Visible)
            {
                _loadingIndicator.Visibility = ViewStates.Gone;
            }
            
            if (ContextMenuListView.Adapter is Adapters.ContactsListAdapter adapter)
            {
                adapter.Resume();
            }
            
            CheckShowHelper();
            // Subscribed here and removed in OnPause, so the handler runs only while the fragment
            // is resumed and is never attached twice.
            StateUpdated += OnRadiumStateUpdated;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Stops a pull-to-refresh spinner so it is not still showing when the fragment
            // returns. The refresh task itself keeps running.
            _swipeRefreshLayout.Refreshing = false;
            if (ContextMenuListView.Adapter is Adapters.ContactsListAdapter adapter)
            {
                adapter.Pause();
            }
            StateUpdated -= OnRadiumStateUpdated;
        }

        void OnRadiumStateUpdated(object sender, StateUpdatedEventArgs args)
        {
            // The thread the event arrives on is not assumed, so UI changes are posted to the
            // activity's UI thread.
            Activity.RunOnUiThread(() =>
            {
                switch (args.State)
                {
                    case States.ContactsUpdated: // a first friend or group confirmed while on screen
                    case States.GetContactsCompleted:
                        if (_loadingIndicator.Visibility == ViewStates.Visible)
                        {
                            _loadingIndicator.Visibility = ViewStates.Gone;
                        }
                        CheckShowHelper();
                        break;
                    default:
                        break;
                }
            });
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.friends_contact_list, menu);

            // Get a reference to the item and initialize the query field
            _searchViewMenuItem = menu.FindItem(Resource.Id.search);

            // Activity can be null here. In that case, or if construction throws, _searchView
            // keeps its earlier value, and the styling block below is skipped when that value is
            // null.
            try
            {
                if (Activity != null)
                {
                    _searchView = new SearchView(Activity);
                }
            }
            catch (Exception ex)
            {
                LogAndReportError(nameof(ContactsListFragment) + " => " + nameof(OnCreateOptionsMenu) + "() - " + "Exception creating SearchView", ex);
            }

            // Always shows the search item in the toolbar, collapsed to an icon until it is
            // tapped.
            MenuItemCompat.SetShowAsAction(_searchViewMenuItem, MenuItemCompat.ShowAsActionAlways | MenuItemCompat.ShowAsActionCollapseActionView);
            MenuItemCompat.SetActionView(_searchViewMenuItem, _searchView);

            if (_searchView != null)
            {
                _searchView.SetIconifiedByDefault(false); // Expand the view by default
                _searchView.QueryTextChange += OnSearchViewQueryTextChange;

                // Collection of view references
                EditText input = _searchView.FindViewById<EditText>(Resource.Id.search_src_text);
                ImageView closeButton = _searchView.FindViewById<ImageView>(Resource.Id.search_button);
                ImageView searchButton = _searchView.FindViewById<ImageView>(Resource.Id.search_close_btn);
                // The cursor change reaches the private mCursorDrawableRes field by reflection:
                // the field is looked up on TextView, from which EditText inherits it, made
                // accessible, and set to 0 on the input. If any step throws, the text color and
                // icon changes after it are skipped as well, and the error is reported.
                try
                {
                    // hide input cursor
                    TextView textView = new TextView(Activity);
                    Java.Lang.Reflect.Field mCursorDrawableRes = textView.Class.GetDeclaredField("mCursorDrawableRes");
                    mCursorDrawableRes.Accessible = true;
                    mCursorDrawableRes.Set(input, 0);
                    input.SetTextColor(Resources.GetColor(Resource.Color.white));

                    // modify search icon
                    closeButton.SetImageResource(Resource.Drawable.ic_search);

                    // modify close icon
                    searchButton.SetImageResource(Resource.Drawable.ic_x_icon);
                }
                catch (Exception ex)
                {
                    LogAndReportError(nameof(ContactsListFragment) + " => " + nameof(OnCreateOptionsMenu) + "() - " + "Exception with custom SearchView", ex);
                }
            }

            // Registered last, so expand and collapse reach OnMenuItemActionExpand and
            // OnMenuItemActionCollapse.
            MenuItemCompat.SetOnActionExpandListener(_searchViewMenuItem, this);
        }

        /// <summary>
        /// GetContacts runs on a background task. Its result is posted back only if the fragment
        /// still has an activity, and the failure alert also needs the fragment to still be added.
        /// The spinner is stopped either way.
        /// </summary>
        void OnRefresh(object sender, EventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                bool success = FriendsService.GetContacts();
                Activity?.RunOnUiThread(() =>
                {
                    if (!success && IsAdded)
                    {
                        AndroidUtils.Alert(Activity, Resource.String.MnuRefresh, Resource.String.refresh_failed);
                    }
                    _swipeRefreshLayout.Refreshing = false;
                });
            });
        }

        /// <summary>
        /// Hides the search-all row and passes the current query under the "search" extra. It then
        /// collapses the action view, which triggers OnMenuItemActionCollapse to clear the filter
        /// and hide the keyboard.
        /// </summary>
        void OnClickSearchAll(object sender, EventArgs args)
        {
            _searchAllContainer.Visibility = ViewStates.Gone;
            _divider.Visibility = ViewStates.Gone;

            Intent intent = new Intent(Activity, typeof(Activities.FriendSearchActivity));
            intent.PutExtra("search", _searchView.Query);
            Activity.StartActivity(intent);

            _searchViewMenuItem.CollapseActionView();
        }

        /// <summary>
        /// Each text change refilters the adapter. Handled is false only when the list has some
        /// other adapter, which leaves the change to the SearchView's default handling.
        /// </summary>
        void OnSearchViewQueryTextChange(object sender, SearchView.QueryTextChangeEventArgs args)
        {
            if (ContextMenuListView.Adapter is Adapters.ContactsListAdapter adapter)
            {
                adapter.Filter(args.NewText);
                args.Handled = true;
            }
            else
            {
                args.Handled = false;
            }
        }

        /// <summary>
        /// Any change in scroll state takes focus off the search field.
        /// </summary>
        void OnListViewScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs args)
        {
            if (_searchView != null)
            {
                _searchView.ClearFocus();
            }
        }

        /// <summary>
        /// Opening the search clears any old filter, focuses the field, shows the keyboard and
        /// reveals the search-all row. Returning true lets the item expand.
        /// </summary>
        public bool OnMenuItemActionExpand(IMenuItem item)
        {
            if (ContextMenuListView.Adapter is Adapters.ContactsListAdapter adapter)
            {
                adapter.Filter(string.Empty);

                _searchView.RequestFocus();
                ShowKeyboard();

                _searchAllContainer.Visibility = ViewStates.Visible;
                _divider.Visibility = ViewStates.Visible;
            }

            return true;
        }

        /// <summary>
        /// ToggleSoftInput flips the keyboard's current state, so it shows the keyboard when the
        /// keyboard is hidden.
        /// </summary>
        void ShowKeyboard()
        {
            var imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            imm?.ToggleSoftInput(0, HideSoftInputFlags.None);
        }

        /// <summary>
        /// Returning true lets the collapse go ahead once the filter and search-all row are reset
        /// and the keyboard is hidden.
        /// </summary>
        public bool OnMenuItemActionCollapse(IMenuItem item)
        {
            // Reset the filter on collapse
            if (ContextMenuListView.Adapter is Adapters.ContactsListAdapter adapter)
            {
                adapter.RemoveFilter();

                _searchAllContainer.Visibility = ViewStates.Gone;
                _divider.Visibility = ViewStates.Gone;
            }

            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            if (imm != null && Activity.CurrentFocus != null)
            {
                imm.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }

            return true;
        }

        /// <summary>
        /// Called on resume and after contact updates so that the placeholder or the list matches
        /// the current contacts.
        /// </summary>
        void CheckShowHelper()
        {
            ShowPlaceholderOrList(_swipeRefreshLayout, _helperPlaceholder);
        }
    }
}
