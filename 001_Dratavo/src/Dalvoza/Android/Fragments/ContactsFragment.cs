using Android.Content;
using Android.Widget;
using Dalvoza.Android.Activities;
using Dalvoza.Android.Adapters;

namespace Dalvoza.Android.Fragments
{
    /// <summary>
    /// Base of the contact list tabs: a tap on a row of ContextMenuListView opens the chat with the
    /// contact its adapter has at that row.
    /// </summary>
    public class ContactsFragment : BaseFragment
    {
        ListView _contextMenuListView;

        public ListView ContextMenuListView
        {
            get { return _contextMenuListView; }
            set
            {
                if (_contextMenuListView != null)
                    _contextMenuListView.ItemClick -= OnClickContact;
                _contextMenuListView = value;
                if (value != null)
                    value.ItemClick += OnClickContact;
            }
        }

        void OnClickContact(object sender, AdapterView.ItemClickEventArgs args)
        {
            var adapter = ContextMenuListView.Adapter is HeaderViewListAdapter wrapper ? wrapper.WrappedAdapter : ContextMenuListView.Adapter;
            var position = args.Position - ContextMenuListView.HeaderViewsCount;
            var contact = position < 0 ? null : (adapter as IContactsAdapter)?.GetContact(position);
            if (contact == null)
                return;

            var intent = new Intent(Activity, typeof(ChatActivity));
            intent.PutExtra("contactID", contact.ID);
            StartActivity(intent);
        }
    }
}
