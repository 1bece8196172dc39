using System;
using System.Linq;
using System.Threading;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.Res;

using Newtonsoft.Json;

using Common;

using Debug = System.Diagnostics.Debug;
using Process = System.Diagnostics.Process;
using Timer = System.Timers.Timer;
using AlertDialog = Android.App.AlertDialog;

using AndroidURI = Android.Net.Uri;
using AndroidActivity = Android.App.Activity;
using AndroidDebug = Android.Util.Log;

using Newtonsoft.Json.Linq;
using System.Timers;
using System.IO;
using Java.Interop;
using System.Threading.Tasks;
using FFImageLoading;

namespace Dalvoza.Android.Activities
{
    /// <summary>
    /// Base activity for all normal activities. This activity handles things like showing the user a
    /// 'reconnecting' bar when applicable, menu options, etc.
    /// </summary>
    [Activity]
    public class BaseActivity : AppCompatActivity
    {
        public View ParentLayout;
        private static Timer backgroundTimer;
        private static volatile int backgroundTimerElapsed = 0;
        private static object backgroundTimerLock = new Object();

        /// <summary>
        /// The root of the layout that contains the reconnecting bar.
        /// </summary>
        public View Reconnect;
        /// <summary>
        /// Unused, basically. This was another bar that displayed when the user was unable to connect for
        /// some reason. The problem is that it was too large and took up a lot of room on the phone's screen.
        /// </summary>
        public View UnableToConnect;
        /// <summary>
        /// A bar drawn onto the screen that displays when the user is in a call. Clicking it will return the
        /// user to the active call.
        /// </summary>
        public View ReturnToCall;
        /// <summary>
        /// A small circle that rotates indicating that it is working on reconnecting. 
        /// </summary>
        public ProgressBar ReconnectAnimation;
        private AlertDialog forceUpgradeDialog;

        protected override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            BaseApp.Initialize();

            Radium.StateUpdated += HandleRadiumStateUpdated;
            ConfigurationManager.ConfigurationUpdated += OnConfigurationUpdated;

            // only need to create this timer once for the application
            if (backgroundTimer == null)
            {
                lock (backgroundTimerLock)
                {
                    backgroundTimer = new Timer();
                    backgroundTimer.Interval = 1000;

                    backgroundTimer.Elapsed += (sender, e) =>
                    {
                        backgroundTimerElapsed++;

                        if (backgroundTimerElapsed == 3)
                        {
                            MobileLogger.Info ("Entering background", null);
                            Radium.AppIsInBackground = true;
                            // perform various clean-up actions to free resources
                            ConfigurationManager.StopNewConfigurationCheck();
                            Radium.DisconnectFromFriendsNotificationClient();
                        }
                    };
                }
            }

            // prompt user that a new version is available if needed
            if (Radium.ShouldShowNewVersionPrompt)
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                AlertDialog dialog = builder.SetTitle(Resource.String.new_version_title)
                                            .SetMessage(Resource.String.new_version_message)
                                            .SetNegativeButton(Resource.String.market, delegate
                {
                    try
                    {
                        AndroidURI marketUri = AndroidURI.Parse(
                            "market://play.google.com/store/apps/details?id=com.example.voicechat");
                        Intent marketIntent = new Intent(Intent.ActionView, marketUri);
                        marketIntent.AddCategory(Intent.CategoryBrowsable);
                        StartActivity(marketIntent);
                    }
                    catch
                    {
                        // Android.Net.Uri.Parse can throw here, so we catch it and open play
                        // using a browser instead.

                        AndroidURI playUri = AndroidURI.Parse(
                            "https://play.google.com/store/apps/details?id=com.example.voicechat");
                        Intent playIntent = new Intent(Intent.ActionView, playUri);
                        playIntent.AddCategory(Intent.CategoryBrowsable);
                        StartActivity(playIntent);
                    }
                })
                                            .SetPositiveButton(Resource.String.cancel, delegate { })
                                            .SetCancelable(false)
                                            .Create();
                dialog.Show();
            }
        }
        
        /// <summary>Shows the layout and makes its toolbar the action bar, with the up button.</summary>
        protected void SetContentViewWithToolbar (int layoutResID)
        {
            SetContentView (layoutResID);
            SetSupportActionBar (FindViewById<global::Android.Support.V7.Widget.Toolbar> (Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled (true);
            SupportActionBar.SetHomeButtonEnabled (true);
        }

        protected virtual void HandleRadiumStateUpdated (object sender, Radium.StateUpdatedEventArgs args)
        {
        }

        // a new configuration can lower the minimum version the force upgrade dialog was shown for
        private void OnConfigurationUpdated (object sender, EventArgs args)
        {
            RunOnUiThread(() => { if (forceUpgradeDialog != null && !ConfigurationManager.ShouldForceUpgrade) forceUpgradeDialog.Dismiss(); });
        }

        protected override void OnStart ()
        {
            base.OnStart();

            // chat activity is unique, it does it's job and quits
            // any other activity that extends this should have a reconnect bar at the top to display when reconnecting.
            if (this is ChatActivity)
            {
                // do nothing
            }
            else
            {
                ParentLayout = FindViewById (Resource.Id.main);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            using (new SimpleTimer("BaseActivity->OnResume()"))
            {
			
                backgroundTimer.Stop();

                // show force upgrade dialog if required
                if (ConfigurationManager.ShouldForceUpgrade)
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(this);
                    AlertDialog dialog = builder.SetTitle(Resource.String.force_download_title)
                                           .SetMessage(Resource.String.force_download_message)
                                           .SetNegativeButton(Resource.String.force_download,
                                          delegate
                        {
                            try
                            {
                                AndroidURI marketUri = AndroidURI.Parse(
                                    "market://play.google.com/store/apps/details?id=com.example.voicechat");
                                Intent marketIntent = new Intent(Intent.ActionView, marketUri);
                                marketIntent.AddCategory(Intent.CategoryBrowsable);
                                StartActivity(marketIntent);
                            }
                            catch
                            {
                                // Android.Net.Uri.Parse can throw here, so we catch it and open play
                                // using a browser instead.

                                AndroidURI playUri = AndroidURI.Parse(
                                    "https://play.google.com/store/apps/details?id=com.example.voicechat");
                                Intent playIntent = new Intent(Intent.ActionView, playUri);
                                playIntent.AddCategory(Intent.CategoryBrowsable);
                                StartActivity(playIntent);
                            }
                        })
                                           .SetCancelable(false)
                                           .Create();
                    dialog.Show();
                    forceUpgradeDialog = dialog;
                }

                BaseApp.IsInForeground = true;
                BaseApp.CurrentActivity = this;

                // clear previous notifications
                CancelPreviousNotifications ();

                // handle voice calls - notifications
                Dratavo.ServiceClients.FriendsNotificationService.CallNotificationReceived += FriendsNotificationService_CallNotificationReceived;

                // perform various activities when app is being resumed from the background
                if (Radium.AppIsInBackground)
                {

                    Radium.AppIsInBackground = false;

                    // start listening for DND and forced upgrades
                    ConfigurationManager.StartNewConfigurationCheck();

                    if (!(this is LoginActivity) && !Radium.IsConnected)
                        Task.Factory.StartNewBackgroundSafe(Radium.NetworkService.StartReconnecting);
                }

                if (this is MainActivity)
                {
                    //do nothing.  Handling by default.
                }
                else
                {
                    //Default the page and trigger the refresh.
                    TrackPage(null);
                }
            }
        }
        

        protected override void OnPause ()
        {
            base.OnPause();

            using (new SimpleTimer("BaseActivity->OnPause()"))
            {
                // start timer while app is in background. after 3 seconds, consider the app to be "in the background"
                backgroundTimerElapsed = 0;
                backgroundTimer.Start();
                BaseApp.IsInForeground = false;

                Dratavo.ServiceClients.FriendsNotificationService.CallNotificationReceived -= FriendsNotificationService_CallNotificationReceived;

                ClearActivityReference();
            }
        }

        void FriendsNotificationService_CallNotificationReceived (object sender, Dratavo.ServiceClients.FriendsNotificationService.CallNotificationReceivedEventArgs e)
        {
            AndroidUtils.Debug("OnVoiceInvitation => call id: " + e.Contract.CallID, false, AndroidUtils.LogType.Info);

            var intent = new Intent(this, typeof(IncomingCallActivity));
            intent.PutExtra(VoiceService.CallNotificationIntentKey, JsonConvert.SerializeObject(e.Contract));
            StartActivity(intent);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Radium.StateUpdated -= HandleRadiumStateUpdated;
            ConfigurationManager.ConfigurationUpdated -= OnConfigurationUpdated;
			
            ClearActivityReference();
        }

        private void ClearActivityReference()
        {
            AndroidActivity activity = BaseApp.CurrentActivity;

            if (activity != null && activity.Equals(this))
                BaseApp.CurrentActivity = null;
        }

        /// <summary>
        /// Cancel previous notifications and settings in the notification dictionary that we will repopulate with new notifications.
        /// </summary>
        private void CancelPreviousNotifications()
        {
            // ANDROID SPECIFIC
            NotificationManager nManager = (NotificationManager)GetSystemService(Context.NotificationService);
            nManager.CancelAll();

            FileManager.WriteKey(BaseApp.KeyNotifications, null);
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            SetLocale();
        }

        /// <summary>
        /// Set the current language.
        /// </summary>
        public void SetLocale()
        {
            // get user settings for language settings
            string lang = FileManager.ReadKey(SettingsActivity.PrefsKeyLanguage);

            // default to device language
            if (string.IsNullOrEmpty(lang))
            {
                lang = Java.Util.Locale.Default.ToString();
            }

            string appLocale = lang.Replace("_", "-");
            string[] locParts = appLocale.Split(new[] { '-' }, 2);
            Java.Util.Locale locale = new Java.Util.Locale(locParts[0], (locParts.Length < 2 ? "" : locParts[1]));

            Java.Util.Locale.Default = locale;
            var appConfig = new Configuration { Locale = locale };
            Resources.UpdateConfiguration(appConfig, Resources.DisplayMetrics);
        }

        /// <summary>
        /// Track the Google Analytics page view in the Activity's OnResume()
        /// </summary>
        /// <param name="name">Page name.</param>
        public void TrackPage(string name)
        {
            try
            {
                var trackUser = true;

                name = name ?? "";

                if (this is AboutActivity)
                {
                    name = "About";
                }
                else if (this is ChatActivity)
                {

                    Guid parsedID;
                    name = Guid.TryParse(((ChatActivity)this).ContactID, out parsedID)
                        ? "Conversation/Group"
                        : "Conversation/Friend";
                }
                else if (this is CreateGroupActivity)
                {
                    name = "Create/Edit Group";
                }
                else if (this is EditProfileActivity)
                {
                    name = "Edit Profile";
                }
                else if (this is FeedbackActivity)
                {
                    name = "Report Bug";
                }
                else if (this is FriendRequestsActivity)
                {
                    name = "Friend Requests";
                }
                else if (this is FriendSearchActivity)
                {
                    name = "Find Friends";
                }
                else if (this is FriendSuggestionsActivity)
                {
                    name = "Friend Suggestions";
                }
                else if (this is GroupAddFriendActivity)
                {
                    name = "Group Add Friend";
                }
                else if (this is GroupMembersActivity)
                {
                    name = "Group Members";
                }
                else if (this is LoginActivity)
                {
                    name = "Login";
                    trackUser = false;
                }
                else if (this is ProfileActivity)
                {
                    name = "User Profile";
                }
                else if (this is RegisterActivity)
                {
                    name = "Register";
                    trackUser = false;
                }
                else if (this is CallActivity)
                {
                    name = ((CallActivity)this).Contact is Friend ? "Call/Friend" : "Call/Group";
                }
                else if (this is IncomingCallActivity)
                {
                    name = "Incoming Call";
                }
                else if (this is CallSettingsActivity)
                {
                    name = "Call Settings";
                }
                else if (this is BetaActivity)
                {
                    name = "Beta";
                }

                BaseApp.GATracker.SetScreenName(name);

                AndroidUtils.Debug("Viewing " + name, true, AndroidUtils.LogType.Info);

                //Use a raw key-value to prevent the Insight wrapper from appending app version to the GA SDK version string.
                var screenView = new global::Android.Gms.Analytics.HitBuilders.ScreenViewBuilder().Build();
                var parameters = screenView.Keys.ToDictionary(key => key,
                                                              key => screenView [key]);

                //Set the User ID
                if (trackUser && Radium.FriendsService.CurrentUser != null)
                {
                    BaseApp.GATracker.Set("&uid", $"{Radium.FriendsService.CurrentUser.Username} - {Radium.FriendsService.CurrentUser.UserID}");
                }

                BaseApp.GATracker.Send(parameters);
            }
            catch (Exception e)
            {
                Radium.LogAndReportError("BaseActivity => TrackPage() threw an exception", e);
            }
        }
    }
}
