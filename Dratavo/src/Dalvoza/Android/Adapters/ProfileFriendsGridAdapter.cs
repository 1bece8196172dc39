using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using static Common.GameDatabase;
using static Common.Radium;
using Dratavo.ServiceClients.Contracts;
using FFImageLoading.Views;
using Dalvoza.Android.Extensions;

using Friend = Common.Friend;

namespace Dalvoza.Android.Adapters
{
	internal class ProfileFriendsGridAdapter : BaseAdapter<MutualFriendNotification>
	{
		private readonly Activity _context;

		//list of MutualFriendNotification with UserID and MutualUserIDs
		private readonly List<MutualFriendNotification> _mutualFriends;

		//used to create adapter from mutual friends of current user
		public ProfileFriendsGridAdapter(Activity context, List<MutualFriendNotification> mutualFriends)
		{
			_context = context;
			_mutualFriends = mutualFriends;
		}

		//used to create adapter from all friends (when current user)
		public ProfileFriendsGridAdapter(Activity context, List<Friend> friends)
		{
			_context = context;
			//create fake mutual notification with all friends as mutual friends to share code
			_mutualFriends = new List<MutualFriendNotification>();
			foreach (var friend in friends)
			{
				_mutualFriends.Add(new MutualFriendNotification { MutualUserIDs = null, UserID = friend.UserID });
			}
		}

		public override long GetItemId(int position)
		{
			//return the userID as id
			return _mutualFriends[position].UserID;
		}

		public override int Count
		{
			get { return _mutualFriends == null ? 0 : _mutualFriends.Count; }
		}

		public override MutualFriendNotification this[int position]
		{
			get { return _mutualFriends[position]; }
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// check for recycled view
			View view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.List_ProfileFriendRow, parent, false);

			//get references
			var imageView = view.FindViewById<ImageViewAsync>(Resource.Id.Avatar);
			var friendTextView = view.FindViewById<TextView>(Resource.Id.Username);
			var mutualFriendsTextView = view.FindViewById<TextView>(Resource.Id.MutualFriends);

			//get mutual friend notification object at position
			MutualFriendNotification mutualFriendInfo = _mutualFriends[position];

			//get corresponding friend
			Friend friend = FriendsService.FriendsByStatus.FirstOrDefault(candidate => candidate.UserID == mutualFriendInfo.UserID);
			if (friend != null)
			{
				friendTextView.Text = friend.DisplayName;
				imageView.LoadImageAsync(friend.AvatarUrl, Resource.Drawable.ic_avatar_20dp_placeholder, PicassoExtensions.CircleTransformation);
				
				// display, only if we have mutual friends
				if (mutualFriendInfo.MutualUserIDs != null)
				{
					mutualFriendsTextView.Text = mutualFriendInfo.MutualUserIDs.Length.ToString();
					mutualFriendsTextView.Visibility = ViewStates.Visible;
				}
				else
				{
					mutualFriendsTextView.Visibility = ViewStates.Gone;
				}
			}
			else
			{
				friendTextView.Text = string.Empty;
				imageView.SetImageResource(Resource.Drawable.ic_avatar_20dp_placeholder);
				mutualFriendsTextView.Visibility = ViewStates.Gone;
			}

			return view;
		}
	}
}
