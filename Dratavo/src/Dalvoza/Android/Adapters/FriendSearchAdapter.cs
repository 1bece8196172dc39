/*
 * Backs the friend search list. Search runs the service query on a worker thread and swaps in the
 * results on the UI thread, and GetView renders each result. A row is shown differently when the
 * result's user is already a friend; otherwise it is shown by the result's concrete type:
 * username, platform identity, character or email. The last query string is kept in _query, both
 * to drop stale replies and to highlight the matching part of each name.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Common;
using Dratavo.ServiceClients.Contracts;
using Dalvoza.Android.Extensions;
using Dratavo.Logging;

namespace Dalvoza.Android.Adapters
{
    class FriendSearchAdapter : BaseAdapter<FindFriendResult>
    {
        private readonly Activity _context;
        /// <summary>
        /// Replaced wholesale by Search and never edited in place; it starts empty, so Count is 0
        /// before the first search.
        /// </summary>
        private List<FindFriendResult> _results;
        /// <summary>
        /// The latest query requested; Search writes it on the calling thread and it is compared on
        /// the UI thread.
        /// </summary>
        private string _query;

        public FriendSearchAdapter(Activity context)
        {
            _context = context;
            _results = new List<FindFriendResult>();
        }

        public override FindFriendResult this[int position]
        {
            get { return _results[position]; }
        }

        public override int Count
        {
            get { return _results == null ? 0 : _results.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public void Search(string query)
        {
            _query = query;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
            // Runs off the UI thread; ToList materializes the results before the handoff to
            // RunOnUiThread.
            var results = Radium.FriendsService.FindFriends(query).ToList();
                _context.RunOnUiThread(() =>
                {
                    // Discards out-of-order replies. If the user typed "ab" then "abc" and the
                    // "ab" search finishes last, its query no longer equals _query, so its results
                    // are dropped.
                    if (query != _query)
                    {
                        return;
                    }
                    _results = results;
                    NotifyDataSetChanged();
                });
            });
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ViewHolder holder;
            var view = convertView;

            // Child views are inflated and cached in a ViewHolder stored in Tag only when no
            // recycled view is given; recycled views reuse their holder.
            if (view == null)
            {
                view = _context.LayoutInflater.Inflate(Resource.Layout.FriendsSearchListRow, parent, false);
                holder = new ViewHolder
                {
                    Avatar = view.FindViewById<ImageView>(Resource.Id.avatar),
                    UserName = view.FindViewById<TextView>(Resource.Id.row_text),
                    Detail = view.FindViewById<TextView>(Resource.Id.friends_search_detail),
                    Badge = view.FindViewById<FontedTextView>(Resource.Id.friends_search_badge)
                };
                view.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)(view.Tag as ViewHolder);
            }

            FindFriendResult friend = null;
            // The badge is hidden on every bind, including for recycled rows.
            holder.Badge.Visibility = ViewStates.Gone;

            // If the list changed between Count and this call, the index can be out of range; the
            // error is logged and the row is returned without being rebound.
            try
            {
                friend = _results[position];
            }
            catch (System.ArgumentOutOfRangeException err)
            {
                Logger.Debug(err, "Index was " + position.ToString() + " in a FriendSearch array of " + _results.Count);
            }

            if (friend == null)
            {
                return view;
            }

            var username = string.Empty;
            var detail = string.Empty;

            // A local friend lookup by the result's UserID takes precedence over the result's own
            // type.
            var matched_friend = Radium.FriendsService.GetFriendByID(friend.UserID);

            // See if this is already a friend
            if (matched_friend != null)
            {
                username = matched_friend.DisplayName;
                // For example, a friend whose status is AwaitingThem shows "✓ " plus the
                // request-sent string; any other status gets the granted string.
                detail = "✓ " + (matched_friend.FriendshipStatus == FriendshipStatus.AwaitingThem
                    ? _context.GetString(Resource.String.searchResultFriendshipRequestSent) : _context.GetString(Resource.String.searchResultFriendshipRequestGranted));

                LoadAvatar(holder.Avatar, matched_friend.AvatarUrl, Resource.Drawable.AvatarInactive);
            }
            // Since it's not a friend, determine which kind of search result it was
            else if (friend is UsernameFindFriendResult)
            {
                var typed = friend as UsernameFindFriendResult;

                username = typed.Username;
                detail = StringsUtils.GetFriendCountString(typed.FriendCount);

                LoadAvatar(holder.Avatar, typed.AvatarUrl, Resource.Drawable.AvatarInactive);
            }
            else if (friend is PlatformFindFriendResult)
            {
                var typed = friend as PlatformFindFriendResult;

                username = typed.Identity;
                detail = StringsUtils.GetFriendCountString(typed.FriendCount);

                LoadAvatar(holder.Avatar, typed.AvatarUrl, Resource.Drawable.AvatarLOL);
            }
            else if (friend is CharacterFindFriendResult)
            {
                var typed = friend as CharacterFindFriendResult;

                username = typed.CharacterName;
                // Falls back to the server region when the description is null or empty.
                detail = string.IsNullOrEmpty(typed.Description) ? typed.ServerRegion : typed.Description;

                LoadAvatar(holder.Avatar, typed.AvatarUrl, Resource.Drawable.AvatarLOL);
            }
            else if (friend is EmailFindFriendResult)
            {
                var typed = friend as EmailFindFriendResult;

                username = typed.EmailAddress;
                detail = StringsUtils.GetFriendCountString(typed.FriendCount);

                LoadAvatar(holder.Avatar, typed.AvatarUrl, Resource.Drawable.AvatarLOL);
            }

            // A result of a type not handled above leaves username and detail empty.
            ColorizeQueryText(holder.UserName, username, _query);
            holder.Detail.Text = detail;

            return view;
        }

        private void LoadAvatar(ImageView imageView, string avatarUrl, int error)
        {
            imageView.RoundedFit(avatarUrl, error);
        }

        /// <summary>
        /// Highlights the first case-insensitive occurrence of the query in the name. For "JohnDoe"
        /// and query "doe", start is 4 and the cabernet span covers indexes 4 up to 7 (exclusive);
        /// with no match, the plain text is set.
        /// </summary>
        private void ColorizeQueryText(TextView view, string username, string query)
        {
            var supstring = new SpannableString(username);
            var start = username.ToLower().IndexOf(query.ToLower(), System.StringComparison.Ordinal);
            if (start > -1)
            {
                supstring.SetSpan(new ForegroundColorSpan(_context.Resources.GetColor(Resource.Color.cabernet)), start, start + query.Length, SpanTypes.ExclusiveExclusive);
            }
            view.TextFormatted = supstring;
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag.
        /// </summary>
        private class ViewHolder : Java.Lang.Object
        {
            public ImageView Avatar { get; set; }
            public TextView UserName { get; set; }
            public TextView Detail { get; set; }
            public FontedTextView Badge { get; set; }
        }
    }
}
