using Android.App;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.Voice.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dalvoza.Android.Adapters
{
	class GroupAddFriendListAdapter : BaseAdapter<Friend>
	{
		private Activity _context;
		private Group _group;

		private List<Friend> _friends;

		private List<int> _selectedFriends;

		private string _searchFilter;

		private int _refreshVersion;

		public GroupAddFriendListAdapter(Activity context, Group group)
			: base()
		{
			this._context = context;
			this._group = group;
			this._selectedFriends = new List<int>();
			this._friends = new List<Friend>();
			this._searchFilter = string.Empty;

			RefreshData();
		}

		private void OnRadiumStateUpdated(object sender, Common.Radium.StateUpdatedEventArgs args)
		{
			if (args.State == Common.Radium.States.ContactsUpdated)
			{
				RefreshData();
			}
		}

		private void RefreshData()
		{
			var version = Interlocked.Increment(ref _refreshVersion);
			Task.Factory.StartNew(() =>
			{
				List<Friend> friends;
				if (string.IsNullOrEmpty(_searchFilter))
				{
					friends = new List<Friend>(Radium.FriendsService.Friends);
				}
				else
				{
					friends = Radium.FriendsService.Search(_searchFilter);
				}

				if (_group != null)
				{
					// Leave out users that are already members of the group
					friends = friends.Where(f => _group.MembersByAccessWithUsername.FirstOrDefault(m => m.UserID == f.UserID) == null)
						.OrderByDescending(f => f.IsFavorite)
						.GroupBy(f => f.IsFavorite ? " " : StringsUtils.GetSortedSectionCharacter(f))
						.SelectMany(f => f.ToList())
						.ToList();
				}
				else
				{
					var callUserIDs = new List<int?>();
					var callMembers = Radium.VoiceChannelService.CallMembers;

					if (callMembers != null)
					{
						callUserIDs.AddRange(callMembers.Select(d => d.Value.UserID));
					}

					var pendingUsers = Radium.VoiceChannelService.PendingUsers;
					if (pendingUsers != null)
					{
						pendingUsers.Select(d => d.Value.UserID).ToList().ForEach(d => callUserIDs.Add(d));
					}

					friends = friends.Where(f => callUserIDs.Contains(f.UserID) == false)
						.OrderByDescending(f => f.IsFavorite)
						.GroupBy(f => f.IsFavorite ? " " : StringsUtils.GetSortedSectionCharacter(f))
						.SelectMany(f => f.ToList())
						.ToList();
				}

				_context?.RunOnUiThread(() =>
				{
					if (version != Volatile.Read(ref _refreshVersion))
					{
						return;
					}
					_friends = friends;
					this.NotifyDataSetChanged();
				});
			});
		}

		public int[] GetMembers()
		{
			return this._selectedFriends.ToArray();
		}

		#region UI Methods

		public void Resume()
		{
			RefreshData();
			Common.Radium.StateUpdated += this.OnRadiumStateUpdated;
		}

		public void Pause()
		{
			Common.Radium.StateUpdated -= this.OnRadiumStateUpdated;
		}

		public void Filter(string filter)
		{
			this._searchFilter = filter;
			RefreshData();
		}

		public void RemoveFilter()
		{
			this._searchFilter = string.Empty;
			RefreshData();
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public override int Count
		{
			get
			{
				return this._friends == null ? 0 : this._friends.Count;
			}
		}

		public override Friend this[int position]
		{
			get
			{
				return this._friends[position];
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			ViewHolder holder;
			View cellView = convertView;

			if (convertView == null)
			{
				cellView = _context.LayoutInflater.Inflate(Resource.Layout.groups_participant_cell, parent, false);

				holder = new ViewHolder(cellView);

				cellView.Tag = holder;
			}
			else
			{
				holder = convertView.Tag as ViewHolder;
			}

			// Calculate if there should be a section title
			bool hasHeader = false;
			var currentUser = _friends[position];

			if (position == 0)
			{
				hasHeader = true;
			}
			else
			{
				var previousUser = _friends[position - 1];

				// If the current and previous users are both favorites, don't show a new header
				if (currentUser.IsFavorite && previousUser.IsFavorite)
				{
					hasHeader = false;
				}
				// If their section titles are the same, don't show a new header
				else if (!currentUser.IsFavorite && !previousUser.IsFavorite && StringsUtils.GetSortedSectionCharacter(currentUser).Equals(StringsUtils.GetSortedSectionCharacter(previousUser)))
				{
					hasHeader = false;
				}
				// Otherwise flag header view
				else
				{
					hasHeader = true;
				}
			}


			holder.Bind(_context, currentUser, hasHeader, this._selectedFriends.Contains(currentUser.UserID));

			return cellView;
		}

		public void ToggleItemSelection(int position)
		{
			var user = _friends[position];
			if (!this._selectedFriends.Contains(user.UserID))
			{
				this._selectedFriends.Add(user.UserID);
			}
			else
			{
				this._selectedFriends.Remove(user.UserID);
			}

			this.NotifyDataSetChanged();
		}


		#region UI Helper Classes

		class ViewHolder : Java.Lang.Object
		{
			View _sectionTitleLayout;
			TextView _sectionTitle;
			ImageView _avatar;
			TextView _userName;
			ImageView _selected;

			public ViewHolder(View view)
				: base()
			{
				var rowView = view;
				this.SectionTitleLayout = rowView.FindViewById(Resource.Id.groupParticipantSectionLayout);
				this.SectionTitle = rowView.FindViewById<TextView>(Resource.Id.groupParticipantSectionTitle);
				this.Avatar = rowView.FindViewById<ImageView>(Resource.Id.groupParticipantAvatar);
				this.UserName = rowView.FindViewById<TextView>(Resource.Id.groupParticipantUserName);
				this.Selected = rowView.FindViewById<ImageView>(Resource.Id.groupParticipantCheckbox);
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

			ImageView Avatar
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

			ImageView Selected
			{
				get
				{
					return _selected;
				}

				set
				{
					_selected = value;
				}
			}

			public void Bind(global::Android.Content.Context context, Friend friend, bool hasHeader, bool selected)
			{
				if (hasHeader)
				{
					this.SectionTitleLayout.Visibility = ViewStates.Visible;
					this.SectionTitle.Text = (friend.IsFavorite) ? context.GetString(Resource.String.favorites) : StringsUtils.GetSortedSectionCharacter(friend);
				}
				else
				{
					this.SectionTitleLayout.Visibility = ViewStates.Gone;
				}

				Dalvoza.Android.Extensions.PicassoExtensions.RoundedFit(_avatar, friend.AvatarUrl, Resource.Drawable.missingavatar);

				this.UserName.Text = friend.DisplayName;

				this.Selected.Selected = selected;
			}
		}
		#endregion

		#endregion
	}
}
