/*
 * Shows a user profile, either the current user's own or another user's, with banner, avatar,
 * status, friend counts, a friends grid and an identities grid in its header. The user id arrives
 * in the arguments bundle set by NewInstance, and OnCreate uses it to decide whether this is the
 * current user and, if not, to look up the Friend. OnResume subscribes to user, friend and
 * connection-state events and fetches the profile when connected, and OnPause removes those
 * handlers. GetProfile fetches on a background task and hands the result to the UI thread, where
 * UpdateProfile fills the views and builds both grid adapters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Dratavo.ServiceClients.Contracts;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Fragments
{
	public class ProfileFragment : BaseFragment
	{
		/// <summary>
		/// Last profile returned by GetProfile. It stays null until the first successful fetch.
		/// </summary>
		private Common.Profile _profile;

		/// <summary>
		/// Friend record for another user. It stays null for the current user or when the lookup
		/// fails, and the menu and status code check for that.
		/// </summary>
		private Common.Friend _friend;

		//determine whether we should show the profile for the current user or the user specified by friendUserID
		private int _userID;

		/// <summary>
		/// Set only in OnCreate, by comparing the argument id with the current user's id.
		/// </summary>
		private bool _isCurrentUser;

		private ImageView _avatar;

		private ImageView _avatarBackground;

		private TextView _displayName;

		private TextView _location;

		private TextView _aboutMe;

		private TextView _friends;

		private TextView _mutualFriends;

		private ImageView _statusIcon;

		private TextView _status;

		/// <summary>
		/// The identities grid sits in the header of the friends grid, so both scroll as one list.
		/// </summary>
		private ExpandedGridView _identitiesGridView;

		private HeaderGridView _friendsGridView;

		private View _identitiesLabel;

		public ProfileFragment()
		{
		}

		/// <summary>
		/// The id goes into Arguments rather than a field so that OnCreate can read it back; the
		/// framework keeps Arguments when it recreates the fragment through the empty constructor.
		/// </summary>
		public static ProfileFragment NewInstance(int userId)
		{
			ProfileFragment tabsFragment = new ProfileFragment { Arguments = new Bundle() };
			tabsFragment.Arguments.PutInt("userID", userId);
			return tabsFragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// A missing argument falls back to 0.
			_userID = Arguments.GetInt("userID", 0);

			if (_userID == Common.Radium.FriendsService.CurrentUser.UserID)
			{
				_isCurrentUser = true;
			}
			else
			{
				//if its not the current user, get the Friend object from the database using the friendUserID as ID
				_friend = Common.Radium.FriendsService.GetFriendByID(_userID);
				// A null Friend means the id is not in the friend list; the alert's callback then
				// finishes the host activity.
				if (_friend == null && Activity != null)
				{
					LaunchLoadProfileFailedDialog();
				}
			}

			// Without this flag, OnCreateOptionsMenu and OnPrepareOptionsMenu would not be called
			// for this fragment.
			HasOptionsMenu = true;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View fragment = inflater.Inflate(Resource.Layout.Fragment_Profile, container, false);

			_friendsGridView = fragment.FindViewById<HeaderGridView>(Resource.Id.FriendsGridView);
			_friendsGridView.ItemClick += FriendsGridViewOnItemClick;
			// Inflated with no parent, because AddHeaderView attaches it later.
			View header = Activity.LayoutInflater.Inflate(Resource.Layout.HeaderView_Profile, null);

			//get wiewreferences from the fragment
			_avatar = fragment.FindViewById<ImageView>(Resource.Id.Avatar);
			_avatarBackground = fragment.FindViewById<ImageView>(Resource.Id.AvatarBackground);
			_displayName = fragment.FindViewById<TextView>(Resource.Id.DisplayName);
			_location = fragment.FindViewById<TextView>(Resource.Id.Location);
			_aboutMe = fragment.FindViewById<TextView>(Resource.Id.AboutMe);
			_friends = fragment.FindViewById<TextView>(Resource.Id.Friends);
			_mutualFriends = fragment.FindViewById<TextView>(Resource.Id.MutualFriends);
			_statusIcon = fragment.FindViewById<ImageView>(Resource.Id.StatusIcon);
			_status = fragment.FindViewById<TextView>(Resource.Id.Status);

			//get viewreferences from the headerview
			_identitiesGridView = header.FindViewById<ExpandedGridView>(Resource.Id.IdentitiesGridView);
			_identitiesLabel = header.FindViewById<View>(Resource.Id.IdentitiesLabel);
			//label the friends section as mutual friends if its not the current user profile
			if (!_isCurrentUser)
			{
				// On another user's profile the header label is retitled, because the friends grid
				// below then lists mutual friends.
				var identitiesTextView = header.FindViewById<TextView>(Resource.Id.IdentitiesTextView);
				identitiesTextView.SetText(Resource.String.profile_mutual_friends_title);
			}

			//attach headerview with identitiesgridview attached to it, to the friendsgridview
			_friendsGridView.AddHeaderView(header);

			return fragment;
		}

		public override void OnResume()
		{
			base.OnResume();

			// These handlers are added here and removed in OnPause, so they run only while the
			// fragment is resumed.
			Common.Radium.FriendsService.CurrentUser.PropertyChanged += OnCurrentUserPropertyChanged;
			Common.Radium.StateUpdated += OnRadiumStateUpdated;

			if(!_isCurrentUser && _friend != null)
			{
				_friend.PropertyChanged += OnFriendPropertyChanged;
			}

			// When offline, the fetch waits until OnRadiumStateUpdated reports ConnectSucceeded.
			if(Common.Radium.IsConnected) 
			{
				GetProfile();
			}
		}

		private void OnRadiumStateUpdated(object sender, Common.Radium.StateUpdatedEventArgs args) 
		{
			if (args.State == Common.Radium.States.ConnectSucceeded)
			{
				GetProfile();
			}
		}

		private void OnFriendPropertyChanged(object sender, PropertyChangedEventArgs args) 
		{
			if (Activity != null)
			{
				// Touches views, so the update is posted to the UI thread. It is skipped once the
				// fragment has no activity.
				Activity.RunOnUiThread(UpdateFriend);
			}
		}

		public override void OnPause()
		{
			base.OnPause();

			// CurrentUser is checked for null here before unsubscribing.
			if(Common.Radium.FriendsService.CurrentUser != null)
			{
				Common.Radium.FriendsService.CurrentUser.PropertyChanged -= OnCurrentUserPropertyChanged;
			}

			if(_friend != null)
			{
				_friend.PropertyChanged -= OnFriendPropertyChanged;
			}
			Common.Radium.StateUpdated -= OnRadiumStateUpdated;
		}

		private void LaunchLoadProfileFailedDialog()
		{
			AndroidUtils.Alert(Activity,
				Resource.String.profile_load_failed_title,
				Resource.String.profile_load_failed_message,
				(sender, args) => Activity.Finish()
			);
		}

		/// <summary>
		/// Any change to the current user triggers a full refetch, not just a refresh of the views.
		/// </summary>
		private void OnCurrentUserPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			GetProfile();
		}

		//get the profile with the GetProfile call in the background
		private void GetProfile()
		{
			// The service returns its result synchronously through an out parameter, so the call
			// runs on a task to stay off the UI thread.
			System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				Common.Profile profile = null;
				bool success = Common.Radium.FriendsService.GetProfile(_userID, out profile);

				// If the fragment has lost its activity by the time the call returns, the result
				// is dropped.
				if (Activity != null)
				{
					Activity.RunOnUiThread(
						() =>
						{
							if (!success)
							{
								LaunchLoadProfileFailedDialog();
								return;
							}
							_profile = profile;

							// UpdateProfile uses GetString and Resources, which need the fragment
							// to be attached.
							if (IsAdded)
							{
								UpdateProfile();
							}
						}
					);
				}
			});
		}

		/// <summary>
		/// Ids of zero or below are skipped. Any other id is a user id from
		/// ProfileFriendsGridAdapter and is passed under the same userID key to a new
		/// ProfileActivity.
		/// </summary>
		private void FriendsGridViewOnItemClick(object sender, AdapterView.ItemClickEventArgs args)
		{
			//don't do anything if its the header
			if ((int)args.Id <= 0) { return; }

			//start a new profile activity with the id as extra
			Intent intent = new Intent(Activity, typeof(ProfileActivity));
			intent.PutExtra("userID", (int)args.Id);
			StartActivity(intent);
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			// Neither menu is inflated for another user who has no Friend record.
			if (_isCurrentUser)
			{
				inflater.Inflate(Resource.Menu.Menu_CurrentUserProfile, menu);
			} 
			else if (_friend != null) 
			{
				// choose an option menu for friends
				inflater.Inflate(Resource.Menu.Menu_FriendProfile, menu);
			}
		}

		//called when the options menu is prepared
		public override void OnPrepareOptionsMenu(IMenu menu)
		{
			base.OnPrepareOptionsMenu(menu);

			// The visibility rules below apply only to a known friend; the current user's menu
			// stays as inflated.
			if(_isCurrentUser || _friend == null)
			{
				return;
			}

			//If the profile is pending hide the favorites, rename and remove menu items
			if (_friend.FriendshipStatus == FriendshipStatus.AwaitingMe)
			{
				//Hide all menu items
				menu.FindItem(Resource.Id.Favorite).SetVisible(false);
				menu.FindItem(Resource.Id.RemoveFavorite).SetVisible(false);
				menu.FindItem(Resource.Id.Remove).SetVisible(false);
				menu.FindItem(Resource.Id.Rename).SetVisible(false);
			}
			else
			{//Hide pending items
				// Friends who are not pending lose Confirm and Decline, and exactly one of
				// Favorite or RemoveFavorite stays visible, matching IsFavorite.
				menu.FindItem(Resource.Id.Confirm).SetVisible(false);
				menu.FindItem(Resource.Id.Decline).SetVisible(false);

				if (_friend.IsFavorite) 
				{
					menu.FindItem(Resource.Id.Favorite).SetVisible(false);
					menu.FindItem(Resource.Id.RemoveFavorite).SetVisible(true);
				}
				else
				{
					menu.FindItem(Resource.Id.RemoveFavorite).SetVisible(false);
					menu.FindItem(Resource.Id.Favorite).SetVisible(true);
				}
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch(item.ItemId)
			{
				case Resource.Id.EditProfile:
					Intent intent = new Intent(Activity, typeof(EditProfileActivity));
					Activity.StartActivity(intent);
					return true;
				// Both items share one toggle call because the menu shows only one of them at a
				// time. The call runs on a background task, and only a failure is reported, as an
				// alert on the UI thread.
				case Resource.Id.Favorite:
				case Resource.Id.RemoveFavorite:
					Task.Factory.StartNew(() => {
						bool success = _friend.ToggleFavorite();
						if (!success && Activity != null)
						{
							Activity.RunOnUiThread(() =>
								{
									AndroidUtils.Alert(Activity, Resource.String.friend_update_error_title, Resource.String.friend_update_error_message, null);
								}
							);
						}
					});
					return true;
				case Resource.Id.Rename:
					// The rename, remove and report dialogs each receive the Friend object itself.
					RenameContactDialogFragment renameDialog = RenameContactDialogFragment.NewInstance(_friend);
					renameDialog.Show(FragmentManager, "rename");
					return true;
				case Resource.Id.Remove:
					RemoveContactDialogFragment removeDialog = RemoveContactDialogFragment.NewInstance(_friend);
					removeDialog.Show(FragmentManager, "remove");
					return true;
				case Resource.Id.ReportUser:
					ReportUserDialogFragment reportDialog = ReportUserDialogFragment.NewInstance(_friend, "user reported from profile");
					reportDialog.Show(FragmentManager, "report");
					return true;
				case Resource.Id.Confirm:
					// Confirm and Decline follow the same pattern: the call runs off the UI
					// thread, and a failure brings up the same error alert.
					Task.Run(() =>
					{
						var success = _friend.Confirm();
						if (!success && Activity != null)
						{
							Activity.RunOnUiThread(() =>
								AndroidUtils.Alert(Activity, Resource.String.friend_update_error_title, Resource.String.friend_update_error_message, null)
							);
						}
					});
					return true;
				case Resource.Id.Decline:
					Task.Run(() =>
					{
						var success = _friend.Decline();
						if (!success && Activity != null)
						{
							Activity.RunOnUiThread(() =>
								AndroidUtils.Alert(Activity, Resource.String.friend_update_error_title, Resource.String.friend_update_error_message, null)
							);
						}
					});
					return true;
				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		//update UI accordingly
		private void UpdateProfile()
		{
			//update the background image
			Common.GameDatabase.Game favoriteGame = Common.GameDatabase.Instance.GetGameById(_profile.LastGameID);
			// The banner changes only when LastGameID maps to a known game; otherwise the previous
			// background stays.
			if (favoriteGame != null)
			{
				_avatarBackground.CenterFit(favoriteGame.BannerUrl);
			}

			//update the avatar image
			_avatar.MoreRoundedFit(_profile.AvatarUrl, Resource.Drawable.ic_avatar_20dp_placeholder);
			
			// On the own profile, the title is the username and the status comes from CurrentUser.
			// For others, UpdateFriend takes the title and status from the Friend.
			if (_isCurrentUser)
			{
				if (ActivityAB != null && ActivityAB.SupportActionBar != null)
				{
					ActivityAB.SupportActionBar.Title = _profile.Username;
				}
				_status.Text = Common.Radium.FriendsService.CurrentUser.ConnectionStatusDisplay;
				UpdateStatusIcon(Common.Radium.FriendsService.CurrentUser.ConnectionStatus);
			} 
			else
			{
				UpdateFriend();
			}

			//set some texts
			_displayName.Text = _profile.Name;
			_location.Text = _profile.Location;
			_aboutMe.Text = _profile.AboutMe;

			// GetString needs an attached fragment, so the count texts and adapters are set only
			// while IsAdded holds.
			if (IsAdded)
			{
				//set plural or singular
				switch (_profile.FriendCount)
				{
					// Zero and one get their own strings; any other count, e.g. 5, fills the
					// profile_friends format with 5.
					case 0:
						_friends.Text = GetString(Resource.String.profile_friends_none);
						break;
					case 1:
						_friends.Text = GetString(Resource.String.profile_friends_single);
						break;
					default:
						_friends.Text = string.Format(GetString(Resource.String.profile_friends), _profile.FriendCount);
						break;
				}

				// Both adapters inflate their rows through the Activity, so they are built only
				// while it exists.
				if (Activity != null)
				{
					if (!_isCurrentUser)
					{
						//set plural or singular
						switch (_profile.MutualFriends.Length)
						{
							// Mutual-friend text follows the same rule: 0 and 1 have fixed
							// strings, and e.g. 3 fills profile_mutual_friends with 3.
							case 0:
								_mutualFriends.Text = GetString(Resource.String.profile_mutual_friends_none);
								break;
							case 1:
								_mutualFriends.Text = GetString(Resource.String.profile_mutual_friends_single);
								break;
							default:
								_mutualFriends.Text = string.Format(GetString(Resource.String.profile_mutual_friends), _profile.MutualFriends.Length);
								break;
						}
						//create the adapter from the profile mutual friends
						_friendsGridView.Adapter = new ProfileFriendsGridAdapter(Activity, new List<MutualFriendNotification>(_profile.MutualFriends));
					}
					else
					{
						//create the adapter from all friends
						List<Common.Friend> friends = Common.Radium.FriendsService.ContactsByAlpha.Where(c => c is Common.Friend).Cast<Common.Friend>().ToList();
						// Only Friend entries from ContactsByAlpha are kept. The adapter gives
						// each a null mutual list, so no mutual count is shown on those rows.
						_friendsGridView.Adapter = new ProfileFriendsGridAdapter(Activity, friends);
					}

					//just set the adapter
					_identitiesGridView.Adapter = new ProfileIdentitiesGridAdapter(Activity, new List<FriendHintContract>(_profile.Identities));
				}
			}

			//hide identites tab if none exist
			if (_profile.Identities.Length == 0)
			{
				// Only the label is hidden, and nothing in this fragment sets it visible again.
				_identitiesLabel.Visibility = ViewStates.Gone;
			}
		}

		private void UpdateFriend()
		{
			// Does nothing without an action bar or a Friend, so in that case the status text and
			// icon stay unchanged too.
			if (ActivityAB != null && ActivityAB.SupportActionBar != null && _friend != null)
			{
				ActivityAB.SupportActionBar.Title = _friend.DisplayName;
				_status.Text = _friend.ConnectionStatusDisplay;
				UpdateStatusIcon(_friend.ConnectionStatus);
			}
		}

		private void UpdateStatusIcon(UserConnectionStatus status)
		{
			// The icon is made visible on every call, offline included.
			_statusIcon.Visibility = ViewStates.Visible;
			// The status shape is recoloured with a colour resource id per status; offline and any
			// other value use a separate drawable instead.
			LayerDrawable layerDrawable = (LayerDrawable)Resources.GetDrawable(Resource.Drawable.ic_status_shape);
			switch (status)
			{
				case UserConnectionStatus.Online:
					layerDrawable.SetInnerColor(Resource.Color.dalvoza_status_online);
					_statusIcon.SetImageDrawable(layerDrawable);
					break;
				case UserConnectionStatus.Away:
					layerDrawable.SetInnerColor(Resource.Color.dalvoza_status_away);
					_statusIcon.SetImageDrawable(layerDrawable);
					break;
				case UserConnectionStatus.DoNotDisturb:
					layerDrawable.SetInnerColor(Resource.Color.dalvoza_status_do_not_disturb);
					_statusIcon.SetImageDrawable(layerDrawable);
					break;
				default:
					_statusIcon.SetImageResource(Resource.Drawable.ic_status_offline);
					break;
			}
		}
	}
}
