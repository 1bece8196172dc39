/*
 * Hosts the app's main screen: a five-page ViewPager bound to a TabLayout and toolbar, a reconnect
 * bar, and a return-to-call banner. OnCreate builds the pages from _titleResources, and the order
 * of that array fixes each tab's position, title, icon and analytics name. OnTabSelected and
 * OnResume keep the title, page, icons and page tracking in step with the selected position.
 * Browsable view links go through OpenCallLink, which turns them into an invite code for
 * VoiceService, whether they start the activity or reach it again through OnNewIntent. On the
 * first OnStart the activity either begins reconnecting in the background or opens LoginActivity,
 * and from then on HandleRadiumStateUpdated drives the bars and further login redirects from
 * connection and call states.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Dalvoza.Android.Adapters;
using System.Threading.Tasks;
using Android.Util;
using SupportFragment = Android.Support.V4.App.Fragment;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Common;
using static Common.Radium;

namespace Dalvoza.Android.Activities
{
    /// <summary>
    /// Marks this as the launcher activity, locked to portrait, and registers two browsable view
    /// intent filters so matching links open it. With SingleTop, a link that arrives while this
    /// activity is already on top goes to OnNewIntent instead of creating a second instance.
    /// </summary>
    [Activity(
        MainLauncher = true,
        Icon = "@drawable/ic_launcherx",
        Label = "@string/applicationName",
        Theme = "@style/Theme.Dratavo",
        ScreenOrientation = ScreenOrientation.Portrait,
        LaunchMode = LaunchMode.SingleTop
    )]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault },
        DataScheme = "http",
        DataHost = "invite.example"
    )]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault },
        DataScheme = "com.dratavo.dalvoza.cv"
    )]
    public class MainActivity : BaseActivity
    {
        // Title string resources in tab order. Its length sets how many tabs SetUpTabs walks, and
        // indexing it by page position gives the toolbar title for that page.
        int[] _titleResources;
        ViewPager _viewPager;
        // Stays true until the first OnStart of this instance, so the credential check and
        // reconnect run once rather than on every return to the foreground.
        bool isStartup = true;
        // Reconnect & Toolbar progress bar references
        public ProgressBar ToolbarProgressBar;
        TabLayout _tabLayout;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Main);
            // Set the toolbar
            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            _titleResources = new[]
            {
                Resource.String.title_items_messages, Resource.String.title_items_group,
                Resource.String.title_items_friends, Resource.String.title_items_activity, Resource.String.title_items_other
            };

            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            _viewPager.Adapter = new Adapters.CustomFragmentPagerAdapter(this, SupportFragmentManager, _titleResources);
            // With five pages, a limit of four keeps every page besides the visible one alive, so
            // switching tabs does not drop any page.
            _viewPager.OffscreenPageLimit = 4;

            _tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            // SetupWithViewPager creates one tab per adapter page and links tab selection to page
            // changes. TabSelected is subscribed afterwards so OnTabSelected can also update the
            // title, tracking and icons.
            _tabLayout.SetupWithViewPager(_viewPager);
            _tabLayout.TabSelected += OnTabSelected;

            _tabLayout.SetBackgroundResource(Resource.Drawable.tabs_color);
            // ReconnectBar
            Reconnect = FindViewById(Resource.Id.reconnectTextView);
            ReconnectAnimation = FindViewById<ProgressBar>(Resource.Id.reconnectAnimationBar);
            UnableToConnect = FindViewById(Resource.Id.unableToConnectTextView);

            ReturnToCall = FindViewById(Resource.Id.return_to_call);
            // The banner reopens CallActivity. Its visibility is switched by the call start and
            // hang-up states in HandleRadiumStateUpdated.
            ReturnToCall.Click += (sender, e) => StartActivity(new Intent(this, typeof(CallActivity)));

            // Set toolbar title and monitor paging
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            // Shows the title for whichever page is current once the pager is set up.
            SupportActionBar.SetTitle(_titleResources[_viewPager.CurrentItem]);
            // Handles a link that launched the activity; later links arrive through OnNewIntent.
            OpenCallLink(Intent);
        }

        /// <summary>A link opened with the app started here, or brought here on top (single top), joins its call.</summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            OpenCallLink(intent);
        }

        // Only view actions are handled. The full link text goes to
        // FriendsService.CreateCallInviteCode, and an empty result stops here. A non-empty code
        // starts VoiceService with the code and the Follow action, then CallActivity is opened
        // over this screen.
        void OpenCallLink(Intent intent)
        {
            if (intent != null)
            {
                if (global::Android.Content.Intent.ActionView.Equals(intent.Action))
                {
                    AndroidUtils.Debug("Intent.Data: " + intent.Data, false, AndroidUtils.LogType.Info);

                    global::Android.Net.Uri data = intent.Data;
                    String callCode = Common.Radium.FriendsService.CreateCallInviteCode(data.ToString());
                    AndroidUtils.Debug("callCode: " + callCode, false, AndroidUtils.LogType.Info);
                    if (callCode.Length > 0)
                    {
                        AndroidUtils.Debug("CallActivity => callCode: " + callCode, false, AndroidUtils.LogType.Info);
                        Intent serviceIntent = new Intent(this, typeof(VoiceService));
                        serviceIntent.PutExtra(VoiceService.InviteCodeIntentKey, callCode);
                        // The action enum is stored in the extra as its int value.
                        serviceIntent.PutExtra(VoiceService.VoiceServiceIntentKey, (int)VoiceServiceAction.Follow);
                        StartService(serviceIntent);
                        StartActivity(new Intent(this, typeof(CallActivity)));
                    }
                }
            }
        }

        // Users with stored credentials start reconnecting on a background task, so OnStart does
        // not wait on the network. Users without them are sent to LoginActivity, and this activity
        // stays underneath.
        protected override void OnStart()
        {
            base.OnStart();
            if (isStartup)
            {
                isStartup = false;
                if (LoginService.HasUserCredentials)
                {
                    Task.Factory.StartNewBackgroundSafe(Radium.NetworkService.StartReconnecting);
                }
                else
                {
                    StartActivity(new Intent(this, typeof(LoginActivity)));
                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Tab icons are refreshed on every resume, and the visible page is reported to page
            // tracking each time the screen comes back.
            SetUpTabs();
            TrackPage(GetSelectedTabAnalyticsName(_viewPager.CurrentItem));
        }
        // Keeps the toolbar title, pager position, page tracking and tab icons on the tab just
        // chosen. It also hides the soft keyboard, for example one left open by a search field on
        // the previous page.
        void OnTabSelected(object sender, TabLayout.TabSelectedEventArgs args)
        {
            SupportActionBar.SetTitle(_titleResources[args.Tab.Position]);
            _viewPager.SetCurrentItem(args.Tab.Position, true);
            TrackPage(GetSelectedTabAnalyticsName(args.Tab.Position));
            SetUpTabs();
            HideKeyboard();
        }

        // Page 0 is tracked as "Home" instead of its tab name. Positions 1 to 4 map through
        // GetSelectedTabName (for example, 2 gives "Friends"), and any other position gives an
        // empty string.
        string GetSelectedTabAnalyticsName(int position)
        {
            return position == 0 ? "Home" : GetSelectedTabName(position);
        }

        private string GetSelectedTabName(int position)
        {
            switch (position)
            {
                case 0:
                    return "Messages";
                case 1:
                    return "Groups";
                case 2:
                    return "Friends";
                case 3:
                    return "Activity";
                case 4:
                    return "More";
            }

            return string.Empty;
        }

        // The keyboard is hidden only when some view has focus, because the window token comes
        // from the focused view. Any exception is reported and swallowed so the tab switch still
        // completes.
        void HideKeyboard()
        {
            try
            {
                // Hide virtual keyboard
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                if (imm != null && CurrentFocus != null)
                {
                    imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                }
            }
            catch (Exception ex)
            {
                Radium.LogAndReportError(nameof(MainActivity) + " => " + nameof(HideKeyboard) + "() threw an exception", ex);
            }
        }

        // Clears each tab's text so the tabs show icons only. The selected tab gets its enabled
        // icon and the rest get their normal one; for example, with tab 2 selected, tab 2 gets
        // tab_friends_enabled and tabs 0, 1, 3 and 4 get their _normal drawables.
        void SetUpTabs()
        {
            for (int i = 0; i < _titleResources.Length; i++)
            {
                TabLayout.Tab tabAt = _tabLayout.GetTabAt(i);
                tabAt.SetText(string.Empty);
                tabAt.SetIcon(GetTabIconResource(i, i == _tabLayout.SelectedTabPosition));
            }
        }

        // Returns the plain icon for positions 0 to 4, and 0 for any other position.
        int GetTabIconResource(int position)
        {
            switch (position)
            {
                case 0:
                    return Resource.Drawable.tab_messages;
                case 1:
                    return Resource.Drawable.tab_group;
                case 2:
                    return Resource.Drawable.tab_friends;
                case 3:
                    return Resource.Drawable.tab_activity;
                case 4:
                    return Resource.Drawable.tab_other;
            }

            return 0;
        }

        // Picks the enabled or normal drawable for positions 0 to 4, and returns 0 for any other
        // position.
        int GetTabIconResource(int position, bool selected)
        {
            switch (position)
            {
                case 0:
                    return selected ? Resource.Drawable.tab_messages_enabled : Resource.Drawable.tab_messages_normal;
                case 1:
                    return selected ? Resource.Drawable.tab_group_enabled : Resource.Drawable.tab_group_normal;
                case 2:
                    return selected ? Resource.Drawable.tab_friends_enabled : Resource.Drawable.tab_friends_normal;
                case 3:
                    return selected ? Resource.Drawable.tab_activity_enabled : Resource.Drawable.tab_activity_normal;
                case 4:
                    return selected ? Resource.Drawable.tab_other_enabled : Resource.Drawable.tab_other_normal;
            }

            return 0;
        }

        protected override void HandleRadiumStateUpdated(object sender, StateUpdatedEventArgs args)
        {
            base.HandleRadiumStateUpdated(sender, args);

            // View changes are posted to the UI thread and dropped if the activity is finishing by
            // the time they run.
            RunOnUiThread(() =>
            {
                if (IsFinishing)
                {
                    return;
                }

                switch (args.State)
                {
                    case States.ConnectSucceeded:
                        UnableToConnect.Visibility = ViewStates.Gone;
                        Reconnect.Visibility = ViewStates.Gone;
                        // Once the connection succeeds, identifies the signed-in user to Xamarin
                        // Insights by user ID, with the username as the name.
                        Xamarin.Insights.Identify(Convert.ToString(Common.Radium.FriendsService.CurrentUser.UserID),"name", Common.Radium.Username);
                        break;
                    case States.Connecting:
                        UnableToConnect.Visibility = ViewStates.Gone;
                        Reconnect.Visibility = ViewStates.Visible;
                        // Tints the reconnect spinner white each time the connecting bar is shown.
                        ReconnectAnimation.IndeterminateDrawable.SetColorFilter(Resources.GetColor(Resource.Color.white), PorterDuff.Mode.SrcIn);
                        break;
                    case States.LoggedOut:
                        // Checking the current activity keeps repeated logout or failure states
                        // from stacking several LoginActivity instances.
                        if (!(BaseApp.CurrentActivity is LoginActivity))
                        {
                            StartActivity(new Intent(this, typeof(LoginActivity)));
                        }
                        break;
                    case States.ConnectFailed:
                        Reconnect.Visibility = ViewStates.Gone;
                        UnableToConnect.Visibility = ViewStates.Visible;

                        // While LoginActivity is current, nothing happens beyond showing the
                        // unable-to-connect bar.
                        if (BaseApp.CurrentActivity is LoginActivity)
                        {
                            break;
                        }

                        // Without stored credentials plus a cached session, the bar is hidden
                        // again and LoginActivity is opened. When both exist, the bar stays as the
                        // only signal.
                        if (!LoginService.HasUserCredentialsAndCachedSession)
                        {
                            UnableToConnect.Visibility = ViewStates.Gone;
                            StartActivity(new Intent(this, typeof(LoginActivity)));
                        }

                        break;
                    case States.AuthenticationFailed:
                        Reconnect.Visibility = ViewStates.Gone;
                        UnableToConnect.Visibility = ViewStates.Gone;
                        if (!(BaseApp.CurrentActivity is LoginActivity))
                        {
                            StartActivity(new Intent(this, typeof(LoginActivity)));
                        }
                        break;
                    case States.CurrentVoiceCallHangUp:
                        ReturnToCall.Visibility = ViewStates.Gone;
                        break;
                    case States.CurrentVoiceCallStart:
                        ReturnToCall.Visibility = ViewStates.Visible;
                        break;
                    default:
                        break;
                }
            });
        }
    }
}
