/*
 * Edits the current user's profile. Fields are prefilled from FriendsService.CurrentUser, and the
 * submit menu item sends a ChangeProfileRequest on a worker thread, finishing the activity on
 * success or showing an alert on failure. Countries are shown as sorted names and mapped back to a
 * code on selection. A grid of avatars slides in and out by animating the swipe-refresh layout's
 * vertical translation, and pulling to refresh reloads the avatar database and the grid; the
 * chosen avatar URL is held locally and only sent with the request.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using Dalvoza.Android.Adapters;
using Dalvoza.Android.Extensions;
using Java.Lang;
using String = Java.Lang.String;

namespace Dalvoza.Android.Fragments
{
    public class EditProfileFragment : BaseFragment, SwipeRefreshLayout.IOnRefreshListener
    {
        private ImageView _avatar;
        private string _avatarUrl;
        private EditText _realName;
        private EditText _state;
        private EditText _city;
        private EditText _bio;
        private Spinner _country;
        /// <summary>
        /// Set only by the spinner's ItemSelected handler; it is null until a selection event
        /// fires.
        /// </summary>
        private string _countryCode;
        private SwipeRefreshLayout _swipeRefreshLayout;
        private GridView _avatarGrid;
        private AvatarGridAdapter _avatarGridAdapter;
        /// <summary>
        /// Tracks whether the avatar grid is shown, so the change-image button can toggle it.
        /// </summary>
        private bool _avatarGridOpen;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            // Initializes the avatar database only when it has no avatars yet.
            if (AvatarDatabase.Instance.AllAvatars.Count == 0)
            {
                AvatarDatabase.Initialize();
                AndroidUtils.Debug("EditProfileFragment => AvatarDatabase.Initialize()");
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentEditProfile, container, false);

            _swipeRefreshLayout = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipelayout);
            _swipeRefreshLayout.SetOnRefreshListener(this);
            _swipeRefreshLayout.SetColorSchemeResources(Resource.Color.cabernet);

            _avatar = view.FindViewById<ImageView>(Resource.Id.avatar);
            _realName = view.FindViewById<FontedEditText>(Resource.Id.notification_realname_text);
            _state = view.FindViewById<FontedEditText>(Resource.Id.notification_state_text);
            _city = view.FindViewById<FontedEditText>(Resource.Id.notification_city_text);
            _bio = view.FindViewById<FontedEditText>(Resource.Id.notification_bio_text);
            _country = view.FindViewById<Spinner>(Resource.Id.notification_country_list);

            // The current avatar URL is the starting value; picking a grid item replaces it before
            // submit.
            _avatarUrl = Radium.FriendsService.CurrentUser.AvatarUrl;

            _realName.Text = Radium.FriendsService.CurrentUser.Name;
            _state.Text = Radium.FriendsService.CurrentUser.State;
            _city.Text = Radium.FriendsService.CurrentUser.City;
            _bio.Text = Radium.FriendsService.CurrentUser.AboutMe;

            // Setup country spinner
            var countryList = Constants.CountryCodeDictionary.Values.ToList();
            // Sorted alphabetically, so spinner positions follow name order, not the dictionary's
            // order.
            countryList.Sort();
            _country.Adapter = new ArrayAdapter(Activity, Resource.Layout.SimpleSpinnerDropDownItemFont, countryList);

            if (Radium.FriendsService.CurrentUser.CountryCode != null)
            {
                string countryName;
                // An unknown code leaves the spinner at its default position.
                if (Constants.CountryCodeDictionary.TryGetValue(Radium.FriendsService.CurrentUser.CountryCode, out countryName))
                {
                    // The name came from the dictionary values, so IndexOf finds it in the list.
                    var spinnerPosition = countryList.IndexOf(countryName);
                    _country.SetSelection(spinnerPosition);
                }
            }

            _country.ItemSelected += (sender, e) =>
            {
                // Reverse lookup: the selected position gives a name in the sorted list, and the
                // first dictionary entry with that value supplies the code. If two codes shared a
                // name, the first would win.
                _countryCode = Constants.CountryCodeDictionary.FirstOrDefault(x => x.Value == countryList[e.Position]).Key;
            };

            UpdateAvatar();

            _avatarGrid = view.FindViewById<GridView>(Resource.Id.notification_set_avatar_grid);
            // The adapter is kept so OnRefresh and item clicks can reach it.
            _avatarGrid.Adapter = _avatarGridAdapter = new AvatarGridAdapter(Activity);
            _avatarGrid.ItemClick += OnAvatarGridItemClick;

            var avatarChangeButton = view.FindViewById(Resource.Id.notification_change_image);
            avatarChangeButton.Click += OnChangeAvatarClick;
            return view;
        }

        public void OnRefresh()
        {
            // Reinitializes the avatar database on a worker thread. If the fragment has been
            // detached in the meantime, Activity is null and the UI update is skipped.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                AvatarDatabase.Initialize();
                var activity = Activity;
                if (activity == null)
                {
                    return;
                }
                activity.RunOnUiThread(() =>
                {

                    // Stops the refresh spinner and reloads the grid from the database.
                    _swipeRefreshLayout.Refreshing = false;
                    _avatarGridAdapter.Update();
                });
            });
        }

        private void OpenAvatarView()
        {
            // The animation runs only above Gingerbread MR1; on older versions only the flag
            // changes.
            if (global::Android.OS.Build.VERSION.SdkInt > global::Android.OS.BuildVersionCodes.GingerbreadMr1)
            {
                // A translation of 0 puts the layout back at its laid-out position, showing it.
                _swipeRefreshLayout.Animate().TranslationY(0).SetDuration(250);
            }
            _avatarGridOpen = true;
        }

        private void CloseAvatarView()
        {
            if (global::Android.OS.Build.VERSION.SdkInt > global::Android.OS.BuildVersionCodes.GingerbreadMr1)
            {
                // Moves the layout up by its own height, out of view.
                _swipeRefreshLayout.Animate().TranslationY(-_swipeRefreshLayout.Height).SetDuration(250);
            }
            _avatarGridOpen = false;
        }

        private void UpdateAvatar()
        {
            _avatar.RoundedFit(_avatarUrl, Resource.Color.mineshaft);
        }

        private void OnAvatarGridItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            // Stores the full-size URL of the picked avatar; it is shown at once but only saved on
            // submit.
            _avatarUrl = _avatarGridAdapter[args.Position].FullUrl;
            UpdateAvatar();
            CloseAvatarView();
        }

        private void OnChangeAvatarClick(object sender, EventArgs eventArgs)
        {
            // Hides the soft keyboard, then toggles the grid based on _avatarGridOpen.
            HideKeyboard();
            if (_avatarGridOpen)
            {
                CloseAvatarView();
            }
            else
            {
                OpenAvatarView();
            }
        }

        private void HideKeyboard()
        {
            InputMethodManager inputManager = (InputMethodManager)Activity.GetSystemService(global::Android.Content.Context.InputMethodService);
            // Nothing is hidden when no view has focus, since the window token comes from the
            // focused view.
            if (inputManager != null && Activity.CurrentFocus != null)
            {
                inputManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            if (global::Android.OS.Build.VERSION.SdkInt > global::Android.OS.BuildVersionCodes.GingerbreadMr1)
            {
                // Height reads 0 until the view is laid out, so the hide is posted 100 ms later to
                // start the layout shifted up by its full height.
                new Handler().PostDelayed(
                    new Runnable(() =>
                    {
                        _swipeRefreshLayout.TranslationY = -_swipeRefreshLayout.Height;
                    }), 100);
            }
            // Subscribed here and removed in OnPause, so the handler is attached only while the
            // fragment is resumed.
            Radium.StateUpdated += OnRadiumStateUpdated;
        }

        public override void OnPause()
        {
            base.OnPause();
            Radium.StateUpdated -= OnRadiumStateUpdated;
        }

        private void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.EditProfileScreenMenu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.edit_menu_submit:
                    // Field values are read here on the UI thread, before the worker task starts.
                    var request = new ChangeProfileRequest
                    {
                        AboutMe = _bio.Text,
                        City = _city.Text,
                        CountryCode = _countryCode,
                        Name = _realName.Text,
                        State = _state.Text,
                        AvatarUrl = _avatarUrl
                    };
                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        var success = Radium.FriendsService.ChangeProfile(request);
                        // Activity is null if the fragment was detached while the request ran; the
                        // result is then dropped.
                        if (Activity != null)
                        {
                            Activity.RunOnUiThread(() =>
                            {
                                // UI thread 
                                if (!success)
                                {
                                    // Alert
                                    AndroidUtils.Alert(Activity, Resource.String.editProfileErrorTitle, Resource.String.editProfileErrorDescription, null);
                                }
                                else
                                {
                                    Activity.Finish();
                                }
                            });
                        }
                    });
                    // Returns true at once to consume the menu event; the outcome arrives
                    // asynchronously.
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
