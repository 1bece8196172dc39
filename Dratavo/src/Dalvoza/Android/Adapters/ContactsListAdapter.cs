/*
 * Supplies contact rows to a list: by default every contact in ContactsByRecency order, or the
 * SearchContacts results while a filter is set. Subclasses change the source by overriding
 * GetContacts, which the constructor and each refresh call. While resumed, it reloads on the UI
 * thread whenever Radium reports that contacts were updated or fetched.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Extensions;
using FFImageLoading.Views;

namespace Dalvoza.Android.Adapters
{
    /// <summary>
    /// The messages tab: every contact, most recent first, or those matching a filter. Its rows
    /// (shared with the groups and friends tabs) show avatar, name, status and unread count.
    /// </summary>
    public class ContactsListAdapter : BaseAdapter<Contact>, IContactsAdapter
    {
        readonly Activity _context;
        string _filter = string.Empty;
        List<Contact> _contacts;

        public ContactsListAdapter(Activity context)
        {
            _context = context;
            // GetContacts is virtual, so a subclass override runs here before that subclass's
            // constructor body.
            _contacts = GetContacts();
        }

        protected virtual List<Contact> GetContacts()
        {
            // The recency list is copied, so service changes reach the rows only at the next
            // refresh.
            return string.IsNullOrEmpty(_filter) ? new List<Contact>(Radium.FriendsService.ContactsByRecency) : Radium.FriendsService.SearchContacts(_filter);
        }

        void Refresh()
        {
            _contacts = GetContacts();
            NotifyDataSetChanged();
        }

        public void Resume()
        {
            // Reloading on resume picks up changes made while paused, when no events were being
            // received.
            Refresh();
            Radium.StateUpdated += OnRadiumStateUpdated;
        }

        public void Pause()
        {
            Radium.StateUpdated -= OnRadiumStateUpdated;
        }

        public void Filter(string filter)
        {
            // Null is treated like an empty filter, which shows the full list.
            _filter = filter ?? string.Empty;
            Refresh();
        }

        public void RemoveFilter()
        {
            Filter(string.Empty);
        }

        void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
            if (args.State == Radium.States.ContactsUpdated || args.State == Radium.States.GetContactsCompleted)
                _context.RunOnUiThread(Refresh);
        }

        public Contact GetContact(int position)
        {
            // Positions at or past Count return null rather than throwing.
            return position < _contacts.Count ? _contacts[position] : null;
        }

        public override Contact this[int position] => _contacts[position];

        public override int Count => _contacts.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.ContactsListRow, parent, false);
            var contact = _contacts[position];

            var avatar = view.FindViewById<ImageViewAsync>(Resource.Id.avatar);
            // Groups fall back to the group placeholder and others to the person placeholder;
            // every avatar is drawn through a circle transformation.
            avatar.LoadImageAsync(contact.AvatarUrl, contact is Group ? Resource.Drawable.placeholder_groupavatar : Resource.Drawable.ic_avatar_20dp_placeholder, PicassoExtensions.CircleTransformation);
            ContactsListAdapterHelper.SetBorder(avatar, contact);
            ContactsListAdapterHelper.SetStatusIcon(null, null, view.FindViewById<ImageView>(Resource.Id.StatusIcon), contact);
            ContactsListAdapterHelper.SetStatus(view.FindViewById<TextView>(Resource.Id.Status), view.FindViewById<ImageView>(Resource.Id.Image), contact);
            view.FindViewById<TextView>(Resource.Id.username).Text = contact.DisplayName;

            var unread = view.FindViewById<TextView>(Resource.Id.SubText);
            unread.Text = contact.UnreadCount.ToString();
            // The badge shows only for a positive count; for example, 0 hides it and 3 shows "3".
            unread.Visibility = contact.UnreadCount > 0 ? ViewStates.Visible : ViewStates.Gone;

            return view;
        }
    }
}
