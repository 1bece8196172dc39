/*
 * Shows pending friend requests in a list backed by FriendRequestsListAdapter and opens the
 * sender's profile when a row is tapped. A placeholder view is shown when the list is empty. The
 * adapter is resumed through CheckPlaceholder in OnResume and paused in OnPause, so it is only
 * active while the fragment is resumed.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Fragments
{
	public class FriendRequestsListFragment : BaseFragment
	{
		private ListView _listView;
		private View _helperPlaceholder;

		public FriendRequestsListFragment() : base()
		{
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.FragmentFriendRequests, container, false);

			_listView = view.FindViewById<ListView>(Resource.Id.list_view);
			_listView.Adapter = new FriendRequestsListAdapter(Activity, this);
			_listView.ItemClick += OnClickListItem;

			_helperPlaceholder = view.FindViewById(Resource.Id.helper_placeholder);

			return view;
		}

		private void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
		{
			var adapter = _listView.Adapter as FriendRequestsListAdapter;
			// The row's friend record supplies the UserID that ProfileActivity reads from the
			// "userID" extra.
			Common.Friend invitation = adapter[args.Position];

			Intent intent = new Intent(Activity, typeof(ProfileActivity));
			intent.PutExtra("userID", invitation.UserID);
			StartActivity(intent);
		}

		public override void OnResume()
		{
			base.OnResume();
			CheckPlaceholder();
		}

		/// <summary>
		/// Resumes the adapter before reading Count, so calling this outside OnResume resumes it
		/// again; nothing changes if the list holds another adapter type.
		/// </summary>
		public void CheckPlaceholder()
		{
			var adapter = _listView.Adapter as FriendRequestsListAdapter;

			if(adapter != null)
			{
				adapter.Resume();

				if(adapter == null || adapter.Count == 0)
				{
					_helperPlaceholder.Visibility = ViewStates.Visible;
				}
				else
				{
					_helperPlaceholder.Visibility = ViewStates.Gone;
				}
			}
		}

		public override void OnPause()
		{
			base.OnPause();
			var adapter = _listView.Adapter as FriendRequestsListAdapter;

			if(adapter != null)
			{
				adapter.Pause();
			}
		}
	}
}
