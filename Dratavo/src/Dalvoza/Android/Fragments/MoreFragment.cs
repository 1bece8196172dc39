/*
 * Builds a profile header card above a menu list whose first row shows the signed-in user's
 * connection status. OnCreateView adds the header, binds a MoreAdapter and fills the titles
 * through UpdateList; UpdateUser then overwrites title 0 with the status and refreshes the avatar
 * and name. Subscriptions come in lifecycle pairs: call-join failures from OnCreate to OnDestroy,
 * and current-user property changes and configuration updates from OnResume to OnPause, each
 * posted onto the UI thread. Row clicks map by position to dialogs, activities or a logout
 * confirmation, and the mapping depends on whether the beta program is active.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using FFImageLoading.Views;
using Gcm.Client;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;
using Dalvoza.Android.Extensions;
using Dratavo.Voice.Client;
using Java.Util;

using Dialog = Android.App.Dialog;
using EventArgs = System.EventArgs;
// ReSharper disable UnusedMemberInSuper.Global

namespace Dalvoza.Android.Fragments
{
    public class MoreFragment : BaseFragment
    {
        private ListView _listView;

        /// <summary>
        /// Menu row texts, where index 0 is the connection status.
        /// </summary>
        private string[] _titles;
        private ImageViewAsync _avatar;
        private TextView _username;
        /// <summary>
        /// Locale captured in OnCreate and compared in OnResume to detect a change of default
        /// language.
        /// </summary>
        private Locale _currentLocale;

        public MoreFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            VoiceService.CallJoinFailed += OnCallJoinFailed;
            _currentLocale = Locale.Default;
            // Stays an empty array until OnCreateView calls UpdateList; UpdateUser writes index 0
            // and relies on that call having filled the array.
            _titles = new string[0];
        }

        public override void OnResume()
        {
            base.OnResume();
            UpdateUser();

            // When the default language differs from the one captured in OnCreate, the base
            // context's resources switch to the new locale, and the activity is finished and
            // relaunched with its own intent so it loads its strings again.
            if (!_currentLocale.Language.Equals(Locale.Default.Language))
            {
                var config = new Configuration { Locale = Locale.Default };
                Activity.BaseContext.Resources.UpdateConfiguration(config, Activity.BaseContext.Resources.DisplayMetrics);

                Activity.Finish();
                StartActivity(Activity.Intent);
            }

            // The handler is attached only while resumed; OnPause removes it again.
            if (Radium.FriendsService.CurrentUser != null)
                Radium.FriendsService.CurrentUser.PropertyChanged += OnCurrentUserPropertyChanged;

            ConfigurationManager.ConfigurationUpdated += OnConfigurationUpdated;
        }

        private void OnConfigurationUpdated(object sender, System.EventArgs args)
        {
            // UpdateList touches the adapter, so the rebuild is posted to the UI thread.
            Activity.RunOnUiThread(UpdateList);
        }

        public override void OnDestroy()
        {
            VoiceService.CallJoinFailed -= OnCallJoinFailed;
            base.OnDestroy();
        }

        public override void OnPause()
        {
            base.OnPause();

            if (Radium.FriendsService.CurrentUser != null)
                Radium.FriendsService.CurrentUser.PropertyChanged -= OnCurrentUserPropertyChanged;

            ConfigurationManager.ConfigurationUpdated -= OnConfigurationUpdated;
        }

        private void OnCurrentUserPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Activity.RunOnUiThread(UpdateUser);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentLayout, container, false);
            _listView = view.FindViewById<ListView>(Resource.Id.list_view);

            // The header is inflated against the list but not attached. AddHeaderView makes it row
            // 0, which shifts every menu row down by one, and ListView wraps the adapter, which is
            // why UpdateList and UpdateUser unwrap it through IWrapperListAdapter.
            var header = inflater.Inflate(Resource.Layout.ProfileHeader, _listView, false);
            _avatar = header.FindViewById<ImageViewAsync>(Resource.Id.avatar);
            _username = header.FindViewById<TextView>(Resource.Id.username);
            var cardBg = header.FindViewById<View>(Resource.Id.card_bg);
            cardBg.Click += OnClickViewProfile;
            _listView.AddHeaderView(header);
            _listView.Adapter = new MoreAdapter(Activity, _titles);
            _listView.ItemClick += OnClickListItem;

            UpdateList();

            return view;
        }

        private void UpdateList()
        {
            // Carries the current status text into the rebuilt array, or an empty string on the
            // first build before UpdateUser has run.
            var status = _titles.Length > 0 ? _titles[0] : string.Empty;
            // With the beta program active there are seven rows (status, join call, feedback,
            // settings, about, beta, logout); otherwise there are six, and logout takes the place
            // where beta would be.
            if (ConfigurationManager.CurrentConfiguration.IsAndroidBetaProgramActive)
            {
                _titles = new[]
                {
                    status,
                    GetString(Resource.String.JoinCallTitle),
                    GetString(Resource.String.SendFeedback),
                    GetString(Resource.String.SettingsTitle),
                    GetString(Resource.String.AboutTitle),
                    GetString(Resource.String.BetaProgramTitle),
                    GetString(Resource.String.LogoutTitle),
                };
            }
            else //limit the features here
            {
                _titles = new[]
                {
                    status,
                    GetString(Resource.String.JoinCallTitle),
                    GetString(Resource.String.SendFeedback),
                    GetString(Resource.String.SettingsTitle),
                    GetString(Resource.String.AboutTitle),
                    GetString(Resource.String.LogoutTitle),
                };
            }

            // Because the header caused the MoreAdapter to be wrapped, it is reached through
            // WrappedAdapter; the null-conditionals make this a no-op if no adapter of that type
            // is set.
            var wrapper = _listView.Adapter as IWrapperListAdapter;
            var adapter = wrapper?.WrappedAdapter as MoreAdapter;
            adapter?.UpdateTitles(_titles);
        }

        private void UpdateUser()
        {
            // With no current user, title 0, the avatar and the name keep their previous values.
            if (Radium.FriendsService.CurrentUser == null)
                return;

            _titles[0] = Radium.GetConnectionStatusDisplay(Radium.FriendsService.CurrentUser.ConnectionStatus);
            var wrapper = _listView.Adapter as IWrapperListAdapter;
            var adapter = wrapper?.WrappedAdapter as MoreAdapter;
            adapter?.UpdateTitles(_titles);

            // Loads the avatar asynchronously with a generic placeholder and a circular
            // transformation.
            _avatar.LoadImageAsync(Radium.FriendsService.CurrentUser.AvatarUrl, Resource.Mipmap.avatar_generic, PicassoExtensions.CircleTransformation);

            _username.Text = Radium.Username;
        }

        private void OnClickViewProfile(object sender, EventArgs eventArgs)
        {
            if (Radium.FriendsService.CurrentUser != null)
            {
                var profileIntent = new Intent(Activity, typeof(ProfileActivity));
                profileIntent.PutExtra("userID", Radium.FriendsService.CurrentUser.UserID);
                StartActivity(profileIntent);
            }
        }

        private void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
        {
            // The header counts as position 0, so position N shows _titles[N-1]: 1 status, 2 join
            // call, 3 feedback, 4 settings, 5 about. Position 6 is Beta Program when beta is
            // active and Logout otherwise, and position 7 exists only with beta active, where it
            // is Logout. Position 0 matches no case; the card_bg click opens the profile instead.
            switch (args.Position)
            {
                case 1: // status
                    StatusDialogFragment.NewInstance().Show(FragmentManager, "status");
                    break;
                case 2: //Join Call
                    var joinCallFragment = JoinCallDialogFragment.NewInstance();
                    // The join-call dialog is shown only while the host activity exists and is not
                    // finishing.
                    if (Activity != null && !Activity.IsFinishing)
                    {
                        joinCallFragment.Show(Activity.SupportFragmentManager, "remove");
                    }
                    break;
                case 3:
                    StartActivity(new Intent(Activity, typeof(FeedbackActivity)));
                    break;
                case 4:
                    StartActivity(new Intent(Activity, typeof(SettingsActivity)));
                    break;
                case 5:
                    StartActivity(new Intent(Activity, typeof(AboutActivity)));
                    break;
                case 6: //If beta active "Beta Program"
                    if (ConfigurationManager.CurrentConfiguration.IsAndroidBetaProgramActive)
                    {
                        StartActivity(new Intent(Activity, typeof(BetaActivity)));
                    }
                    else
                    {
                        LaunchLogoutDialog();
                    }
                    break;
                case 7: //Logout if beta is active
                    LaunchLogoutDialog();
                    break;
            }
        }

        private void OnCallJoinFailed(object sender, System.EventArgs args)
        {
            // Without a host activity there is nothing to show the alert on, so the event is
            // dropped.
            if (Activity == null)
                return;

            Activity.RunOnUiThread(() =>
            {
                AndroidUtils.Alert(Activity, Resource.String.CallNotFound_Title, Resource.String.CallNotFound_Message);
            });
        }

        private void LaunchLogoutDialog()
        {
            // Cancel only dismisses the dialog; only the positive button continues to LogOut.
            new AlertDialog.Builder(Activity)
               .SetMessage(Resource.String.logout_message)
               .SetNegativeButton(Resource.String.button_cancel, (sender, args) => ((Dialog)sender).Dismiss())
               .SetPositiveButton(Resource.String.button_logout, (sender, args) => LogOut())
               .SetCancelable(true)
               .Show();
        }

        private void LogOut()
        {
            if (Activity != null)
            {
                // Unregisters push messaging, stops listening to the current user and clears the
                // stored username on the calling thread, then runs Radium.Logout on a background
                // task.
                GcmClient.UnRegister(Activity);

                if (Radium.FriendsService.CurrentUser != null) Radium.FriendsService.CurrentUser.PropertyChanged -= OnCurrentUserPropertyChanged;

                Radium.Username = null;
                Task.Factory.StartNew(() => { Radium.Logout(); });
            }
        }
    }
}
