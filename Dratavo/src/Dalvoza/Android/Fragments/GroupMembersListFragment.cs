/*
 * Lists the members of one group, identified by a groupID argument set through NewInstance and
 * resolved in OnCreate through FriendsService. The GroupMembersListAdapter is resumed and paused
 * along with the fragment. Tapping a member opens their profile if they are already a friend and
 * otherwise shows the friendship-request dialog. The search menu item opens the friend search
 * screen.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;
using Common;

namespace Dalvoza.Android.Fragments
{
	public class GroupMembersListFragment : BaseFragment
	{
		private Group _group;
		private ListView _listView;

		public GroupMembersListFragment() : base()
		{
		}

		public static Fragment NewInstance(string groupID)
		{
			var f = new GroupMembersListFragment();
			f.Arguments = new Bundle();
			f.Arguments.PutString("groupID", groupID);
			return f;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// A missing argument becomes an empty ID; if the lookup does not give a Group, whether
			// nothing was found or the contact is of another type, the hosting activity is
			// finished.
			string groupID = Arguments.GetString("groupID") ?? string.Empty;
			_group = Common.Radium.FriendsService.GetContactByID(groupID) as Group;

			if(_group == null)
				Activity.Finish();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.FragmentGroupMemberList, container, false);

			_listView = view.FindViewById<ListView>(Resource.Id.list_view);
			_listView.Adapter = new GroupMembersListAdapter(Activity, _group);
			_listView.ItemClick += OnClickListItem;

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();

			var adapter = _listView.Adapter as GroupMembersListAdapter;
			if(adapter != null)
			{
				adapter.Resume();
			}
		}

		public override void OnPause()
		{
			base.OnPause();

			var adapter = _listView.Adapter as GroupMembersListAdapter;
			if(adapter != null)
			{
				adapter.Pause();
			}
		}

		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			inflater.Inflate(Resource.Menu.single_list_search, menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch(item.ItemId)
			{
				case Resource.Id.action_search:
					Intent intent = new Intent(Activity, typeof(FriendSearchActivity));
					this.Activity.StartActivity(intent);
					return true;

				default:
					return base.OnOptionsItemSelected(item);
			}
		}

		private void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
		{
			var adapter = _listView.Adapter as GroupMembersListAdapter;

			if(adapter != null)
			{
				GroupMember member = adapter[args.Position];
				// A non-null result means the member is already a friend, so their profile opens
				// with the "userID" extra; anyone else gets the friendship-request dialog built
				// from the member record.
				Common.Friend contact = Common.Radium.FriendsService.GetFriendByID(member.UserID);

				// Check if this user is already a friend
				if(contact != null)
				{
					Intent intent = new Intent(Activity, typeof(ProfileActivity));
					intent.PutExtra("userID", contact.UserID);
					StartActivity(intent);
				}
				else
				{
					RequestFriendshipDialogFragment.NewInstance(member).Show(FragmentManager, "request");
				}
			}
		}
	}
}
