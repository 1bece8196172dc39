/*
 * Builds the friend picker for creating a group. It produces a filtered, sectioned list of the
 * current user's friends off the UI thread and tracks which friends are selected by user ID.
 * RefreshData runs on construction, on Resume, on each filter change and on contact updates. Each
 * run takes a version number, so only the newest result replaces _friends on the UI thread.
 * GetView draws a section header wherever a row starts a new run, which relies on RefreshData
 * keeping each group contiguous. GetMembers returns the selected IDs plus the current user's own
 * ID.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Android.Util;

using FFImageLoading;
using FFImageLoading.Views;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Common;

using Dratavo.ClientService.Models;

using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Adapters
{
    class CreateGroupListAdapter : BaseAdapter<Friend>
    {
		private readonly Activity _context;

		/// <summary>
		/// Stays null until the first background refresh lands, so Count reports 0 until then.
		/// </summary>
		private List<Friend> _friends;

		/// <summary>
		/// Holds user IDs rather than positions, so a selection survives filtering and reordering
		/// of _friends.
		/// </summary>
		private List<int> _selectedFriends;

        private string _searchFilter;

        /// <summary>
        /// Counter shared by the worker task and the UI-thread callback; only the refresh holding
        /// the latest value may publish its list.
        /// </summary>
        private int _refreshVersion;

		public CreateGroupListAdapter(Activity context)
        {
			_context = context;
            _selectedFriends = new List<int>();
            _searchFilter = string.Empty;

            RefreshData();
        }

        private void RefreshData()
        {
            // Each call takes a fresh token. For example, Filter("a") takes 2 and Filter("ab")
            // then takes 3. If the "a" result reaches the UI thread afterwards, it sees 2 != 3 and
            // is dropped.
            var version = Interlocked.Increment(ref _refreshVersion);
            Task.Factory.StartNew(() =>
            {
                // A null friend list counts as empty, and the filter is a case-insensitive
                // substring match on DisplayName. OrderByDescending puts favorites first. GroupBy
                // keeps groups in order of first appearance and keys every favorite by a single
                // space, so all favorites form one leading group. SelectMany then flattens the
                // groups back into contiguous runs.
                var friends = (Radium.FriendsService.CurrentUser.Friends ?? new List<Friend>())
                    .Where((f) => _searchFilter == string.Empty || f.DisplayName.ToLower().IndexOf(_searchFilter.ToLower()) >= 0)
                    .OrderByDescending((f) => f.IsFavorite)
                    .GroupBy((friend) => friend.IsFavorite ? " " : StringsUtils.GetSortedSectionCharacter(friend))
                    .SelectMany((grouping) => grouping.ToList())
                    .ToList();

                if (_context != null)
                {
                    _context.RunOnUiThread(() =>
                    {
                        // A newer refresh started while this one ran, so this list is stale and is
                        // discarded.
                        if (version != Volatile.Read(ref _refreshVersion))
                        {
                            return;
                        }
                        _friends = friends;
                        NotifyDataSetChanged();
                    });
                }
            });
        }

        public int[] GetMembers()
        {
            // Copies the selection so adding the creator leaves _selectedFriends unchanged. The
            // result has one more entry than the selection; two picked friends give three IDs.
            List<int> members = new List<int>(_selectedFriends);
            members.Add(Radium.FriendsService.CurrentUser.UserID);
            return members.ToArray();
        }

        public void Resume()
        {
            RefreshData();

            Radium.StateUpdated += OnRadiumStateUpdated;
        }

        public void Pause()
        {
            Radium.StateUpdated -= OnRadiumStateUpdated;
        }

        public void Filter(string filter)
        {
            _searchFilter = filter;

            RefreshData();
        }

        public void RemoveFilter()
        {
            _searchFilter = string.Empty;

            RefreshData();
        }

        public override long GetItemId(int position)
        {
            // IDs are just row positions, so they shift whenever the list is refreshed or
            // filtered.
            return position;
        }

        public override int Count
        {
            get
            {
                return _friends == null ? 0 : _friends.Count;
            }
        }

        public override Friend this[int position]
        {
            get
            {
                return _friends[position];
            }
        }

        /// <summary>
        /// Only ContactsUpdated triggers a rebuild. The handler is attached in Resume and detached
        /// in Pause.
        /// </summary>
        void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
            if (args.State != Radium.States.ContactsUpdated)
                return;

            RefreshData();
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag for row recycling.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            private View SectionTitleLayout
            {
                get;
                set;
            }

            private TextView SectionTitle
            {
                get;
                set;
            }

            private ImageViewAsync Avatar
            {
                get;
                set;
            }

            private TextView UserName
            {
                get;
                set;
            }

            private ImageView Selected
            {
                get;
                set;
            }

            /// <summary>
            /// Views are looked up once per inflated row; later binds reuse these references.
            /// </summary>
            public ViewHolder(View view)
            {
                SectionTitleLayout = view.FindViewById(Resource.Id.FriendsListLayoutSectionTitle);
                SectionTitle = view.FindViewById<TextView>(Resource.Id.FriendsListSectionTitle);
                Avatar = view.FindViewById<ImageViewAsync>(Resource.Id.ImageViewGroupSmallListAvatar);
                UserName = view.FindViewById<TextView>(Resource.Id.TextViewGroupSmallListName);
                Selected = view.FindViewById<ImageView>(Resource.Id.SelectedCheckmark);
            }

            public void Bind(Context context, Friend friend, bool hasHeader, bool selected)
            {
                // The header shows the Favorites string for favorites, otherwise the friend's
                // section character.
                if (hasHeader)
                {
                    SectionTitleLayout.Visibility = ViewStates.Visible;
                    SectionTitle.Text = friend.IsFavorite ? context.GetString(Resource.String.Favorites) : StringsUtils.GetSortedSectionCharacter(friend);
                }
                else
                {
                    SectionTitleLayout.Visibility = ViewStates.Gone;
                }

                Avatar.LoadImageAsync(friend.AvatarUrl, Resource.Drawable.DefaultAvatar, PicassoExtensions.CircleTransformation);
                UserName.Text = friend.DisplayName;
                // Sets the checkmark's selected state rather than its visibility.
                Selected.Selected = selected;
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;

            View view = convertView;
            // A null convertView means a fresh row that needs inflating and a holder; recycled
            // rows already carry one in Tag.
            if (view == null)
            {
				view = _context.LayoutInflater.Inflate(Resource.Layout.GroupsListSmallItem, parent, false);

                holder = new ViewHolder(view);
                view.Tag = holder;
            }
            else
            {
                holder = view.Tag as ViewHolder;
            }

            bool hasHeader;

            Friend friend = _friends[position];
            if (position == 0)
            {
                hasHeader = true;
            }
            else
            {
                Friend prevFriend = _friends[position - 1];

                // No header when both rows are favorites, or both are non-favorites with the same
                // section character. For example, rows [favorite, favorite, X1, X2, Y1] get
                // headers at positions 0, 2 and 4.
                if ((friend.IsFavorite && prevFriend.IsFavorite) ||
                    (!friend.IsFavorite && !prevFriend.IsFavorite &&
                    StringsUtils.GetSortedSectionCharacter(friend).Equals(StringsUtils.GetSortedSectionCharacter(prevFriend))))
                {
                    hasHeader = false;
                }
                else
                {
                    hasHeader = true;
                }
            }

            holder.Bind(_context, friend, hasHeader, _selectedFriends.Contains(friend.UserID));
            return view;
        }

        public void ToggleItemSelection(int position)
        {
            Friend friend = _friends[position];
            // Tapping toggles membership by user ID; NotifyDataSetChanged redraws the checkmarks.
            if (!_selectedFriends.Contains(friend.UserID))
            {
                _selectedFriends.Add(friend.UserID);
            }
            else
            {
                _selectedFriends.Remove(friend.UserID);
            }

            NotifyDataSetChanged();
        }
    }
}
