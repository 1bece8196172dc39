using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.Logging;
using Dratavo.ServiceClients.Contracts;
using FFImageLoading.Views;
using Dalvoza.Android.Extensions;
using Dalvoza.Android.Fragments;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Support.V7.App;
using Java.Lang;

namespace Dalvoza.Android.Adapters
{
	public class FriendRequestsListAdapter : BaseAdapter<Common.Friend>
	{
		private readonly AppCompatActivity _context;
		private readonly FriendRequestsListFragment _fragment;

		List<Common.Friend> _requests;
		static Dictionary<int, int> _mutualFriendsCount;

		public FriendRequestsListAdapter(Activity context, FriendRequestsListFragment fragment) : base()
		{
			this._context = context as AppCompatActivity;
			this._fragment = fragment;

			this.UpdateRequests();

			if (_mutualFriendsCount == null)
			{
				_mutualFriendsCount = new Dictionary<int, int>();
			}
		}

		public void Resume()
		{
			Radium.StateUpdated += OnRadiumStateUpdated;
			this.UpdateRequests();
		}

		public void Pause()
		{
			Radium.StateUpdated -= OnRadiumStateUpdated;
		}

		private void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
		{
			if (args.State == Radium.States.ContactsUpdated)
			{
				// Normally you dont have to do this, but since we are inside an async thread, it needsto forced back into the UI thread before doing stuff
				_context?.RunOnUiThread(UpdateRequests);
			}
		}

		private void UpdateRequests()
		{
			_requests = Radium.FriendsService.FriendRequests;
			_requests.AddRange(Radium.FriendsService.FriendsByStatus.Where(x => x.FriendshipStatus == FriendshipStatus.AwaitingThem).ToList());

			this.NotifyDataSetChanged();
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count
		{
			get { return this._requests == null ? 0 : this._requests.Count; }
		}

		public override Common.Friend this[int position]
		{
			get { return this._requests[position]; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder;
			View cellView = convertView;

			if (convertView == null)
			{
				cellView = _context.LayoutInflater.Inflate(Resource.Layout.friend_requests_cell, parent, false);
				holder = new ViewHolder(_context, cellView, this._fragment);

				cellView.Tag = holder;
			}
			else
			{
				holder = convertView.Tag as ViewHolder;
			}
			Common.Friend friendRequest = null;

			try
			{
				friendRequest = this._requests[position];
			}
			catch (System.ArgumentOutOfRangeException ex)
			{
				Dratavo.Logging.Logger.Debug(ex, "Index was " + position + " in a FriendRequest array of " + Radium.FriendsService.FriendRequests.Count);
			}

			if (friendRequest == null)
			{
				return cellView;
			}

			// Calculate if it is a pending friend request
			// Display if it is the first item of the section
			bool isPending = false;
			bool displayPendingHeader = false;
			if (friendRequest.FriendshipStatus == FriendshipStatus.AwaitingThem)
			{
				isPending = true;
				if (position == 0)
				{
					displayPendingHeader = true;
				}
				else
				{
					var previousFriendRequest = this._requests[position - 1];

					if (previousFriendRequest.FriendshipStatus == FriendshipStatus.AwaitingMe)
					{
						displayPendingHeader = true;
					}
				}
			}

			holder.Bind(friendRequest, isPending, displayPendingHeader);

			return cellView;
		}


		#region UI Helper Classes

		class ViewHolder : Java.Lang.Object
		{
			private readonly AppCompatActivity _context;
			private readonly FriendRequestsListFragment _fragment;

			View _sectionTitleLayout;
			TextView _sectionTitle;
			ImageViewAsync _avatar;
			ImageView _statusIconView;
			TextView _userName;
			ImageView _game;
			TextView _status;
			ImageButton _cancel;
			ImageButton _cancelPending;
			ImageButton _accept;
			Common.Friend _friendRequest;

			// Reusable drawables for displaying user status
			LayerDrawable _statusIcon = null;
			Drawable _statusIconOffline = null;

			public ViewHolder(Activity context, View view, FriendRequestsListFragment fragment) : base()
			{
				this._context = context as AppCompatActivity;
				this._fragment = fragment;
				var rowView = view;
				this.SectionTitleLayout = rowView.FindViewById(Resource.Id.friendRequestSection);
				this.SectionTitle = rowView.FindViewById<TextView>(Resource.Id.friendRequestSectionTitle);
				this.Avatar = rowView.FindViewById<ImageViewAsync>(Resource.Id.friendRequestsFriendAvatar);
				this.StatusIcon = rowView.FindViewById<ImageView>(Resource.Id.friendRequestsFriendStatus);
				this.UserName = rowView.FindViewById<TextView>(Resource.Id.friendRequestsFriendName);
				this.Game = rowView.FindViewById<ImageView>(Resource.Id.friendRequestsFriendGame);
				this.Status = rowView.FindViewById<TextView>(Resource.Id.friendRequestsMutual);

				this.Cancel = rowView.FindViewById<ImageButton>(Resource.Id.friendRequestsFriendDecline);
				Cancel.Focusable = false;
				Cancel.FocusableInTouchMode = false;
				Cancel.Clickable = true;

				this.CancelPending = rowView.FindViewById<ImageButton>(Resource.Id.friendRequestsFriendPendingCancel);
				this.Accept = rowView.FindViewById<ImageButton>(Resource.Id.friendRequestsFriendAccept);
				Accept.Focusable = false;
				Accept.FocusableInTouchMode = false;
				Accept.Clickable = true;
			}

			View SectionTitleLayout
			{
				get
				{
					return _sectionTitleLayout;
				}

				set
				{
					_sectionTitleLayout = value;
				}
			}
			TextView SectionTitle
			{
				get
				{
					return _sectionTitle;
				}

				set
				{
					_sectionTitle = value;
				}
			}
			ImageViewAsync Avatar
			{
				get
				{
					return _avatar;
				}

				set
				{
					_avatar = value;
				}
			}
			ImageView StatusIcon
			{
				get
				{
					return _statusIconView;
				}

				set
				{
					_statusIconView = value;
				}
			}
			TextView UserName
			{
				get
				{
					return _userName;
				}

				set
				{
					_userName = value;
				}
			}
			ImageView Game
			{
				get
				{
					return _game;
				}

				set
				{
					_game = value;
				}
			}
			TextView Status
			{
				get
				{
					return _status;
				}

				set
				{
					_status = value;
				}
			}
			ImageButton Cancel
			{
				get
				{
					return _cancel;
				}

				set
				{
					_cancel = value;
				}
			}
			ImageButton CancelPending
			{
				get
				{
					return _cancelPending;
				}

				set
				{
					_cancelPending = value;
				}
			}
			ImageButton Accept
			{
				get
				{
					return _accept;
				}

				set
				{
					_accept = value;
				}
			}

			public void Bind(Common.Friend friendRequest, bool isPending, bool displayPendingHeader)
			{
				this._friendRequest = friendRequest;

				this.Avatar.LoadImageAsync(friendRequest.AvatarUrl, Resource.Drawable.missingavatar, Dalvoza.Android.Extensions.PicassoExtensions.CircleTransformation);

				this.UserName.Text = friendRequest.Username;
				ContactsListAdapterHelper.SetStatusIcon(this._statusIcon, this._statusIconOffline, StatusIcon, _friendRequest);

				// Task to load remote mutual friends count
				// Set Tag just in case the ViewHolder indexPath is updated while the task is running
				// Check for a valid _context because FindFriends fragment will not be the parent and throw null reference handler
				if (!_mutualFriendsCount.ContainsKey(friendRequest.UserID))
				{
					Status.Text = string.Empty;
					this.Status.Tag = friendRequest.UserID;
					Task.Factory.StartNew(() =>
					{
						var tag = (int)this.Status.Tag;
						if (Radium.FriendsService.GetProfile(friendRequest.UserID, out var profile) && _context != null)
						{
							// Normally you dont have to do this, but since we are inside an async thread, it needsto forced back into the UI thread before doing stuff
							_context.RunOnUiThread(() =>
							{
								var count = profile.MutualFriends.Length;

								if (!_mutualFriendsCount.ContainsKey(tag))
								{
									_mutualFriendsCount.Add(tag, count);
								}

								if ((int)this.Status.Tag == tag)
								{
									this.Status.Text = StringsUtils.GetMutualFriendsCountString(count);
								}
							});
						}
					});
				}
				else
				{
					this.Status.Tag = null;
					if (_mutualFriendsCount.TryGetValue(friendRequest.UserID, out var count))
					{
						this.Status.Text = StringsUtils.GetMutualFriendsCountString(count);
					}
				}

				if (this._friendRequest != null)
				{
					this.Cancel.Click -= this.OnClick;
					this.Accept.Click -= this.OnClick;
					this.CancelPending.Click -= this.OnClick;
				}

				if (isPending)
				{
					this.Accept.Visibility = ViewStates.Gone;
					this.Cancel.Visibility = ViewStates.Gone;
					this.CancelPending.Visibility = ViewStates.Visible;
				}
				else
				{
					this.Accept.Visibility = ViewStates.Visible;
					this.Cancel.Visibility = ViewStates.Visible;
					this.CancelPending.Visibility = ViewStates.Gone;
				}

				if (displayPendingHeader)
				{
					this.SectionTitleLayout.Visibility = ViewStates.Visible;
					this.SectionTitle.Text = this._context.Resources.GetString(Resource.String.friend_requests_pending_header);
				}
				else
				{
					this.SectionTitleLayout.Visibility = ViewStates.Gone;
				}

				this.Cancel.Click += this.OnClick;
				this.Accept.Click += this.OnClick;
				this.CancelPending.Click += this.OnClick;
			}

			private void OnClick(object sender, EventArgs args)
			{
				switch ((sender as View).Id)
				{
				case Resource.Id.friendRequestsFriendDecline:
					Task.Factory.StartNew(() =>
					{
						bool success = this._friendRequest.Decline();
						if (!success && this._context != null && !this._context.IsFinishing)
						{
							this._context.RunOnUiThread(() =>
							{
								AndroidUtils.Alert(this._context, Resource.String.friend_requests_error_title, Resource.String.friend_requests_error_message);
							});
						}
					});
					break;

				case Resource.Id.friendRequestsFriendAccept:
					Task.Factory.StartNew(() =>
					{
						bool success = this._friendRequest.Confirm();
						if (!success && this._context != null && !this._context.IsFinishing)
						{
							this._context.RunOnUiThread(() =>
							{
								AndroidUtils.Alert(this._context, Resource.String.friend_requests_error_title, Resource.String.friend_requests_error_message);
							});
						}
					});
					break;

				case Resource.Id.friendRequestsFriendPendingCancel:
					Task.Factory.StartNew(() =>
					{
						var dialog = RemoveContactDialogFragment.NewInstance(_friendRequest);
						if (this._context != null && !this._context.IsFinishing)
						{
							dialog.Show(this._context.SupportFragmentManager, "remove");

							dialog.ConfirmClicked += (s, e) =>
							{
								this._fragment.CheckPlaceholder();
							};
						}
					});
					break;
				}
			}
		}

		#endregion
	}
}
