/*
 * Lists the user's groups with pull-to-refresh, a loading spinner and a helper placeholder, plus a
 * menu entry that opens CreateGroupActivity. While resumed, it listens to Radium state changes.
 * Once contacts have loaded, it hides the spinner and lets the base class choose between the
 * placeholder and the list. A pull reloads contacts on a worker thread and always stops the
 * refresh animation afterwards, alerting only on failure. The fragment forwards its own Resume and
 * Pause to the adapter.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using SupportV4 = Android.Support.V4;

using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;

using Common;

namespace Dalvoza.Android.Fragments
{
    public class GroupsListFragment : ContactsFragment
    {
        LinearLayout _loadingIndicator;
        View _helperPlaceholder;
        SupportV4.Widget.SwipeRefreshLayout _swipeRefreshLayout;

        /// <summary>
        /// Reads the adapter back from the base class's list view; it is null until OnCreateView
        /// has set it.
        /// </summary>
        GroupsListAdapter Adapter
        {
            get
            {
                return ContextMenuListView.Adapter as GroupsListAdapter;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Groups, container, false);

            _swipeRefreshLayout = view.FindViewById<SupportV4.Widget.SwipeRefreshLayout>(Resource.Id.swipe_refresh_layout);
            _swipeRefreshLayout.SetColorSchemeResources(Resource.Color.dratavo_red);
            _swipeRefreshLayout.Refresh += OnRefresh;

            this.ContextMenuListView = view.FindViewById<ListView>(Resource.Id.GroupsListView);
            ContextMenuListView.Adapter = new GroupsListAdapter(this.Activity);

            _helperPlaceholder = view.FindViewById<View>(Resource.Id.HelperPlaceholder);

            _loadingIndicator = view.FindViewById<LinearLayout>(Resource.Id.LoadingIndicator);
            // Hidden by default; OnResume decides whether contacts are still loading.
            _loadingIndicator.Visibility = ViewStates.Gone;

            ProgressBar loadingCircle = _loadingIndicator.GetChildAt(0) as ProgressBar;
            if (loadingCircle != null)
            {
                // SrcIn tints the spinner's drawable with the app's red while keeping its shape.
                loadingCircle.IndeterminateDrawable.SetColorFilter(this.Resources.GetColor(Resource.Color.dratavo_red), global::Android.Graphics.PorterDuff.Mode.SrcIn);
            }

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The spinner shows only when nothing is cached and the first load hasn't finished. An
            // empty contact list after loading completes shows no spinner.
            if (Common.Radium.FriendsService.ContactsByAlpha.Count == 0 && Common.Radium.FriendsService.ContactsHaveLoaded == false)
            {
                _loadingIndicator.Visibility = ViewStates.Visible;
            }
            else
            {
                if (_loadingIndicator.Visibility == ViewStates.Visible)
                {
                    _loadingIndicator.Visibility = ViewStates.Gone;
                }
            }

            if (Adapter != null)
            {
                Adapter.Resume();
            }

            // groups made or joined while another screen was on top
            if (Radium.FriendsService.ContactsHaveLoaded)
                ShowPlaceholderOrList(_swipeRefreshLayout, _helperPlaceholder);
            // Paired with the removal in OnPause, so state events reach the fragment only while it
            // is resumed.
            Radium.StateUpdated += OnRadiumStateUpdated;
        }

        public override void OnPause()
        {
            base.OnPause();

            if (Adapter != null)
            {
                Adapter.Pause();
            }

            Radium.StateUpdated -= OnRadiumStateUpdated;
        }

        void OnRefresh(object sender, EventArgs args)
        {
            Task.Factory.StartNew(() =>
            {
                // Blocking contact reload; its result only decides whether an alert is shown.
                bool success = Common.Radium.FriendsService.GetContacts();

                if (this.Activity != null)
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        if (!success && IsAdded)
                        {
                            AndroidUtils.Alert(this.Activity, Resource.String.ErrorAlertTitle, Resource.String.ConnectionError);
                        }

                        // Runs whether or not the reload worked, so the pull spinner is always
                        // stopped.
                        _swipeRefreshLayout.Refreshing = false;
                    });
                }
            });
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.groups_menu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_create_group:
                    StartActivity(new global::Android.Content.Intent(this.Activity, typeof(CreateGroupActivity)));
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs e)
        {
            // View changes are marshalled onto the UI thread before any view is touched.
            this.Activity.RunOnUiThread(() =>
            {
                switch (e.State)
                {
                    // ContactsUpdated counts only once the initial load has finished;
                    // GetContactsCompleted always counts. Other states are ignored.
                    case Radium.States.ContactsUpdated when Radium.FriendsService.ContactsHaveLoaded:
                    case Radium.States.GetContactsCompleted:
                        // We have just completed loading our contacts.
                        if (_loadingIndicator.Visibility == ViewStates.Visible)
                        {
                            _loadingIndicator.Visibility = ViewStates.Gone;
                        }

                        ShowPlaceholderOrList(_swipeRefreshLayout, _helperPlaceholder);
                        break;
                }
            });
        }
    }
}
