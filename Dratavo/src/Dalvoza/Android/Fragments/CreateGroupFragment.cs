/*
 * Screen for creating a group. The user types a name, filters and taps friends in a
 * CreateGroupListAdapter, then picks Done. Search text drives the adapter's filter and list taps
 * toggle selection. Done checks the name and member count, then creates the group on a worker
 * thread. On success the host activity is replaced by a chat for the new group; on failure an
 * alert is shown and the screen stays.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Text;

using System;
using System.Threading.Tasks;

using Common;

using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;
using Dalvoza.Android.Extensions;

using Dratavo.ServiceClients.Contracts;
using Dratavo.ClientService.Models;

namespace Dalvoza.Android.Fragments
{
    public class CreateGroupFragment : BaseFragment
    {
        private EditText _groupName;
        private ListView _listView;

        private EditText _addFriend;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Use this to return your custom view for this Fragment
            var view = inflater.Inflate(Resource.Layout.CreateGroupTrayMenu, container, false);

            _listView = view.FindViewById<ListView>(Resource.Id.GroupFriendsListView);
            _listView.Adapter = new CreateGroupListAdapter(Activity);
            // Scrolling clears focus from both text fields. The handler runs only after
            // OnCreateView has assigned them below.
            _listView.ScrollStateChanged += (object sender, AbsListView.ScrollStateChangedEventArgs args) =>
            {
                _groupName.ClearFocus();
                _addFriend.ClearFocus();
            };

            _listView.ItemClick += OnClickListItem;

            _groupName = view.FindViewById<EditText>(Resource.Id.TextEditGroupName);
            _groupName.ClearFocus();

            _addFriend = view.FindViewById<EditText>(Resource.Id.TextEditAddFriend);
            _addFriend.TextChanged += OnAddFriendTextChanged;

            return view;
        }

        void OnClickListItem(object sender, AdapterView.ItemClickEventArgs args)
        {
            var adapter = _listView.Adapter as CreateGroupListAdapter;
            if (adapter != null)
            {
                adapter.ToggleItemSelection(args.Position);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Done/cancel is inflated only into a menu with no visible items, so repeated calls
            // don't add duplicate entries.
            if (menu != null && !menu.HasVisibleItems)
            {
                inflater.Inflate(Resource.Menu.done_cancel_menu, menu);
            }
        }
         
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_done:

                    if (string.IsNullOrEmpty(_groupName.Text))
                    {
                        AndroidUtils.Alert(Activity, Resource.String.NoGroupNameTitle, Resource.String.NoGroupNameMessage);
                        return true;
                    }

                    var adapter = _listView.Adapter as CreateGroupListAdapter;
                    if (adapter == null)
                    {
                        return true;
                    }

                    int[] members = adapter.GetMembers();
                    // GetMembers always includes the creator, so fewer than two IDs means no
                    // friend was picked; one selected friend gives two IDs and passes.
                    if (members.Length < 2)
                    {
                        AndroidUtils.Alert(Activity, Resource.String.NoGroupNameTitle, Resource.String.NoGroupNameDescription);
                        return true;
                    }

                    Task.Factory.StartNew(() =>
                    {
                        GroupNotification notification;
                        string groupNameTextField = _groupName.Text;
                        // CreateGroup blocks on the service call; notification is read below only
                        // when it reports success.
                        bool success = Radium.FriendsService.CreateGroup(groupNameTextField, out notification, members);
                        var activity = Activity;
                        if (activity != null)
                        {
                            activity.RunOnUiThread(() =>
                            {
                                // The fragment may have been detached while the request ran, so
                                // nothing is touched then.
                                if (!IsAdded || Activity == null)
                                {
                                    return;
                                }

                                if (success)
                                {
                                    Intent intent = new Intent(Activity, typeof(ChatActivity));
                                    // ChatActivity receives the new group's ID as a string under
                                    // contactID. Finishing the host activity removes the create
                                    // screen.
                                    intent.PutExtra("contactID", notification.GroupID.ToString());
                                    StartActivity(intent);

                                    Activity.Finish();
                                }
                                else
                                {
                                    AndroidUtils.Alert(Activity, Resource.String.NoGroupNameTitle, Resource.String.ErrorCreatingGroup);
                                }
                            });
                        }
                    });
                    // Returns at once; the outcome arrives through the UI-thread callback above.
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        void OnAddFriendTextChanged(object sender, TextChangedEventArgs args)
        {
            var adapter = _listView.Adapter as CreateGroupListAdapter;
            if (adapter == null)
                return;

            // An empty field goes through RemoveFilter; any other text becomes the adapter's
            // substring filter.
            if (string.IsNullOrEmpty(args.Text.ToString()))
            {
                adapter.RemoveFilter();
            }
            else
            {
                adapter.Filter(args.Text.ToString());
            }
        }
    }
}
