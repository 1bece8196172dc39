using Android.Content;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Fragments
{
    /// <summary>
    /// Base of the contact list tabs: a tap on a row of ContextMenuListView opens the chat with the
    /// contact its adapter has at that row; a long press offers rename and remove (leave, for a group)
    /// through their dialogs.
    /// </summary>
    public class ContactsFragment : BaseFragment
    {
        ListView _contextMenuListView;
        Contact _pressed;

        public ListView ContextMenuListView
        {
            get { return _contextMenuListView; }
            set
            {
                if (_contextMenuListView != null)
                    _contextMenuListView.ItemClick -= OnClickContact;
                _contextMenuListView = value;
                if (value != null)
                {
                    value.ItemClick += OnClickContact;
                    RegisterForContextMenu(value);
                }
            }
        }

        // The list's own adapter, inside the wrapper a list with header views has.
        IListAdapter ContactsAdapter => ContextMenuListView.Adapter is HeaderViewListAdapter wrapper ? wrapper.WrappedAdapter : ContextMenuListView.Adapter;

        Contact ContactAt(int listPosition)
        {
            var position = listPosition - ContextMenuListView.HeaderViewsCount;
            return position < 0 ? null : (ContactsAdapter as IContactsAdapter)?.GetContact(position);
        }

        /// <summary>The tab's placeholder ("No friends yet"…) when its list has no contacts, else the list.</summary>
        protected void ShowPlaceholderOrList(View list, View placeholder)
        {
            var empty = !(ContactsAdapter is IContactsAdapter) || ContactsAdapter.Count == 0;
            list.Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
            placeholder.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
        }

        public override void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo)
        {
            _pressed = ContactAt(((AdapterView.AdapterContextMenuInfo)menuInfo).Position);
            if (_pressed == null)
                return;
            menu.Add(0, Resource.Id.Rename, 0, GetString(_pressed is Group ? Resource.String.RenameGroupTitle : Resource.String.RenameFriendTitle));
            menu.Add(0, Resource.Id.Remove, 1, GetString(_pressed is Group ? Resource.String.RemoveGroupTitle : Resource.String.RemoveFriendTitle));
        }

        public override bool OnContextItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.Rename)
                RenameContactDialogFragment.NewInstance(_pressed).Show(FragmentManager, "rename");
            else if (item.ItemId == Resource.Id.Remove)
                RemoveContactDialogFragment.NewInstance(_pressed).Show(FragmentManager, "remove");
            else
                return base.OnContextItemSelected(item);
            return true;
        }

        void OnClickContact(object sender, AdapterView.ItemClickEventArgs args)
        {
            var contact = ContactAt(args.Position);
            if (contact == null)
                return;

            var intent = new Intent(Activity, typeof(ChatActivity));
            intent.PutExtra("contactID", contact.ID);
            StartActivity(intent);
        }
    }
}
