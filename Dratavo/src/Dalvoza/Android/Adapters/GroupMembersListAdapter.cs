/*
 * Shows a group's members as rows with avatar and name, with a letter header over the first row of
 * each section. The list is copied from MembersByAccessWithUsername when built and on each
 * Refresh. Resume reloads the group's details on a worker thread and listens for contact updates
 * until Pause; both paths end in Refresh.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using Common;
using Dalvoza.Android.Extensions;

namespace Dalvoza.Android.Adapters
{
    /// <summary>A group's members, best-ranked role first, under letter sections; refreshed from the server on resume.</summary>
    public class GroupMembersListAdapter : BaseAdapter<GroupMember>
    {
        readonly Activity _context;
        readonly Group _group;
        List<GroupMember> _members;

        public GroupMembersListAdapter(Activity context, Group group)
        {
            _context = context;
            _group = group;
            // A null group gives an empty list, so Count is 0 rather than throwing.
            _members = group == null ? new List<GroupMember>() : group.MembersByAccessWithUsername.ToList();
        }

        void Refresh()
        {
            var members = _group.MembersByAccessWithUsername.ToList();
            // The copy is made on the calling thread, but the field swap and NotifyDataSetChanged
            // run together on the UI thread, so the list never changes under a draw in progress.
            _context.RunOnUiThread(() =>
            {
                _members = members;
                NotifyDataSetChanged();
            });
        }

        public void Resume()
        {
            if (_group == null)
                return;
            // Each Resume needs a matching Pause, which is what removes this handler.
            Radium.StateUpdated += OnRadiumStateUpdated;
            Task.Factory.StartNew(() =>
            {
                _group.LoadDetails(false);
                Refresh();
            });
        }

        public void Pause()
        {
            Radium.StateUpdated -= OnRadiumStateUpdated;
        }

        void OnRadiumStateUpdated(object sender, Radium.StateUpdatedEventArgs args)
        {
            if (args.State == Radium.States.ContactsUpdated)
                Refresh();
        }

        public override GroupMember this[int position] => _members[position];

        public override int Count => _members.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.groups_participant_cell, parent, false);
            var member = _members[position];
            var section = StringsUtils.GetSortedSectionCharacter(member);

            // Example: sections A, A, B give headers on rows 0 and 2 only; this holds only if
            // members of one section sit next to each other in the list.
            var hasHeader = position == 0 || section != StringsUtils.GetSortedSectionCharacter(_members[position - 1]);
            view.FindViewById(Resource.Id.groupParticipantSectionLayout).Visibility = hasHeader ? ViewStates.Visible : ViewStates.Gone;
            view.FindViewById<TextView>(Resource.Id.groupParticipantSectionTitle).Text = section;
            view.FindViewById<ImageView>(Resource.Id.groupParticipantAvatar).RoundedFit(Radium.FriendsService.GetFriendByID(member.UserID)?.AvatarUrl, Resource.Drawable.missingavatar);
            view.FindViewById<TextView>(Resource.Id.groupParticipantUserName).Text = member.DisplayName;
            view.FindViewById(Resource.Id.groupParticipantCheckbox).Visibility = ViewStates.Gone;

            return view;
        }
    }
}
